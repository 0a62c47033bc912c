//===========================================================================================
using System.Drawing;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// Comparing, matching and scaling colours by their channel values.
	/// </summary>
	public static class MyColor
	{
		//===========================================================================================
		/// <summary>
		/// Same channels; unlike Color.Equals a named colour equals its ARGB twin.
		/// </summary>
		public static bool IsEqual(Color c1, Color c2)
		{
			return c1.ToArgb() == c2.ToArgb();
		}
		//===========================================================================================
		public static bool IsBlack(Color c)
		{
			return c.R == 0 && c.G == 0 && c.B == 0;
		}
		//===========================================================================================
		/// <summary>
		/// The palette colour at the smallest RGB distance; the first of equals wins.
		/// </summary>
		public static Color GetNearestColor(Color[] colors, byte r, byte g, byte b)
		{
			int best = 0, bestDist = int.MaxValue;
			for (int i = 0; i < colors.Length; i++)
			{
				int dr = colors[i].R - r, dg = colors[i].G - g, db = colors[i].B - b;
				int dist = dr * dr + dg * dg + db * db;
				if (dist < bestDist)
				{
					bestDist = dist;
					best = i;
				}
			}
			return colors[best];
		}
		//===========================================================================================
		public static Color GetNearestColor(Color[] colors, Color c)
		{
			return GetNearestColor(colors, c.R, c.G, c.B);
		}
		//===========================================================================================
		/// <summary>
		/// Scales R, G and B by num/den, clamped at 255; alpha is kept.
		/// </summary>
		public static Color MultiplyColor(Color c, int num, int den)
		{
			return Color.FromArgb(c.A, Scale(c.R, num, den), Scale(c.G, num, den), Scale(c.B, num, den));
		}
		//===========================================================================================
		private static int Scale(int v, int num, int den)
		{
			int s = v * num / den;
			return s < 0 ? 0 : (s > 255 ? 255 : s);
		}
	}
}
