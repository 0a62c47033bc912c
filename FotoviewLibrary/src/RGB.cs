//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A colour as three bytes. The constants are the byte offsets of the channels in a
	/// 32 bpp pixel, which is stored B, G, R, A.
	/// </summary>
	public class RGB
	{
		public const int B = 0;
		public const int G = 1;
		public const int R = 2;
		public const int A = 3;

		public byte Alpha = 255;
		public byte Red;
		public byte Green;
		public byte Blue;

		//===========================================================================================
		public RGB(byte red, byte green, byte blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}
		//===========================================================================================
		public RGB(byte alpha, byte red, byte green, byte blue) : this(red, green, blue)
		{
			Alpha = alpha;
		}
	}
}
