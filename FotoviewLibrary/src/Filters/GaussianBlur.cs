//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Blurs by info.Int1 tenths of a pixel: the blur reaches that far (sigma about a third of it).
	/// From 3 pixels on, three box blurs of a third of the reach each make the bell curve, so the
	/// time does not grow with the reach; below that the bell curve itself is laid along the rows
	/// and the columns, so a fraction of a pixel blurs a little too. Colours are weighted by
	/// their alpha, so transparent pixels lend no colour.
	/// </summary>
	public class GaussianBlur : Filter
	{
		//===========================================================================================
		public GaussianBlur()
		{
			Init();
		}
		//===========================================================================================
		public GaussianBlur(int radius)
		{
			Init();
			info.Int1 = radius;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.GaussianBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Radius, 50, 0, 5000, LanguageItem.IDE_HELP_radius, "1/10 px"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new GaussianBlur());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			byte[] a = new byte[w * h * 4], b = new byte[w * h * 4];

			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			for (int y = 0, i = 0; y < h; y++)
			{
				byte* src = (byte*)srcData.Scan0 + y * srcData.Stride;
				for (int x = 0; x < w; x++, src += 4, i += 4)
				{
					for (int c = 0; c < 3; c++) a[i + c] = (byte)((src[c] * src[3] + 127) / 255);
					a[i + 3] = src[3];
				}
			}
			Utility.UnlockBits(srcImg, srcData);

			// Rows first, then columns: below 3 pixels the bell curve once each, else three boxes
			// each, whose radii add up to the reach in whole pixels.
			int[] bell = info.Int1 > 0 && info.Int1 < 30 ? Bell(info.Int1) : null;
			for (int pass = 0; pass < 6; pass++)
			{
				int k = ((info.Int1 + 5) / 10 + pass % 3) / 3;
				if (bell != null ? pass % 3 > 0 : k <= 0) continue;
				fixed (byte* pa = a, pb = b)
				{
					if (bell != null) Convolve(pa, pb, w, h, bell, pass < 3 ? 4 : 4 * w);
					else if (pass < 3) BoxRows(pa, pb, w, h, k);
					else BoxColumns(pa, pb, w, h, k);
				}
				byte[] t = a; a = b; b = t;
			}

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			for (int y = 0, i = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4, i += 4)
				{
					int alpha = a[i + 3];
					for (int c = 0; c < 3; c++) dst[c] = alpha == 0 ? (byte)0 : Utility.ClampToByte((a[i + c] * 255 + alpha / 2) / alpha);
					dst[3] = (byte)alpha;
				}
			}
			Utility.UnlockBits(dstImg, dstData);

			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		// The weights of the bell curve for a reach in tenths of a pixel, from the centre out to
		// the reach, adding up to 4096. Sigma is the one the three boxes give, so the two ways
		// meet at 3 pixels: its square is r (r + 3) / 9 for a reach of r pixels.
		static int[] Bell(int reach)
		{
			int n = (reach + 9) / 10, sum = 0;
			int[] weight = new int[n + 1];
			double s = Math.Sqrt(reach * (reach + 30)) / 30, total = 1;
			for (int i = 1; i <= n; i++) total += 2 * Math.Exp(-i * i / (2 * s * s));
			for (int i = 1; i <= n; i++) sum += 2 * (weight[i] = (int)Math.Round(4096 * Math.Exp(-i * i / (2 * s * s)) / total));
			weight[0] = 4096 - sum;
			return weight;
		}
		//===========================================================================================
		// The bell curve along the rows (step 4) or the columns (step 4 * w) of src into dst; the
		// ends repeat outward.
		static unsafe void Convolve(byte* src, byte* dst, int w, int h, int[] weight, int step)
		{
			int n = w * h * 4;
			for (int i = 0; i < n; i++)
			{
				// The first and the last byte of this pixel's row or column.
				int first = step == 4 ? i - i % (w * 4) + i % 4 : i % (w * 4), last = first + (step == 4 ? w - 1 : h - 1) * step;
				int sum = weight[0] * src[i];
				for (int j = 1; j < weight.Length; j++) sum += weight[j] * (src[Math.Max(i - j * step, first)] + src[Math.Min(i + j * step, last)]);
				dst[i] = (byte)((sum + 2048) >> 12);
			}
		}
		//===========================================================================================
		// One box blur of radius k along the rows of src into dst; the ends repeat outward.
		internal static unsafe void BoxRows(byte* src, byte* dst, int w, int h, int k)
		{
			int size = 2 * k + 1, last = (w - 1) * 4;
			for (int y = 0; y < h; y++)
			{
				byte* s = src + y * w * 4, d = dst + y * w * 4;
				for (int c = 0; c < 4; c++)
				{
					int sum = (k + 1) * s[c];
					for (int i = 1; i <= k; i++) sum += s[Math.Min(i * 4, last) + c];
					for (int x = 0; x < w; x++)
					{
						d[x * 4 + c] = (byte)((sum + k) / size);
						sum += s[Math.Min((x + k + 1) * 4, last) + c] - s[Math.Max((x - k) * 4, 0) + c];
					}
				}
			}
		}
		//===========================================================================================
		// The same along the columns, a whole row of column sums at a time.
		internal static unsafe void BoxColumns(byte* src, byte* dst, int w, int h, int k)
		{
			int size = 2 * k + 1, n = w * 4;
			int[] sums = new int[n];
			for (int i = 0; i < n; i++)
			{
				sums[i] = (k + 1) * src[i];
				for (int j = 1; j <= k; j++) sums[i] += src[Math.Min(j, h - 1) * n + i];
			}
			for (int y = 0; y < h; y++)
			{
				byte* d = dst + y * n;
				byte* add = src + Math.Min(y + k + 1, h - 1) * n, sub = src + Math.Max(y - k, 0) * n;
				for (int i = 0; i < n; i++)
				{
					d[i] = (byte)((sums[i] + k) / size);
					sums[i] += add[i] - sub[i];
				}
			}
		}
	}
}
