//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Draws a grid of one-pixel lines in info.Color1 over the image, info.Int1 pixels of image
	/// between neighbouring lines.
	/// </summary>
	public class GridLines : Filter
	{
		//===========================================================================================
		public GridLines()
		{
			Init();
		}
		//===========================================================================================
		public GridLines(int space, Color color)
		{
			// Init runs first and the arguments come after it, so they replace the defaults of 10
			// pixels and black that Init sets up.
			Init();
			info.Int1 = space;
			info.Color1 = color;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.GridLines;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.GridLines, 10, 1, 100, LanguageItem.GridSpaceInfo, "px"),
				new ColorParameter(LanguageItem.GridColor, Color.Black, LanguageItem.GridColorHint));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new GridLines());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// A line falls at every x or y where the coordinate modulo period = space + 1 equals
			// space. With space 10 that is columns and rows 10, 21, 32 and so on, leaving 10
			// pixels of image before each line. A space of 0 gives period 1 and paints every
			// pixel.
			int w = srcImg.Width, h = srcImg.Height, space = info.Int1, period = space + 1;
			// ToArgb packs the colour as 0xAARRGGBB, and one uint written on a little-endian
			// machine lands as the bytes B, G, R, A of a 32-bit pixel, so the colour's own alpha
			// is written as well.
			uint color = (uint)info.Color1.ToArgb();
			Bitmap dstImg = MyImage.Clone(srcImg);
			BitmapData dstData = Utility.LockBits(dstImg, w, h);
			for (int y = 0; y < h; y++)
			{
				uint* dst = (uint*)((byte*)dstData.Scan0 + y * dstData.Stride);
				for (int x = 0; x < w; x++)
					if (x % period == space || y % period == space) dst[x] = color;
			}
			Utility.UnlockBits(dstImg, dstData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
