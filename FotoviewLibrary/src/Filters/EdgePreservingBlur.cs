//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Blurs within info.Int1 pixels but only across similar colours: a neighbour that differs
	/// by info.Int2 or more in any channel takes no part, and one that differs less takes part the
	/// less the more it differs. So noise and fine texture go while edges stay sharp. Rows and
	/// columns are blurred in turn; large radii read every few pixels.
	/// </summary>
	public class EdgePreservingBlur : Filter
	{
		//===========================================================================================
		public EdgePreservingBlur()
		{
			Init();
		}
		//===========================================================================================
		public EdgePreservingBlur(int radius, int threshold)
		{
			Init();
			info.Int1 = radius;
			info.Int2 = threshold;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.EdgePreservingBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Radius, 10, 1, 100, LanguageItem.IDE_HELP_radius, "px"),
				new IntParameter(LanguageItem.Threshold, 30, 1, 255, LanguageItem.EDGE_PRESERVING_NOTE, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new EdgePreservingBlur());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Bitmap dstImg = MyImage.Clone(srcImg);
			BitmapData data = Utility.LockBits(dstImg, w, h);
			byte* p0 = (byte*)data.Scan0;
			int radius = info.Int1, threshold = info.Int2, step = Math.Max(1, radius / 8);
			// One line with its end pixels repeated radius times on either side.
			byte[] line = new byte[(Math.Max(w, h) + 2 * radius) * 4];
			for (int pass = 0; pass < 2; pass++)
			{
				int lines = pass == 0 ? h : w, count = pass == 0 ? w : h;
				int lineStep = pass == 0 ? data.Stride : 4, pixelStep = pass == 0 ? 4 : data.Stride;
				for (int l = 0; l < lines; l++)
				{
					byte* p = p0 + l * lineStep;
					for (int i = -radius; i < count + radius; i++)
						for (int c = 0; c < 3; c++) line[(i + radius) * 4 + c] = p[Utility.Clamp(i, 0, count - 1) * pixelStep + c];
					fixed (byte* q = line)
						for (int i = 0; i < count; i++)
							BlurPixel(q + (i + radius) * 4, p + i * pixelStep, radius, step, threshold);
				}
			}
			Utility.UnlockBits(dstImg, data);

			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		// The weighted mean of the pixels within radius of the line pixel at o, written to dst.
		static unsafe void BlurPixel(byte* o, byte* dst, int radius, int step, int threshold)
		{
			int sumB = 0, sumG = 0, sumR = 0, sumW = 0;
			// The steps run through the pixel itself, which always counts.
			for (int d = -radius / step * step; d <= radius; d += step)
			{
				byte* q = o + d * 4;
				int diff = Math.Max(Math.Abs(q[0] - o[0]), Math.Max(Math.Abs(q[1] - o[1]), Math.Abs(q[2] - o[2])));
				if (diff >= threshold) continue;
				int weight = threshold - diff;
				sumB += weight * q[0];
				sumG += weight * q[1];
				sumR += weight * q[2];
				sumW += weight;
			}
			dst[0] = (byte)((sumB + sumW / 2) / sumW);
			dst[1] = (byte)((sumG + sumW / 2) / sumW);
			dst[2] = (byte)((sumR + sumW / 2) / sumW);
		}
	}
}
