//===========================================================================================
using System.Drawing;
using System.IO;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// An image file of a folder and, once it has been read, its bitmap.
	/// </summary>
	public class BitmapInfo
	{
		public FileInfo fileInfo;
		public Bitmap bm;

		//===========================================================================================
		public BitmapInfo(FileInfo fileInfo)
		{
			this.fileInfo = fileInfo;
		}
		//===========================================================================================
		public void Dispose()
		{
			if (bm != null) bm.Dispose();
			bm = null;
		}
	}
}
