//===========================================================================================
using System.Drawing;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// One colour of the plastic mosaic palette.
	/// </summary>
	public class MinisteckColor
	{
		public Color color;

		public MinisteckColor(int rgb)
		{
			color = Color.FromArgb(255, Color.FromArgb(rgb));
		}
	}
	//===========================================================================================
	/// <summary>
	/// The colours of the small plastic mosaic pieces, a smaller and brighter set than the bricks.
	/// </summary>
	public static class Ministeck
	{
		public static readonly MinisteckColor[] colors = {
			new MinisteckColor(0xFFFFFF), new MinisteckColor(0x000000), new MinisteckColor(0x8C8C8C), new MinisteckColor(0xD2D2D2),
			new MinisteckColor(0xE1140F), new MinisteckColor(0x8C1E1E), new MinisteckColor(0xF58214), new MinisteckColor(0xFFDC00),
			new MinisteckColor(0xF0D2AA), new MinisteckColor(0x8C5A32), new MinisteckColor(0x4B2D1E), new MinisteckColor(0x28A03C),
			new MinisteckColor(0x14552D), new MinisteckColor(0x1E50B4), new MinisteckColor(0x0F1E5A), new MinisteckColor(0x64B4E6),
			new MinisteckColor(0xF5A0BE), new MinisteckColor(0x7D287D)
		};
	}
}
