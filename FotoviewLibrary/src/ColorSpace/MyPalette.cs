//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace ColorSpace
{
	//===========================================================================================
	/// <summary>
	/// Palette extraction by box cutting (median cut with the cut at the mean).
	/// </summary>
	public static class MyPalette
	{
		//===========================================================================================
		/// <summary>
		/// Splits the image's colours (transparent pixels left out, at most about 65000 samples)
		/// into at most count boxes, each time cutting at its mean the box and channel with the
		/// largest squared error, and returns the mean colour of each box. hsb receives the palette in HSB;
		/// maxR, maxG, maxB (length 3) the colours of the three most populous boxes and nh their
		/// palette indices, -1 where there are fewer boxes.
		/// </summary>
		public static unsafe Color[] GetPallette(Bitmap srcImg, int count, ref HSB[] hsb,
		                                         ref int[] maxR, ref int[] maxG, ref int[] maxB, ref int[] nh)
		{
			int width = srcImg.Width, height = srcImg.Height;
			int step = Math.Max(1, (int)Math.Sqrt((double)width * height / 65536));
			List<int> pixels = new List<int>();
			BitmapData data = srcImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y += step)
			{
				byte* p = (byte*)data.Scan0 + (long)y * data.Stride;
				for (int x = 0; x < width; x += step, p += 4 * step)
				{
					if (p[3] != 0)
						pixels.Add((p[2] << 16) | (p[1] << 8) | p[0]);
				}
			}
			srcImg.UnlockBits(data);
			if (pixels.Count == 0)
				pixels.Add(0);

			int[] px = pixels.ToArray();
			// Boxes are [start, end) ranges of px.
			List<int[]> boxes = new List<int[]> { new int[] { 0, px.Length } };
			while (boxes.Count < Math.Max(1, count))
			{
				int best = -1, bestShift = 0;
				// Integer channels: any box with two different values has an error of at least 0.5.
				double bestError = 0.49;
				for (int i = 0; i < boxes.Count; i++)
				{
					for (int shift = 0; shift <= 16; shift += 8)
					{
						double error = SquaredError(px, boxes[i][0], boxes[i][1], shift);
						if (error > bestError)
						{
							best = i; bestError = error; bestShift = shift;
						}
					}
				}
				if (best < 0)
					break;
				int[] box = boxes[best];
				int sh = bestShift;
				Array.Sort(px, box[0], box[1] - box[0], Comparer<int>.Create((a, b) => ((a >> sh) & 255) - ((b >> sh) & 255)));
				// Cut at the mean, which keeps clusters of one colour together.
				double mean = 0;
				for (int k = box[0]; k < box[1]; k++)
					mean += (px[k] >> sh) & 255;
				mean /= box[1] - box[0];
				int mid = box[0];
				while (((px[mid] >> sh) & 255) <= mean)
					mid++;
				boxes.Add(new int[] { mid, box[1] });
				box[1] = mid;
			}

			Color[] cols = new Color[boxes.Count];
			hsb = new HSB[boxes.Count];
			for (int i = 0; i < boxes.Count; i++)
			{
				long r = 0, g = 0, b = 0;
				for (int k = boxes[i][0]; k < boxes[i][1]; k++)
				{
					r += (px[k] >> 16) & 255; g += (px[k] >> 8) & 255; b += px[k] & 255;
				}
				int n = boxes[i][1] - boxes[i][0];
				cols[i] = Color.FromArgb((int)(r / n), (int)(g / n), (int)(b / n));
				hsb[i] = ColorSpaceConverter.RGB2HSB(cols[i].R, cols[i].G, cols[i].B);
			}

			int[] order = new int[boxes.Count];
			for (int i = 0; i < order.Length; i++)
				order[i] = i;
			Array.Sort(order, (a, b) => (boxes[b][1] - boxes[b][0]) - (boxes[a][1] - boxes[a][0]));
			for (int i = 0; i < nh.Length; i++)
			{
				nh[i] = i < order.Length ? order[i] : -1;
				maxR[i] = nh[i] < 0 ? 0 : cols[nh[i]].R;
				maxG[i] = nh[i] < 0 ? 0 : cols[nh[i]].G;
				maxB[i] = nh[i] < 0 ? 0 : cols[nh[i]].B;
			}
			return cols;
		}
		//===========================================================================================
		/// <summary>
		/// Sum of the squared differences from the mean of one channel in px[start..end).
		/// </summary>
		private static double SquaredError(int[] px, int start, int end, int shift)
		{
			double sum = 0, sumSq = 0;
			for (int k = start; k < end; k++)
			{
				int v = (px[k] >> shift) & 255;
				sum += v;
				sumSq += v * v;
			}
			return end - start < 2 ? 0 : sumSq - sum * sum / (end - start);
		}
	}
}
