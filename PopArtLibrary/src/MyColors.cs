/*
 * Holds up to four colors in a fixed array, and count records how many were supplied. The
 * constructors fill unused slots with white. The copy constructor copies the values into its own
 * array.
 */
using System.Drawing;

namespace PopArtLibrary
{
	public class MyColors
	{
		public Color[] color = new Color[4];
		public int count = 1;

		public MyColors(byte R1, byte G1, byte B1)
		{
			color[0] = Color.FromArgb(R1, G1, B1);
			color[1] = Color.White;
			color[2] = Color.White;
			color[3] = Color.White;
			count = 1;
		}
		public MyColors(byte R1, byte G1, byte B1, byte R2, byte G2, byte B2)
		{
			color[0] = Color.FromArgb(R1, G1, B1);
			color[1] = Color.FromArgb(R2, G2, B2);
			color[2] = Color.White;
			color[3] = Color.White;
			count = 2;
		}

		public MyColors(byte R1, byte G1, byte B1, byte R2, byte G2, byte B2, byte R3, byte G3, byte B3)
		{
			color[0] = Color.FromArgb(R1, G1, B1);
			color[1] = Color.FromArgb(R2, G2, B2);
			color[2] = Color.FromArgb(R3, G3, B3);
			color[3] = Color.White;
			count = 3;
		}

		public MyColors(byte R1, byte G1, byte B1, byte R2, byte G2, byte B2, byte R3, byte G3, byte B3, byte R4, byte G4, byte B4)
		{
			color[0] = Color.FromArgb(R1, G1, B1);
			color[1] = Color.FromArgb(R2, G2, B2);
			color[2] = Color.FromArgb(R3, G3, B3);
			color[3] = Color.FromArgb(R4, G4, B4);
			count = 4;
		}

		public MyColors(MyColors myColors)
		{
			color[0] = myColors.color[0];
			color[1] = myColors.color[1];
			color[2] = myColors.color[2];
			color[3] = myColors.color[3];
			count = myColors.count;
		}

		/// <summary>
		/// Returns the color at i with alpha forced to 255. Indexes below 4 read the slot whatever
		/// count says, so unused slots come back white, and indexes of 4 or more return black.
		/// </summary>
		public Color ToColor(int i)
		{
			if (i < color.Length)
			{
				return Color.FromArgb(color[i].R, color[i].G, color[i].B);
			}
			else
			{
				return Color.Black;
			}
		}
	}
}
