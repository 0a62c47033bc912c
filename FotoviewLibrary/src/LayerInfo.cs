//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// One piece a filter hands to the host as a layer of its own: the bitmap, its name, where
	/// it goes, its angle and its opacity (percent).
	/// </summary>
	public class LayerInfo
	{
		public Bitmap bm;
		public string name;
		public Rectangle rect;
		public float angle;
		public int opacity = 100;

		//===========================================================================================
		public LayerInfo(Bitmap bm, string name, Rectangle rect)
		{
			this.bm = bm;
			this.name = name;
			this.rect = rect;
		}
		//===========================================================================================
		public LayerInfo(Bitmap bm, string name, int x, int y, int width, int height, float angle)
			: this(bm, name, new Rectangle(x, y, width, height))
		{
			this.angle = angle;
		}
		//===========================================================================================
		public LayerInfo(Bitmap bm, string name, int x, int y, float angle)
			: this(bm, name, x, y, bm.Width, bm.Height, angle)
		{
		}
		//===========================================================================================
		public LayerInfo(Bitmap bm, string name, int x, int y, float angle, int opacity)
			: this(bm, name, x, y, angle)
		{
			this.opacity = opacity;
		}
	}
}
