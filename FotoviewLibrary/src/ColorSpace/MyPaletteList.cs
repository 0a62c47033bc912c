//===========================================================================================
using System;
using System.Drawing;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// Ready-made palettes of five colours that go together.
	/// </summary>
	public static class MyPaletteList
	{
		/// <summary>
		/// Fourteen palettes of five colours each: a row is one palette, and a column is one colour
		/// written as 0xRRGGBB with no alpha byte.
		/// </summary>
		private static readonly int[,] palettes = {
			{ 0x264653, 0x2A9D8F, 0xE9C46A, 0xF4A261, 0xE76F51 },
			{ 0xE63946, 0xF1FAEE, 0xA8DADC, 0x457B9D, 0x1D3557 },
			{ 0xFFBE0B, 0xFB5607, 0xFF006E, 0x8338EC, 0x3A86FF },
			{ 0x000000, 0x14213D, 0xFCA311, 0xE5E5E5, 0xFFFFFF },
			{ 0x606C38, 0x283618, 0xFEFAE0, 0xDDA15E, 0xBC6C25 },
			{ 0xCDB4DB, 0xFFC8DD, 0xFFAFCC, 0xBDE0FE, 0xA2D2FF },
			{ 0x003049, 0xD62828, 0xF77F00, 0xFCBF49, 0xEAE2B7 },
			{ 0x0B132B, 0x1C2541, 0x3A506B, 0x5BC0BE, 0x6FFFE9 },
			{ 0xF72585, 0x7209B7, 0x3A0CA3, 0x4361EE, 0x4CC9F0 },
			{ 0x2B2D42, 0x8D99AE, 0xEDF2F4, 0xEF233C, 0xD90429 },
			{ 0x355070, 0x6D597A, 0xB56576, 0xE56B6F, 0xEAAC8B },
			{ 0xFFFF00, 0xFF0000, 0x0000FF, 0x000000, 0xFFFFFF },
			{ 0x8E9AAF, 0xCBC0D3, 0xEFD3D7, 0xFEEAFA, 0xDEE2FF },
			{ 0x582F0E, 0x7F4F24, 0x936639, 0xA68A64, 0xB6AD90 }
		};

		//===========================================================================================
		/// <summary>
		/// The colours of one palette picked at random, repeated when more than five are asked.
		/// </summary>
		public static Color[] RandomPalette(Random rand, int count)
		{
			// Picks one row uniformly; every colour of the result comes from this single palette.
			int p = rand.Next(palettes.GetLength(0));
			// A count of zero gives an empty array.
			Color[] res = new Color[count];
			// The column index wraps, so a count of 7 gives colours 0, 1, 2, 3, 4, 0, 1. The
			// wrapping FromArgb sets alpha to 255, since the table entries carry no alpha.
			for (int i = 0; i < count; i++)
				res[i] = Color.FromArgb(255, Color.FromArgb(palettes[p, i % palettes.GetLength(1)]));
			return res;
		}
	}
}
