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

		[Fact]
		public void AJpegTextureIsUploadedPixelForPixel()
		{
			// A one-colour 16x16 picture with three bytes a pixel.
			int id = OpenGLHelper.Textures.LoadTexture(Globals.TexBasePath + "red.jpg");
			byte[] pixels = new byte[16 * 16 * 3];
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, id);
			Gl.glGetTexImage(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, pixels);
			Assert.True(pixels[0] > 200 && pixels[1] < 60 && pixels[2] < 60);
			for (int i = 3; i < pixels.Length; i++)
				Assert.InRange(pixels[i], pixels[i % 3] - 8, pixels[i % 3] + 8);
		}
	}
}
