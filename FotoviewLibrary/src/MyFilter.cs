//===========================================================================================
using System;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// File dialog filters.
	/// </summary>
	public static class MyFilter
	{
		static readonly string[] saveExtensions = { "BMP", "JPG", "GIF", "PNG", "TIF" };

		//===========================================================================================
		/// <summary>
		/// The image formats MyImage.Save writes, in the order of saveExtensions.
		/// </summary>
		public static string SaveDialogFilterSimple()
		{
			return "Windows Bitmap (*.bmp)|*.bmp|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|GIF (*.gif)|*.gif|PNG (*.png)|*.png|TIFF (*.tif;*.tiff)|*.tif;*.tiff";
		}
		//===========================================================================================
		/// <summary>
		/// The 1-based filter index for an upper-case extension; BMP for an unknown one.
		/// </summary>
		public static int SaveDialogFilterIndexSimple(string EXT)
		{
			if (EXT == "JPEG") EXT = "JPG";
			else if (EXT == "TIFF") EXT = "TIF";
			return Math.Max(0, Array.IndexOf(saveExtensions, EXT)) + 1;
		}
	}
}
