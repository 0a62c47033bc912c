//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Each pixel becomes the mean of its square neighbourhood, info.Int1 pixels every way (the
	/// edges repeat outward): one box blur of GaussianBlur's, along the rows and then the columns.
	/// </summary>
	public class Mean : Filter
	{
		//===========================================================================================
		public Mean()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Mean;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Radius, 2, 1, 100, LanguageItem.IDE_HELP_radius, "px"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Mean());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// The new bitmap matches the source's size; both are locked so the two passes can work
			// on raw bytes.
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			// The buffer holds the row-blurred picture at 4 bytes a pixel, w·h·4 bytes in all. It
			// is pinned only while the two passes run.
			fixed (byte* rows = new byte[w * h * 4])
			{
				// The rows are averaged first and the columns after, reading what the row pass
				// wrote, so the order matters. With Int1 = 2, each pass averages 5 pixels, and the
				// two together give the mean of a 5×5 square, 25 pixels.
				GaussianBlur.BoxRows((byte*)srcData.Scan0, rows, w, h, info.Int1);
				GaussianBlur.BoxColumns(rows, (byte*)dstData.Scan0, w, h, info.Int1);
			}
			// Both bitmaps are unlocked before ApplyBrush uses them as bitmaps again.
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
