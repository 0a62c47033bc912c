//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Smears the image along a line: each pixel becomes the mean of the info.Int2 pixels around
	/// it in the direction of info.Int1 degrees (0 horizontal, 90 vertical).
	/// </summary>
	public class MotionBlur : Filter
	{
		//===========================================================================================
		public MotionBlur()
		{
			Init();
		}
		//===========================================================================================
		public MotionBlur(int distance, int angle)
		{
			Init();
			// The constructor takes the distance first, but the angle goes into Int1 and the
			// distance into Int2, the order Init gives them.
			info.Int1 = angle;
			info.Int2 = distance;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.MotionBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Angle, 0, 0, 360, LanguageItem.DEGREES, ""),
				new IntParameter(LanguageItem.length, 10, 1, 500, LanguageItem.PixelLong, "px"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new MotionBlur());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double angle = info.Int1 * Math.PI / 180;
			// At least one sample is taken, so the division at the end never divides by zero.
			int n = Math.Max(1, info.Int2);
			// The sample offsets along the line, centred on the pixel.
			int[] dx = new int[n], dy = new int[n];
			for (int i = 0; i < n; i++)
			{
				// The offsets run symmetrically round the pixel. With n = 3, t is -1, 0, 1; at 90
				// degrees dy becomes 1, 0, -1 and dx rounds to 0, a vertical line of three.
				double t = i - (n - 1) / 2.0;
				dx[i] = (int)Math.Round(t * Math.Cos(angle));
				// The sine is negated because image rows grow downward, so positive angles point
				// up the picture.
				dy[i] = (int)Math.Round(-t * Math.Sin(angle));
			}

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			// Allocated once and zeroed for each pixel, so the stack does not grow inside the
			// loops.
			int* sum = stackalloc int[4];
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					sum[0] = sum[1] = sum[2] = sum[3] = 0;
					for (int i = 0; i < n; i++)
					{
						// Samples that fall off the picture are clamped to the nearest edge pixel,
						// repeating the border outward.
						byte* p = src + Utility.Clamp(y + dy[i], 0, h - 1) * srcData.Stride + Utility.Clamp(x + dx[i], 0, w - 1) * 4;
						for (int c = 0; c < 4; c++) sum[c] += p[c];
					}
					// Adding n / 2 before dividing rounds to the nearest value: sums of 10 + 11 +
					// 11 = 32 with n = 3 give (32 + 1) / 3 = 11. Alpha is averaged like the
					// colours.
					for (int c = 0; c < 4; c++) dst[c] = (byte)((sum[c] + n / 2) / n);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
