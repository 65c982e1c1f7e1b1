using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Arkanoid.Tests
{
	public class GraphicsTests
	{
		public GraphicsTests()
		{
			// Each test draws with a context of its own, as GameTests does.
			IntPtr dc = IntPtr.Zero, rc = IntPtr.Zero;
			OpenGLHelper.WindowCreator.CreateRenderingContext(new Form().Handle, ref dc, ref rc);
		}

		[Fact]
		public void ThePerPixelLightingShadersLink()
		{
			OpenGLHelper.Shaders.Load();
			int program, linked;
			Gl.glGetIntegerv(Gl.GL_CURRENT_PROGRAM, out program);
			Gl.glGetProgramiv(program, Gl.GL_LINK_STATUS, out linked);
			OpenGLHelper.Shaders.Unload();
			Assert.NotEqual(0, program);
			Assert.Equal(1, linked);
		}
	}
}
