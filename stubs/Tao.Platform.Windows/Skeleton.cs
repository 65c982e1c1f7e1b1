// SKELETON: to be replaced by the real stand-in.
using System;
using System.Runtime.InteropServices;
namespace Tao.Platform.Windows
{
    public static class User
    {
        public static IntPtr GetDC(IntPtr hWnd) { throw new NotImplementedException(); }
    }
    public static class Gdi
    {
        public const int PFD_DRAW_TO_WINDOW = 4, PFD_SUPPORT_OPENGL = 32, PFD_DOUBLEBUFFER = 1;
        public const int ANSI_CHARSET = 0, OUT_TT_PRECIS = 4, CLIP_DEFAULT_PRECIS = 0, ANTIALIASED_QUALITY = 4, DEFAULT_PITCH = 0;
        [StructLayout(LayoutKind.Sequential)]
        public struct PIXELFORMATDESCRIPTOR
        {
            public short nSize, nVersion; public int dwFlags; public byte iPixelType, cColorBits, cRedBits, cRedShift, cGreenBits, cGreenShift, cBlueBits, cBlueShift, cAlphaBits, cAlphaShift, cAccumBits, cAccumRedBits, cAccumGreenBits, cAccumBlueBits, cAccumAlphaBits, cDepthBits, cStencilBits, cAuxBuffers; public sbyte iLayerType; public byte bReserved; public int dwLayerMask, dwVisibleMask, dwDamageMask;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct GLYPHMETRICSFLOAT
        {
            public float gmfBlackBoxX, gmfBlackBoxY; public float gmfptGlyphOriginX, gmfptGlyphOriginY; public float gmfCellIncX, gmfCellIncY;
        }
        public static int ChoosePixelFormat(IntPtr dc, ref PIXELFORMATDESCRIPTOR pfd) { throw new NotImplementedException(); }
        public static bool SetPixelFormat(IntPtr dc, int format, ref PIXELFORMATDESCRIPTOR pfd) { throw new NotImplementedException(); }
        public static IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, bool italic, bool underline, bool strikeOut, int charSet, int outputPrecision, int clipPrecision, int quality, int pitchAndFamily, string faceName) { throw new NotImplementedException(); }
        public static IntPtr SelectObject(IntPtr dc, IntPtr obj) { throw new NotImplementedException(); }
        public static bool DeleteObject(IntPtr obj) { throw new NotImplementedException(); }
    }
    public static class Wgl
    {
        public const int WGL_SWAP_MAIN_PLANE = 1;
        public static IntPtr wglCreateContext(IntPtr dc) { throw new NotImplementedException(); }
        public static bool wglMakeCurrent(IntPtr dc, IntPtr rc) { throw new NotImplementedException(); }
        public static bool wglDeleteContext(IntPtr rc) { throw new NotImplementedException(); }
        public static bool wglSwapLayerBuffers(IntPtr dc, int planes) { throw new NotImplementedException(); }
        public static void ReloadFunctions() { throw new NotImplementedException(); }
        public static bool wglSwapIntervalEXT(int interval) { throw new NotImplementedException(); }
        public static bool wglUseFontOutlinesW(IntPtr dc, int first, int count, int listBase, float deviation, float extrusion, int format, Gdi.GLYPHMETRICSFLOAT[] glyphMetrics) { throw new NotImplementedException(); }
        public static bool wglUseFontBitmapsW(IntPtr dc, int first, int count, int listBase) { throw new NotImplementedException(); }
    }
}
