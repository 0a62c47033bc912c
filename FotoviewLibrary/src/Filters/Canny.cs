//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Canny edges: thin white lines (255) on black along the ridges of the lightness gradient of
	/// the slightly blurred image. A ridge point where the lightness changes by info.Int1 or more
	/// a pixel starts a line; the line goes on through points of at least half that change.
	/// </summary>
	public class Canny : Filter
	{
		//===========================================================================================
		public Canny()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Canny;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Threshold, 10, 1, 255, LanguageItem.IDE_HELP_threshold, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Canny());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			float[] lum = new float[w * h];
			Bitmap blurImg = new GaussianBlur(40).Apply(srcImg);
			BitmapData blurData = Utility.LockBits(blurImg, w, h, ImageLockMode.ReadOnly);
			for (int y = 0; y < h; y++)
			{
				byte* p = (byte*)blurData.Scan0 + y * blurData.Stride;
				for (int x = 0; x < w; x++, p += 4) lum[y * w + x] = GrayscaleBT709.GetGrayscaleBT709(p[2], p[1], p[0]);
			}
			Utility.UnlockBits(blurImg, blurData);
			Utility.DisposeImage(ref blurImg);

			// Gradient strength and direction (0: across a vertical edge, 1: diagonal \, 2: across
			// a horizontal edge, 3: diagonal /).
			float[] mag = new float[w * h];
			byte[] dir = new byte[w * h];
			for (int y = 0; y < h; y++)
			{
				int ym = Math.Max(y - 1, 0) * w, yp = Math.Min(y + 1, h - 1) * w;
				for (int x = 0; x < w; x++)
				{
					int xm = Math.Max(x - 1, 0), xp = Math.Min(x + 1, w - 1);
					float gx = (lum[ym + xp] + 2 * lum[y * w + xp] + lum[yp + xp] - lum[ym + xm] - 2 * lum[y * w + xm] - lum[yp + xm]) / 8;
					float gy = (lum[yp + xm] + 2 * lum[yp + x] + lum[yp + xp] - lum[ym + xm] - 2 * lum[ym + x] - lum[ym + xp]) / 8;
					mag[y * w + x] = (float)Math.Sqrt(gx * gx + gy * gy);
					double a = Math.Atan2(gy, gx) * 180 / Math.PI;
					if (a < 0) a += 180;
					dir[y * w + x] = (byte)(((int)((a + 22.5) / 45)) % 4);
				}
			}

			// Only ridge points, the strongest across their edge, stay (of two equal ones the
			// second).
			int[] nx = { 1, 1, 0, -1 }, ny = { 0, 1, 1, 1 };
			float high = info.Int1, low = high / 2;
			byte[] edge = new byte[w * h];
			Stack<int> stack = new Stack<int>();
			for (int y = 1; y < h - 1; y++)
				for (int x = 1; x < w - 1; x++)
				{
					int i = y * w + x, d = dir[i];
					float m = mag[i];
					if (m < low || m <= mag[i + ny[d] * w + nx[d]] || m < mag[i - ny[d] * w - nx[d]]) continue;
					edge[i] = 1;
					if (m >= high) stack.Push(i);
				}

			// The strong points grow lines through their connected weak neighbours.
			while (stack.Count > 0)
			{
				int i = stack.Pop();
				if (edge[i] == 2) continue;
				edge[i] = 2;
				int x = i % w, y = i / w;
				for (int j = Math.Max(y - 1, 0); j <= Math.Min(y + 1, h - 1); j++)
					for (int k = Math.Max(x - 1, 0); k <= Math.Min(x + 1, w - 1); k++)
						if (edge[j * w + k] == 1) stack.Push(j * w + k);
			}

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			for (int y = 0; y < h; y++)
			{
				uint* dst = (uint*)((byte*)dstData.Scan0 + y * dstData.Stride);
				for (int x = 0; x < w; x++) dst[x] = edge[y * w + x] == 2 ? 0xFFFFFFFF : 0xFF000000;
			}
			Utility.UnlockBits(dstImg, dstData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
