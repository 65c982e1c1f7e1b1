// Stands in for Tao.Platform.Windows, the Win32 OpenGL layer (User, Gdi, Wgl), with GLX and
// Xlib on the X display of Mono's Windows Forms. A "DC" is the control's X window.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using Tao.OpenGl;

namespace Tao.Platform.Windows
{
	public static class User
	{
		public static IntPtr GetDC(IntPtr hWnd) { return hWnd; }
	}

	public static class Gdi
	{
		public const int PFD_DRAW_TO_WINDOW = 4, PFD_SUPPORT_OPENGL = 32, PFD_DOUBLEBUFFER = 1;
		public const int ANSI_CHARSET = 0, OUT_TT_PRECIS = 4, CLIP_DEFAULT_PRECIS = 0, ANTIALIASED_QUALITY = 4, DEFAULT_PITCH = 0;

		public struct PIXELFORMATDESCRIPTOR
		{
			public short nSize, nVersion; public int dwFlags; public byte iPixelType, cColorBits, cRedBits, cRedShift, cGreenBits, cGreenShift, cBlueBits, cBlueShift, cAlphaBits, cAlphaShift, cAccumBits, cAccumRedBits, cAccumGreenBits, cAccumBlueBits, cAccumAlphaBits, cDepthBits, cStencilBits, cAuxBuffers; public sbyte iLayerType; public byte bReserved; public int dwLayerMask, dwVisibleMask, dwDamageMask;
		}

		public struct GLYPHMETRICSFLOAT { public float gmfBlackBoxY, gmfCellIncX; }

		/// <summary>The font selected into the (only) DC; the Wgl font calls read it.</summary>
		internal static Font Selected;
		static IntPtr SelectedHandle;

		// The window's visual was fixed when Windows Forms created it; wglCreateContext uses it.
		public static int ChoosePixelFormat(IntPtr dc, ref PIXELFORMATDESCRIPTOR pfd) { return 1; }
		public static bool SetPixelFormat(IntPtr dc, int format, ref PIXELFORMATDESCRIPTOR pfd) { return true; }

		/// <summary>A font handle is a GCHandle of a System.Drawing font; a missing face falls back to the sans font.</summary>
		public static IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, bool italic, bool underline, bool strikeOut, int charSet, int outputPrecision, int clipPrecision, int quality, int pitchAndFamily, string faceName)
		{
			FontFamily family;
			try { family = new FontFamily(faceName); }
			catch (ArgumentException) { family = FontFamily.GenericSansSerif; }
			FontStyle style = (weight >= 700 ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0) | (underline ? FontStyle.Underline : 0) | (strikeOut ? FontStyle.Strikeout : 0);
			return GCHandle.ToIntPtr(GCHandle.Alloc(new Font(family, height == 0 ? 16 : Math.Abs(height), style, GraphicsUnit.Pixel)));
		}

		/// <summary>Returns the handle selected before; the DC starts with none (zero).</summary>
		public static IntPtr SelectObject(IntPtr dc, IntPtr obj)
		{
			IntPtr old = SelectedHandle;
			SelectedHandle = obj;
			Selected = obj == IntPtr.Zero ? null : (Font)GCHandle.FromIntPtr(obj).Target;
			return old;
		}

