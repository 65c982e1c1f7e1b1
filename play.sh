#!/bin/bash
# Builds the game, starts the highscore and level server stand-in on 127.0.0.1:8080 and then the
# game, inside Xvfb when there is no display.
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj
mono stubs/WebServices/bin/Debug/net48/WebServices.exe 8080 src/Data/Campaigns "$HOME/.paddle-server" &
trap "kill $!" EXIT
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then
	mono Program.exe
else
	xvfb-run -a -s "-screen 0 1024x768x24" mono Program.exe
fi
