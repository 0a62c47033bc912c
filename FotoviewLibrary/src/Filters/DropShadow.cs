//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Puts the image over its shadow: the shape of the image (its alpha) in black at
	/// info.Int4 percent, moved by info.Int1, info.Int2 pixels and blurred by info.Int3 pixels. The
	/// result grows to hold the shadow; OrgImagePosition tells where the image lies in it.
	/// </summary>
	public class DropShadow : Filter
	{
		//===========================================================================================
		public DropShadow()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.DropShadow;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.OffsetX, 5, -1000, 1000, LanguageItem.OffsetXInfo, "px"),
				new IntParameter(LanguageItem.OffsetY, 5, -1000, 1000, LanguageItem.OffsetYInfo, "px"),
				new IntParameter(LanguageItem.Blur, 10, 0, 500, LanguageItem.BLUR_LEVEL, "px"),
				new IntParameter(LanguageItem.OPACITY, 50, 0, 100, LanguageItem.shadowDepth, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new DropShadow());
		}
		//===========================================================================================
		/// <summary>
		/// The top left corner of the image in the result of Apply.
		/// </summary>
		public Point OrgImagePosition(Bitmap srcImg)
		{
			int blur = Math.Max(0, info.Int3);
			return new Point(Math.Max(0, blur - info.Int1), Math.Max(0, blur - info.Int2));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height, blur = Math.Max(0, info.Int3), opacity = info.Int4;
			Point org = OrgImagePosition(srcImg);
			int sx = org.X + info.Int1, sy = org.Y + info.Int2;
			Bitmap dstImg = MyImage.NewImage(srcImg, Math.Max(org.X + w, sx + w + blur), Math.Max(org.Y + h, sy + h + blur));

			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, dstImg.Width, dstImg.Height, ImageLockMode.WriteOnly);
			for (int y = 0; y < h; y++)
			{
				byte* src = (byte*)srcData.Scan0 + y * srcData.Stride + 3;
				uint* dst = (uint*)((byte*)dstData.Scan0 + (sy + y) * dstData.Stride) + sx;
				for (int x = 0; x < w; x++, src += 4) dst[x] = (uint)(*src * opacity / 100) << 24;
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			new GaussianBlur(10 * blur).Apply(ref dstImg);
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				g.CompositingMode = CompositingMode.SourceOver;
				g.DrawImage(srcImg, new Rectangle(org.X, org.Y, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
			}
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
