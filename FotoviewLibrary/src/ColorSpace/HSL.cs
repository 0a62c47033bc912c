//===========================================================================================
namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// Hue in degrees (0 to 360), saturation and lightness from 0 to 1.
	/// </summary>
	public class HSL
	{
		public double H;
		public double S;
		public double L;
	}
	//===========================================================================================
	/// <summary>
	/// Hue in degrees (0 to 360), saturation and brightness from 0 to 1.
	/// </summary>
	public class HSB
	{
		public double H;
		public double S;
		public double B;
	}
}
