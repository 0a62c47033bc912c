//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Pencil sketch on paper of info.Color1: the lightness is brightened by its own blurred
	/// negative (colour dodge, blur radius info.Int1), which leaves flat areas blank and draws
	/// the edges as grey pencil strokes; the paper colour then tints the whole.
	/// </summary>
	public class Sketch : Filter
	{
		//===========================================================================================
		public Sketch()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Sketch;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.PN_STROKESIZE, 10, 1, 100, LanguageItem.ParamThickness, "px"),
				new ColorParameter(LanguageItem.PaperColor, Color.White, LanguageItem.BackgroundColorDescription));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Sketch());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// The blur gets ten times the thickness setting, and this class owns blurImg and
			// disposes it further down. A wider blur spreads the luminance difference around an
			// edge over more pixels, which widens the drawn strokes.
			Bitmap blurImg = new GaussianBlur(10 * info.Int1).Apply(srcImg);
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData blurData = Utility.LockBits(blurImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			Color paper = info.Color1;
			for (int y = 0; y < h; y++)
			{
				byte* src = (byte*)srcData.Scan0 + y * srcData.Stride;
				byte* blur = (byte*)blurData.Scan0 + y * blurData.Stride;
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, src += 4, blur += 4, dst += 4)
				{
					// Dodge by the blurred negative 255 - b: l * 255 / b.
					int l = GrayscaleBT709.GetGrayscaleBT709(src[2], src[1], src[0]), b = GrayscaleBT709.GetGrayscaleBT709(blur[2], blur[1], blur[0]);
					// Where the pixel is at least as light as its blurred surroundings, v caps at
					// 255 (blank paper). For example, l = 100 and b = 200 give 100 * 255 / 200 =
					// 127, a mid-grey stroke. b = 0 only occurs in an all-black neighbourhood, and
					// is mapped to 255 so that it does not divide by zero.
					int v = b == 0 ? 255 : Math.Min(255, l * 255 / b);
					// Scaling by the paper channel makes v = 255 give exactly the paper colour and
					// darker v give a proportionally darker shade of it. For example, v = 127 on
					// white paper gives 127.
					dst[2] = (byte)(v * paper.R / 255);
					dst[1] = (byte)(v * paper.G / 255);
					dst[0] = (byte)(v * paper.B / 255);
					// Alpha is copied from the source, so transparent regions stay transparent.
					dst[3] = src[3];
				}
			}
			// All three bitmaps are unlocked before blurImg is disposed and before ApplyBrush
			// reads srcImg again.
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(blurImg, blurData);
			Utility.UnlockBits(srcImg, srcData);
			Utility.DisposeImage(ref blurImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
