#!/bin/bash
# Builds the game, its stand-ins and the tests, installing what a new machine lacks, then runs
# the tests under Xvfb.
set -e
cd "$(dirname "$0")"
need="mono-complete libtaoframework-opengl3.0-cil libtaoframework-openal1.1-cil libopenal1 libalut0 xvfb xauth libgl1-mesa-dri gcc"
missing=$(for p in $need; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
dotnet build tests/Tests.csproj
cd tests/bin/Debug/net48
xvfb-run -a -s "-screen 0 1024x768x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" Tests.dll -noshadow
