/*
 * Declares enums naming a corner, a side and the lighting model: off, per vertex or per pixel.
 */
using Tao.OpenGl;

namespace Arkanoid
{
	public enum Corner
	{
		None = 0x0000, BottomLeft = 0x0001, BottomRight = 0x0002, TopRight = 0x0003, TopLeft = 0x0004
	};
	public enum Side
	{
		None = 0x0000, Top = 0x0001, Bottom = 0x0002, Left = 0x0003, Right = 0x0004
	};

	public enum LightingModel
	{
		Off, PerVertex, PerPixel
	}
}
