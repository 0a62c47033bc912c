using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public partial class ContentAwareFill
	{
		/// <summary>
		/// Half the side of the window matched around a front pixel (7×7), and how far from it a
		/// matching window is looked for.
		/// </summary>
		private const int HALF_SIZE = 3;
		private const int SEARCH = 24;

		/// <summary>
		/// Fills the masked area (white in MaskImage, else the transparent pixels) from the rest
		/// of the picture. The front pixels with the most structure go first; each takes the
		/// whole known window nearby that best matches its known neighbours (Fast: the window at
		/// the nearest known pixel). Stop, or cancelling the worker, ends the fill early and
		/// outlines what is left in green; Restart starts it over.
		/// </summary>
		private unsafe Bitmap Go(Bitmap srcImg, BackgroundWorker worker)
		{
			int width = srcImg.Width, height = srcImg.Height;
			int size = 2 * HALF_SIZE + 1;
			bool[] map = new bool[size * size], map2 = new bool[size * size];
			byte[] r = new byte[size * size], g = new byte[size * size], b = new byte[size * size];
			byte[] r2 = new byte[size * size], g2 = new byte[size * size], b2 = new byte[size * size];
			Bitmap dstImg;
			do
			{
				stop = restart = false;
				dstImg = MyImage.Clone(srcImg);
				BitmapData dstData = Utility.LockBits(dstImg, width, height, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
				// The threshold turns the light part of the mask black: that is the area to fill.
				Bitmap bw = mskImg == null ? null : threshold.Apply(mskImg);
				BitmapData bwData = bw == null ? null : Utility.LockBits(bw, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				bool[,] mask = new bool[width, height];
				int left = width, top = height, right = -1, bottom = -1;
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						if (bwData == null) mask[x, y] = *((byte*)dstData.Scan0 + y * dstData.Stride + 4 * x + 3) < 128;
						else mask[x, y] = x < bw.Width && y < bw.Height && *((byte*)bwData.Scan0 + y * bwData.Stride + 4 * x) < 128;
						if (!mask[x, y]) continue;
						left = Math.Min(left, x); right = Math.Max(right, x);
						top = Math.Min(top, y); bottom = Math.Max(bottom, y);
					}
				if (bw != null) { Utility.UnlockBits(bw, bwData); Utility.DisposeImage(ref bw); }
				boundingRect = right < 0 ? new Rectangle(int.MaxValue, int.MaxValue, 1, 1) : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);

				int[,] score = new int[width, height];
				List<int> sd = new List<int>();
				List<Point> edgePoints = InnerEdgePoints(sd, mask, dstData, width, height);
				List<Point> outerPoints = fast ? OuterEdgePoints(mask, width, height) : null;
				int counter = 0;
				while (edgePoints.Count > 0 && !stop)
				{
					Point p = edgePoints[0];
					if (mask[p.X, p.Y])
					{
						counter++;
						int dx = 0, dy = 0, min = int.MaxValue;
						if (fast && outerPoints.Count > 0)
						{
							Point q = NearestPoint(outerPoints, p.X, p.Y, width, height);
							dx = q.X - p.X; dy = q.Y - p.Y; min = 0;
						}
						else if (!fast)
						{
							Init(mask, map, r, g, b, HALF_SIZE, p.X, p.Y, dstData, width, height);
							for (int y = Math.Max(HALF_SIZE, p.Y - SEARCH); y < Math.Min(height - HALF_SIZE, p.Y + SEARCH + 1); y++)
								for (int x = Math.Max(HALF_SIZE, p.X - SEARCH); x < Math.Min(width - HALF_SIZE, p.X + SEARCH + 1); x++)
								{
									if (mask[x, y]) continue;
									Init(mask, map2, r2, g2, b2, HALF_SIZE, x, y, dstData, width, height);
									// Only a window without masked pixels may be copied; the sum
									// compares it where the front pixel's window is known.
									int d = 0;
									for (int m = 0; m < map.Length && d < min; m++)
									{
										if (!map2[m]) d = int.MaxValue;
										else if (map[m]) d += (r[m] - r2[m]) * (r[m] - r2[m]) + (g[m] - g2[m]) * (g[m] - g2[m]) + (b[m] - b2[m]) * (b[m] - b2[m]);
									}
									if (d < min) { min = d; dx = x - p.X; dy = y - p.Y; }
								}
						}
						if (min < int.MaxValue) Fill(counter, edgePoints, sd, mask, score, min, size, -HALF_SIZE, -HALF_SIZE, p.X, p.Y, dx, dy, dstData, width, height);
						else FillSimple(edgePoints, sd, mask, score, p.X, p.Y, dstData, width, height);
					}
					// p stays listed while it is filled, since Fill reads sd[0]; the points
					// Fill adds may come before it.
					int i = edgePoints.IndexOf(p);
					edgePoints.RemoveAt(i); sd.RemoveAt(i);
					if (edgePoints.Count == 0) edgePoints = InnerEdgePoints(sd, mask, dstData, width, height);
					if (worker != null && worker.CancellationPending) stop = true;
				}
				if (stop && !restart) DrawContour(edgePoints.FindAll(e => mask[e.X, e.Y]), dstData);
				Utility.UnlockBits(dstImg, dstData);
				if (restart) Utility.DisposeImage(ref dstImg);
			} while (restart);
			return dstImg;
		}
	}
}
