/*
 * Checks the OpenGL helpers against a real context. It covers shader linking, a JPEG texture
 * upload, the emitter's particle count and how a subdivided rectangle is rasterised. Results are
 * read back with glGet calls and glReadPixels.
 */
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
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with a context made
		/// here.
		/// </summary>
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
			// Load is expected to leave its program bound; 0 would mean no program is bound.
			Gl.glGetIntegerv(Gl.GL_CURRENT_PROGRAM, out program);
			Gl.glGetProgramiv(program, Gl.GL_LINK_STATUS, out linked);
			// Unloaded before asserting, so a failure doesn't leave the program bound.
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
			// The rows are 48 bytes, a multiple of GL's default pack alignment of 4, so the
			// 768-byte buffer holds the image with no padding.
			Gl.glGetTexImage(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, pixels);
			Assert.True(pixels[0] > 200 && pixels[1] < 60 && pixels[2] < 60);
			for (int i = 3; i < pixels.Length; i++)
				Assert.InRange(pixels[i], pixels[i % 3] - 8, pixels[i % 3] + 8);
		}

		[Fact]
		public void AnEmitterShootsAsManyParticlesAsItsFrequencyAsks()
		{
			AdvancedEmitter.ParticleSystemInitInfo info = new AdvancedEmitter.ParticleSystemInitInfo();
			info.numParticles = 100;
			info.shootingFrequency = 30;
			info.maxLifeTime = 10;
			info.emitterDir = new Vector3(0, 1, 0);
			info.emitterUp = new Vector3(0, 0, 1);
			info.emitterSide = new Vector3(1, 0, 0);
			AdvancedEmitter emitter = new AdvancedEmitter(info, new AdvancedEmitter.ParticleSystemProperties(AdvancedEmitter.PSType.PS_T_SMOKE, new int[] { 0 }));
			emitter.Init();
			// 62 frames of 0.016 s make 0.992 s: 29 particles at 30 a second.
			for (int frame = 0; frame < 62; frame++)
				emitter.Update(0.016);
			uint rest = (uint)typeof(AdvancedEmitter).GetField("mNumRestInitParticles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(emitter);
			Assert.Equal(100u - 29u, rest);
		}

		[Fact]
		public void ASubdividedRectangleCoversItsWholeSize()
		{
			// A 100 by 100 viewport with a matching ortho projection makes one unit one pixel.
			Gl.glViewport(0, 0, 100, 100);
			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glLoadIdentity();
			Gl.glOrtho(0, 100, 0, 100, -1, 1);
			Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);
			// 7 units in 4 steps: the last pixel column and row, 6, are drawn too.
			OpenGLHelper.Geometry.DrawTexturedRectangle(new int[] { 0, 0, 0 }, new int[] { 7, 7, 0 }, new float[] { 0, 0, 1 }, -1, Color.White, 4, false);
			byte[] pixel = new byte[3];
			// GL counts pixels from the bottom left. The rectangle spans pixels 0 to 6, and each
			// of the 4 steps covers 1.75 units, so the far edge depends on how the steps add up.
			Gl.glReadPixels(6, 6, 1, 1, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, pixel);
			Assert.Equal(new byte[] { 255, 255, 255 }, pixel);
		}
	}
}
