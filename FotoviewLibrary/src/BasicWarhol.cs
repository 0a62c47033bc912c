//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Numbers of the poster schemes that have only black, red and white bands (Poster's Int1).
	/// 0 is the four-band scheme with yellow.
	/// </summary>
	public static class BasicWarhol
	{
		public const int FILTER_CHE = 1;
		public const int FILTER_MERCEDES = 2;
		public const int FILTER_COCACOLA = 3;
		public const int FILTER_SELF_PORTRAIT2 = 4;
		public const int FILTER_DOLLAR_SIGN = 5;
	}
}
