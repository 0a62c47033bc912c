//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// A palette of spot print colours for random filter colours. The vivid ones are the pop-art
	/// colours; dark and light are split by their BT.709 luminance.
	/// </summary>
	public static class PMS
	{
		/// <summary>
		/// 56 colours as 0xRRGGBB; the static constructor sorts them into the lists below.
		/// </summary>
		private static readonly int[] palette = {
			0xFEDD00, 0xFFCD00, 0xFFB81C, 0xFF8200, 0xFF6A13, 0xE35205, 0xFA4616, 0xE4002B,
			0xDA291C, 0xC8102E, 0xA6192E, 0x862633, 0x6F263D, 0xE10098, 0xD0006F, 0xF57EB6,
			0xF4A6D7, 0xAA0061, 0x84329B, 0x5F259F, 0x440099, 0x330072, 0x10069F, 0x001489,
			0x0033A0, 0x003087, 0x041E42, 0x0085CA, 0x00A3E0, 0x41B6E6, 0x9BCBEB, 0x00B2A9,
			0x008C95, 0x00778B, 0x00B140, 0x009A44, 0x00843D, 0x154734, 0x78BE20, 0x97D700,
			0xC4D600, 0xE1E000, 0xF6EB61, 0xFCD299, 0xF1BE48, 0xB58500, 0x8A391B, 0x653024,
			0x4E3629, 0xA7A8AA, 0x75787B, 0x53565A, 0x2D2926, 0x101820, 0xD9D9D6, 0xF2F0A1
		};

		/// <summary>
		/// A colour can sit in several lists: all holds every entry, and the other three filter it.
		/// </summary>
		private static readonly List<Color> all = new List<Color>();
		private static readonly List<Color> popArt = new List<Color>();
		private static readonly List<Color> dark = new List<Color>();
		private static readonly List<Color> light = new List<Color>();

		//===========================================================================================
		static PMS()
		{
			foreach (int rgb in palette)
			{
				// The table has no alpha byte, so the colour is made opaque explicitly.
				Color c = Color.FromArgb(255, Color.FromArgb(rgb));
				int lum = Luminance(c);
				all.Add(c);
				// Luminance from 100 to 150 inclusive counts as neither dark nor light.
				if (lum < 100)
					dark.Add(c);
				if (lum > 150)
					light.Add(c);
				// Vivid means an HSB saturation above 0.8 and a lightness (GetBrightness) above
				// 0.25, which keeps out very dark saturated tones.
				if (ColorSpaceConverter.RGB2HSB(c.R, c.G, c.B).S > 0.8 && c.GetBrightness() > 0.25f)
					popArt.Add(c);
			}
		}
		//===========================================================================================
		/// <summary>
		/// Any palette colour, or with popArt only the vivid ones.
		/// </summary>
		public static Color RandomColor(Random rand, bool popArt = false)
		{
			return Pick(rand, popArt ? PMS.popArt : all);
		}
		//===========================================================================================
		public static Color GetDarkColor(Random rand)
		{
			return Pick(rand, dark);
		}
		//===========================================================================================
		public static Color GetLightColor(Random rand)
		{
			return Pick(rand, light);
		}
		//===========================================================================================
		public static Color GetLightPopArtColor(Random rand)
		{
			// This builds a new filtered list on each call; only vivid colours of luminance 110 or
			// more qualify.
			return Pick(rand, popArt.FindAll(c => Luminance(c) >= 110));
		}
		//===========================================================================================
		/// <summary>
		/// A vivid colour darker than the given one, with a hue at least 40 degrees away from it
		/// when it has one.
		/// </summary>
		public static Color GetDarkPopArtColor(Random rand, Color other)
		{
			int lum = Luminance(other);
			// The cut-off is min(110, lum − 40): another colour of luminance 200 allows below 110,
			// and one of 120 allows below 80.
			List<Color> darker = popArt.FindAll(c => Luminance(c) < Math.Min(110, lum - 40));
			// A near-grey colour (saturation under 0.1) has no meaningful hue, so any darker
			// colour counts as far enough apart.
			List<Color> apart = darker.FindAll(c => other.GetSaturation() < 0.1f || HueDistance(c, other) >= 40);
			if (apart.Count > 0)
				return Pick(rand, apart);
			// If nothing is both darker and far enough in hue, any darker colour is used, and
			// Black if none is darker.
			return darker.Count > 0 ? Pick(rand, darker) : Color.Black;
		}
		//===========================================================================================
		private static Color Pick(Random rand, List<Color> colors)
		{
			// An empty list makes index 0 out of range, so callers need at least one colour.
			return colors[rand.Next(colors.Count)];
		}
		//===========================================================================================
		private static int Luminance(Color c)
		{
			return FotoviewLibrary.GrayscaleBT709.GetGrayscaleBT709(c.R, c.G, c.B);
		}
		//===========================================================================================
		private static float HueDistance(Color c1, Color c2)
		{
			float d = Math.Abs(c1.GetHue() - c2.GetHue());
			// Hue wraps at 360: hues 350 and 10 give d = 340, so the distance is 20.
			return Math.Min(d, 360 - d);
		}
	}
}
