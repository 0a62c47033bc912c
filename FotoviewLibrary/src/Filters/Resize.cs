//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Scales the image to info.Int1 x info.Int2 pixels (NewWidth x NewHeight), sampling it
	/// bicubic, bilinear or nearest as the interpolation mode says (bicubic unless told
	/// otherwise). The edge pixels repeat outward, so the border keeps its colour; an image
	/// made smaller is blurred by the shrink factor first, so fine detail does not alias.
	/// </summary>
	public class Resize : Filter
	{
		/// <summary>
		/// The mode lives outside info and has no UI parameter; only the third constructor sets it.
		/// </summary>
		InterpolationMode interpolationMode = InterpolationMode.Bicubic;

		//===========================================================================================
		public Resize()
		{
			Init();
		}
		//===========================================================================================
		public Resize(int width, int height)
		{
			Init();
			info.Int1 = width;
			info.Int2 = height;
		}
		//===========================================================================================
		public Resize(int width, int height, InterpolationMode interpolationMode)
			: this(width, height)
		{
			this.interpolationMode = interpolationMode;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Resize;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.WIDTH, 640, 1, 10000, LanguageItem.PARAM_HORIZONTAL_PIXELS, "px"),
				new IntParameter(LanguageItem.HEIGHT, 480, 1, 10000, LanguageItem.PARAM_VERTICAL_PIXELS, "px"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			// interpolationMode is not in info, so it is handed to the new instance here along
			// with the size.
			return base.Clone(new Resize(info.Int1, info.Int2, interpolationMode));
		}
		//===========================================================================================
		public int NewWidth
		{
			get { return info.Int1; }
			set { info.Int1 = value; }
		}
		//===========================================================================================
		public int NewHeight
		{
			get { return info.Int2; }
			set { info.Int2 = value; }
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height, dw = info.Int1, dh = info.Int2;
			// These are source pixels per destination pixel: 1000 wide shrunk to 250 gives fx = 4,
			// and enlarging gives a value below 1.
			double fx = (double)w / dw, fy = (double)h / dh;
			bool nearest = interpolationMode == InterpolationMode.NearestNeighbor;
			// Every mode other than these three and NearestNeighbor falls through to bilinear.
			bool bicubic = interpolationMode == InterpolationMode.Bicubic || interpolationMode == InterpolationMode.HighQualityBicubic || interpolationMode == InterpolationMode.High;

			// The blur runs only when a side shrinks by 2 or more, and never for nearest. The
			// factor is truncated, so 3.7 gives GaussianBlur(30). smpImg is a new bitmap only in
			// that case.
			Bitmap smpImg = Math.Max(fx, fy) >= 2 && !nearest ? new GaussianBlur(10 * (int)Math.Max(fx, fy)).Apply(srcImg) : srcImg;
			Bitmap dstImg = MyImage.NewImage(srcImg, dw, dh);
			BitmapData srcData = Utility.LockBits(smpImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, dw, dh, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < dh; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				// The pixel centres of both images line up.
				double sy = (y + 0.5) * fy - 0.5;
				// With fy = 4, destination row 0 samples at sy = 1.5, the middle of source rows
				// 0..3.
				for (int x = 0; x < dw; x++, dst += 4)
				{
					double sx = (x + 0.5) * fx - 0.5;
					// Nearest rounds to the closest source pixel and clamps it into range, so the
					// edge rows and columns repeat outward.
					if (nearest)
						*(uint*)dst = *(uint*)(src + Utility.Clamp((int)Math.Round(sy), 0, h - 1) * srcData.Stride + Utility.Clamp((int)Math.Round(sx), 0, w - 1) * 4);
					else if (bicubic)
						ClampBicubic(w, h, sx, sy, dst, src, srcData.Stride);
					else
						ClampBilinear(w, h, sx, sy, dst, src, srcData.Stride);
				}
			}
			// Both images are unlocked before the blurred copy is disposed and before the result
			// goes to ApplyBrush.
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(smpImg, srcData);
			// Only the blurred copy made here is disposed, never the caller's srcImg.
			if (smpImg != srcImg) Utility.DisposeImage(ref smpImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