		public static bool DeleteObject(IntPtr obj)
		{
			GCHandle.FromIntPtr(obj).Free();
			return true;
		}
	}

	public static unsafe class Wgl
	{
		public const int WGL_SWAP_MAIN_PLANE = 1;

		[DllImport("libX11.so.6")] static extern int XGetWindowAttributes(IntPtr display, IntPtr window, byte* attributes);
		[DllImport("libX11.so.6")] static extern IntPtr XVisualIDFromVisual(IntPtr visual);
		[DllImport("libX11.so.6")] static extern IntPtr XGetVisualInfo(IntPtr display, IntPtr mask, byte* template, out int count);
		[DllImport("libGL.so.1")] static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);
		[DllImport("libGL.so.1")] static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
		[DllImport("libGL.so.1")] static extern void glXDestroyContext(IntPtr display, IntPtr context);
		[DllImport("libGL.so.1")] static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
		[DllImport("libGL.so.1")] static extern IntPtr glXGetCurrentDrawable();

		static IntPtr display;
		static IntPtr Display
		{
			get
			{
				if (display == IntPtr.Zero)
					display = (IntPtr)Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms")
						.GetField("DisplayHandle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				return display;
			}
		}

		/// <summary>A GLX context for the visual the window was created with.</summary>
		public static IntPtr wglCreateContext(IntPtr dc)
		{
			byte* attributes = stackalloc byte[256], template = stackalloc byte[64];
			XGetWindowAttributes(Display, dc, attributes);
			// XWindowAttributes.visual lies at offset 24, XVisualInfo.visualid at offset 8.
			*(IntPtr*)(template + 8) = XVisualIDFromVisual(*(IntPtr*)(attributes + 24));
			int count;
			return glXCreateContext(Display, XGetVisualInfo(Display, (IntPtr)1, template, out count), IntPtr.Zero, true);
		}

		public static bool wglMakeCurrent(IntPtr dc, IntPtr rc) { return glXMakeCurrent(Display, rc == IntPtr.Zero ? IntPtr.Zero : dc, rc); }

		public static bool wglDeleteContext(IntPtr rc)
		{
			glXDestroyContext(Display, rc);
			return true;
		}

		public static bool wglSwapLayerBuffers(IntPtr dc, int planes)
		{
			if (glXGetCurrentDrawable() == dc)
				glXSwapBuffers(Display, dc);
			return true;
		}

		// Tao.OpenGl loads its entry points with glXGetProcAddress, which needs no current context.
		public static void ReloadFunctions() { }

		public static bool wglSwapIntervalEXT(int interval) { return true; }

		static PointF[] points;
		static float pointsZ;
		static Glu.TessBeginCallback tessBegin = new Glu.TessBeginCallback(Gl.glBegin);
		static Glu.TessEndCallback tessEnd = new Glu.TessEndCallback(Gl.glEnd);
		static Glu.TessVertexCallback tessVertex = new Glu.TessVertexCallback(delegate(IntPtr i) { Gl.glVertex3f(points[(int)i].X, points[(int)i].Y, pointsZ); });

		/// <summary>
		/// Tessellates the outline in points (figures start where the path type is 0) at depth z,
		/// facing +z or -z.
		/// </summary>
		static void Face(Glu.GLUtesselator tess, byte[] types, float z, float facing)
		{
			pointsZ = z;
			Gl.glNormal3f(0, 0, facing);
			Glu.gluTessNormal(tess, 0, 0, facing);
			Glu.gluTessBeginPolygon(tess, IntPtr.Zero);
			for (int i = 0; i < points.Length; i++)
			{
				if ((types[i] & 7) == 0)
				{
					if (i > 0) Glu.gluTessEndContour(tess);
					Glu.gluTessBeginContour(tess);
				}
				Glu.gluTessVertex(tess, new double[] { points[i].X, points[i].Y, z }, (IntPtr)i);
			}
			Glu.gluTessEndContour(tess);
			Glu.gluTessEndPolygon(tess);
		}

		/// <summary>
		/// One list per character code (listBase + code): the selected font's outline with an em
		/// height of 1, filled (format 1) or as lines (0), extruded to -extrusion, then moved on by
		/// the advance.
		/// </summary>
		public static bool wglUseFontOutlinesW(IntPtr dc, int first, int count, int listBase, float deviation, float extrusion, int format, Gdi.GLYPHMETRICSFLOAT[] glyphMetrics)
		{
			const float em = 1000;
			FontFamily family = Gdi.Selected.FontFamily;
			FontStyle style = Gdi.Selected.Style;
			Matrix toGl = new Matrix(1 / em, 0, 0, -1 / em, 0, (float)family.GetCellAscent(style) / family.GetEmHeight(style));
			StringFormat layout = new StringFormat(StringFormat.GenericTypographic);
			layout.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
			Font big = new Font(family, em, style, GraphicsUnit.Pixel);
			Glu.GLUtesselator tess = Glu.gluNewTess();
			Glu.gluTessCallback(tess, Glu.GLU_TESS_BEGIN, tessBegin);
			Glu.gluTessCallback(tess, Glu.GLU_TESS_END, tessEnd);
			Glu.gluTessCallback(tess, Glu.GLU_TESS_VERTEX, tessVertex);
			for (int c = first; c < first + count; c++)
			{
				string s = ((char)c).ToString();
				GraphicsPath path = new GraphicsPath();
				path.AddString(s, family, (int)style, em, PointF.Empty, layout);
				path.Flatten(toGl, deviation > 0 ? deviation : 0.005f);
				float advance = graphics.MeasureString(s, big, PointF.Empty, layout).Width / em;
				glyphMetrics[c - first].gmfCellIncX = advance;
				glyphMetrics[c - first].gmfBlackBoxY = path.GetBounds().Height;

				Gl.glNewList(listBase + c, Gl.GL_COMPILE);
				if (path.PointCount > 0)
				{
					points = path.PathPoints;
					byte[] types = path.PathTypes;
					if (format == 0)
						for (int i = 0; i < points.Length; i++)
						{
							if ((types[i] & 7) == 0) { if (i > 0) Gl.glEnd(); Gl.glBegin(Gl.GL_LINE_LOOP); }
							Gl.glVertex2f(points[i].X, points[i].Y);
						}
					else
					{
						Face(tess, types, 0, 1);
						if (extrusion != 0)
						{
							Face(tess, types, -extrusion, -1);
							// Side walls; TrueType outlines keep the filled area on the right of
							// the direction of travel, so each wall faces right.
							for (int start = 0, end; start < points.Length; start = end)
							{
								for (end = start + 1; end < points.Length && (types[end] & 7) != 0; end++) ;
								Gl.glBegin(Gl.GL_QUAD_STRIP);
								for (int k = 0; k <= end - start; k++)
								{
									PointF p = points[start + k % (end - start)], q = points[start + (k + 1) % (end - start)];
									Gl.glNormal3f(q.Y - p.Y, p.X - q.X, 0);
									Gl.glVertex3f(p.X, p.Y, 0);
									Gl.glVertex3f(p.X, p.Y, -extrusion);
								}
								Gl.glEnd();
							}
						}
					}
					if (format == 0) Gl.glEnd();
				}
				Gl.glTranslatef(advance, 0, 0);
				Gl.glEndList();
			}
			Glu.gluDeleteTess(tess);
			return true;
		}

		/// <summary>One glBitmap list per character code (listBase + code) from the selected font.</summary>
		public static bool wglUseFontBitmapsW(IntPtr dc, int first, int count, int listBase)
		{
			Font font = Gdi.Selected;
			int height = (int)Math.Ceiling(font.GetHeight());
			float descent = height - font.Size * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			for (int c = first; c < first + count; c++)
			{
				string s = ((char)c).ToString();
				Bitmap bitmap = new Bitmap(1, 1);
				Graphics graphics = Graphics.FromImage(bitmap);
				int width = Math.Max(1, (int)Math.Ceiling(graphics.MeasureString(s, font, PointF.Empty, format).Width));
				bitmap = new Bitmap(width, height);
				graphics = Graphics.FromImage(bitmap);
				graphics.DrawString(s, font, Brushes.White, 0, 0, format);
				// Rows bottom up, one bit a pixel, each row padded to 4 bytes (GL_UNPACK_ALIGNMENT).
				int stride = (width + 31) / 32 * 4;
				byte[] bits = new byte[stride * height];
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
						if (bitmap.GetPixel(x, y).A > 127)
							bits[(height - 1 - y) * stride + x / 8] |= (byte)(0x80 >> (x % 8));
				Gl.glNewList(listBase + c, Gl.GL_COMPILE);
				Gl.glBitmap(width, height, 0, descent, width, 0, bits);
				Gl.glEndList();
			}
			return true;
		}
	}
}
