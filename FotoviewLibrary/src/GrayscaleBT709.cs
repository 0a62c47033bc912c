//===========================================================================================
using System;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Luminance with the ITU-R BT.709 weights.
	/// </summary>
	public static class GrayscaleBT709
	{
		//===========================================================================================
		public static int GetGrayscaleBT709(byte r, byte g, byte b)
		{
			// The weights add up to 1, so the result stays within 0..255. Pure red (255, 0, 0)
			// gives 54.213, which rounds to 54. Math.Round sends exact halves to the even number.
			return (int)Math.Round(0.2126 * r + 0.7152 * g + 0.0722 * b);
		}
	}
}
