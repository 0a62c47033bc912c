//===========================================================================================
using System.Drawing;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// One colour of the brick palette.
	/// </summary>
	public class LegoColor
	{
		public Color color;

		public LegoColor(int rgb)
		{
			color = Color.FromArgb(255, Color.FromArgb(rgb));
		}
	}
	//===========================================================================================
	/// <summary>
	/// The solid colours toy bricks come in, which the brick mosaic maps every cell to.
	/// </summary>
	public static class Lego
	{
		public static readonly LegoColor[] colors = {
			new LegoColor(0xF2F3F2), new LegoColor(0xA0A5A9), new LegoColor(0x6C6E68), new LegoColor(0x1B2A34),
			new LegoColor(0xC4281C), new LegoColor(0x7B2E2F), new LegoColor(0xDA8541), new LegoColor(0xF5CD30),
			new LegoColor(0xFFF67B), new LegoColor(0xD7C599), new LegoColor(0x958A73), new LegoColor(0x694028),
			new LegoColor(0x4B974B), new LegoColor(0x287F47), new LegoColor(0xA4BD47), new LegoColor(0x0D69AC),
			new LegoColor(0x203A56), new LegoColor(0x6E99CA), new LegoColor(0xB4D2E4), new LegoColor(0x923978),
			new LegoColor(0xE4ADC8), new LegoColor(0x789082), new LegoColor(0xCC8E69), new LegoColor(0xA05F35)
		};
	}
}
