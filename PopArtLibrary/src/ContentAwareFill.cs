/*
 * Fills the masked pixels of a 32-bit image from the known pixels around them, working inward from
 * the mask border. The mask is a bool[x, y] grid in which true marks a pixel still to fill. Edge
 * points are held in a list kept in descending order of neighbour colour spread, and sd holds the
 * matching scores at the same indices. Fill copies a block of pixels from an offset position,
 * clears those pixels from the mask and pushes their masked neighbours back into the sorted list;
 * FillSimple falls back to a weighted neighbour average for one pixel. Apply hands the bitmap to
 * Go with a null second argument.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public partial class ContentAwareFill : Filter
	{
		private Laplace laplace = new Laplace(false);
		private Threshold threshold = new Threshold(128, Color.White, Color.Black, false, false);
		/// <summary>
		/// X and Y start at int.MaxValue to mark the rectangle as not yet set; GetCenter tests for
		/// exactly that value.
		/// </summary>
		private Rectangle boundingRect = new Rectangle(int.MaxValue, int.MaxValue, 1, 1);
		private Bitmap mskImg = null;
		private bool stop = false;
		private bool restart = false;
		private bool preserveTransparency = false;
		private bool fast = false;

		public override void Init()
		{
			effectType = EffectType.ContentAwareFill;
			info.Initialize(effectType, false, false, true);
		}

		public override IFilter Clone()
		{
			return Clone(new ContentAwareFill());
		}

		public ContentAwareFill()
		{
			Init();
		}

		public System.Drawing.Bitmap MaskImage
		{
			set
			{
				mskImg = value;
			}
		}

		public bool PreserveTransparency
		{
			set
			{
				preserveTransparency = value;
			}
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			return Go(srcImg, null);
		}

		public void Stop()
		{
			stop = true;
		}

		/// <summary>
		/// Sets stop as well as restart, so any check of stop also sees a restart request.
		/// </summary>
		public void Restart()
		{
			stop = true;
			restart = true;
		}

		public bool Fast
		{
			set
			{
				fast = value;
			}
			get
			{
				return fast;
			}
		}

		/// <summary>
		/// Returns (-1, -1) while boundingRect still holds its int.MaxValue marker, or when the
		/// center helper throws.
		/// </summary>
		public Point GetCenter()
		{
			try
			{
				if (boundingRect.X != int.MaxValue && boundingRect.Y != int.MaxValue)
				{
					return Utility.GetRectangleCenter(boundingRect);
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
			return new Point(-1, -1);
		}

		/// <summary>
		/// Paints each point pure green in locked 32-bit BGRA data and leaves alpha untouched.
		/// There is no bounds check, so every point must lie inside dstData.
		/// </summary>
		private unsafe void DrawContour(List<Point> edgePoints, BitmapData dstData)
		{
			byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
			for (int i = 0; i < edgePoints.Count; i++)
			{
				int x = edgePoints[i].X;
				int y = edgePoints[i].Y;
				// - Pixel data
				byte* pDstPix = dstPtr + dstData.Stride * y + 4 * x;
				// - Fill pixel
				*(pDstPix + 2) = 0;
				*(pDstPix + 1) = 255;
				*(pDstPix + 0) = 0;
			}
		}

		/// <summary>
		/// Copies the square window of side 2 * halfsize + 1 centred on (x, y) into flat arrays.
		/// The index is m = i * size + j, with i stepping over x and j over y; for halfsize 2 the
		/// window holds 25 entries, and offset (-2, 0) lands at m = 2. map[m] is true only for
		/// in-image, unmasked pixels. Entries with map false keep their previous r, g and b values.
		/// </summary>
		private unsafe void Init(bool[,] mask, bool[] map, byte[] r, byte[] g, byte[] b, int halfsize, int x, int y, BitmapData dstData, int width, int height)
		{
			try
			{
				int size = 2 * halfsize + 1;
				int i0 = -halfsize;
				int j0 = -halfsize;

				byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
				int m = 0;
				for (int i = 0; i < size; i++)
				{
					for (int j = 0; j < size; j++)
					{
						int x0 = x + i0 + i;
						int y0 = y + j0 + j;
						if (x0 >= 0 && x0 < width && y0 >= 0 && y0 < height && mask[x0, y0] == false)
						{
							map[m] = true;
							byte* pDstPix = dstPtr + dstData.Stride * y0 + 4 * x0;
							r[m] = *(pDstPix + 2);
							g[m] = *(pDstPix + 1);
							b[m] = *pDstPix;
						}
						else
						{
							map[m] = false;
						}
						m++;
					}
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		/// <summary>
		/// Sets (x, y) to a weighted mean of its known 8-neighbours, with weight 3 for orthogonal
		/// and 2 for diagonal neighbours. With all eight known, count = 4*3 + 4*2 = 20. If none are
		/// known, the colour is left as it is, but the pixel is still marked filled.
		/// </summary>
		private unsafe void FillSimple(List<Point> edgePoints, List<int> sd, bool[,] mask, int[,] score, int x, int y, BitmapData dstData, int width, int height)
		{
			// - Image
			try
			{
				byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
				// - Estimate
				int red = 0;
				int green = 0;
				int blue = 0;
				int count = 0;
				for (int i = -1; i < 2; i++)
				{
					for (int j = -1; j < 2; j++)
					{
						if (i != 0 || j != 0)
						{
							int m = x + i;
							int n = y + j;
							if (m >= 0 && m < width && n >= 0 && n < height && mask[m, n] == false)
							{
								// - Pixel data
								byte* pDstPix = dstPtr + dstData.Stride * n + 4 * m;
								// - Compute
								int weight = 2;
								if (i == 0 || j == 0)
									weight = 3;
								red += weight * *(pDstPix + 2);
								green += weight * *(pDstPix + 1);
								blue += weight * *pDstPix;
								count += weight;
							}
						}
					}
				}
				// - Pixel data
				byte* pPix = dstPtr + dstData.Stride * y + 4 * x;
				// - Fill pixel
				if (count > 0)
				{
					// Alpha is forced opaque unless preserveTransparency is set.
					if (!preserveTransparency)
					{
						*(pPix + 3) = 255;
					}
					*(pPix + 2) = Utility.ClampToByte(red / count);
					*(pPix + 1) = Utility.ClampToByte(green / count);
					*pPix = Utility.ClampToByte(blue / count);
				}
				// - Remove from
				score[x, y] = int.MaxValue;
				mask[x, y] = false;
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		/// <summary>
		/// Takes the s-by-s block whose top-left corner is (x + x0, y + y0). Each masked pixel in
		/// the block is overwritten from the pixel offset by (dx, dy), but only when that source is
		/// in the image and unmasked, and its score is set to min. If (x, y) itself is still masked
		/// afterwards, FillSimple averages it.
		/// </summary>
		private unsafe void Fill(int counter, List<Point> edgePoints, List<int> sd, bool[,] mask, int[,] score, int min, int s, int x0, int y0, int x, int y, int dx, int dy, BitmapData dstData, int width, int height)
		{
			try
			{
				byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
				for (int i = 0; i < s; i++)
				{
					for (int j = 0; j < s; j++)
					{
						int xp = x + x0 + i;
						int yp = y + y0 + j;
						if (xp >= 0 && xp < width && yp >= 0 && yp < height)
						{
							int xn = xp + dx;
							int yn = yp + dy;
							if (xn >= 0 && xn < width && yn >= 0 && yn < height && mask[xn, yn] == false)
							{
								if (mask[xp, yp] == true)
								{
									// - Pixel data
									byte* pDstPix = dstPtr + dstData.Stride * yp + 4 * xp;
									byte* pSrcPix = dstPtr + dstData.Stride * yn + 4 * xn;
									// - Fill pixel
									if (!preserveTransparency)
									{
										*(pDstPix + 3) = 255;
									}
									*(pDstPix + 2) = *(pSrcPix + 2);
									*(pDstPix + 1) = *(pSrcPix + 1);
									*(pDstPix + 0) = *(pSrcPix + 0);
									// - Remove from
									score[xp, yp] = min;

								}
								// Any pixel whose source is known is cleared here, even if it was
								// already unmasked. Clearing it before AddPoints keeps it out of
								// the list and lets it count as known when neighbour spread is
								// computed.
								mask[xp, yp] = false;
								// sd is sorted in descending order, so sd[0] is the largest spread
								// still listed. An empty sd throws here, and the catch below
								// reports it.
								int sdMax = sd[0];
								// Neighbours are queued on every call above 0xC000, on even
								// counters above 0x3000, and on every fourth counter above 0xC00.
								// Below that, no new points are added.
								if (sdMax > 0xC000)
								{
									AddPoints(edgePoints, sd, mask, dstData, xp, yp, width, height);
								}
								else if (counter % 2 == 0 && sdMax > 0x3000)
								{
									AddPoints(edgePoints, sd, mask, dstData, xp, yp, width, height);
								}
								else if (counter % 4 == 0 && sdMax > 0xC00)
								{
									AddPoints(edgePoints, sd, mask, dstData, xp, yp, width, height);
								}
							}
						}
					}
				}
				// Simple filling
				if (mask[x, y])
				{
					FillSimple(edgePoints, sd, mask, score, x, y, dstData, width, height);
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		/// <summary>
		/// Sends each masked 8-neighbour of (x, y) to AddPoint. No existing entry is looked up, so
		/// a pixel can end up in the list more than once.
		/// </summary>
		private void AddPoints(List<Point> ep, List<int> sd, bool[,] mask, BitmapData dstData, int x, int y, int width, int height)
		{
			try
			{
				for (int i = -1; i < 2; i++)
				{
					for (int j = -1; j < 2; j++)
					{
						if (i != 0 || j != 0)
						{
							int m = x + i;
							int n = y + j;
							if (m >= 0 && m < width && n >= 0 && n < height && mask[m, n] == true)
							{
								AddPoint(ep, sd, mask, dstData, m, n, width, height);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		/// <summary>
		/// Insertion sort in descending order of spread, keeping ep and sd the same length and
		/// index-aligned. A new point goes before the first strictly smaller score, so ties land
		/// after existing equal scores. For sd [50, 30, 30], d = 40 inserts at index 1 and d = 30
		/// appends at index 3.
		/// </summary>
		private void AddPoint(List<Point> ep, List<int> sd, bool[,] mask, BitmapData dstData, int x, int y, int width, int height)
		{
			try
			{
				if (x >= 0 && x < width && y >= 0 && y < height && mask[x, y] == true)
				{
					int d = StandardDeviation(mask, dstData, x, y, width, height);
					Point p = new Point(x, y);
					bool bInserted = false;
					for (int i = 0; i < ep.Count; i++)
					{
						if (d > sd[i])
						{
							ep.Insert(i, p);
							sd.Insert(i, d);
							bInserted = true;
							break;
						}
					}
					if (!bInserted)
					{
						ep.Add(p);
						sd.Add(d);
					}
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		/// <summary>
		/// Lists each unmasked pixel that is 8-adjacent to a masked pixel, once only. maskOuter
		/// records visited pixels, and the scan runs column by column.
		/// </summary>
		private List<Point> OuterEdgePoints(bool[,] mask, int width, int height)
		{
			List<Point> edgePoints = new List<Point>();
			try
			{
				bool[,] maskOuter = new bool[width, height];
				for (int x = 0; x < width; x++)
				{
					for (int y = 0; y < height; y++)
					{
						if (mask[x, y] == true)
						{
							for (int i = -1; i < 2; i++)
							{
								for (int j = -1; j < 2; j++)
								{
									if (i != 0 || j != 0)
									{
										int x1 = x + i;
										int y1 = y + j;
										if (x1 >= 0 && x1 < width && y1 >= 0 && y1 < height && !maskOuter[x1, y1])
										{
											if (!mask[x1, y1])
											{
												edgePoints.Add(new Point(x1, y1));
											}
											maskOuter[x1, y1] = true;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
			return edgePoints;
		}

		/// <summary>
		/// Sums the squared deviation of R, G and B from their integer means over the known
		/// 8-neighbours, divided by the neighbour count. No square root is taken. For two
		/// neighbours with red 10 and 20 and other channels 0: mean 15, (25 + 25) / 2 = 25. Returns
		/// 0 when no neighbour is known.
		/// </summary>
		private unsafe int StandardDeviation(bool[,] mask, BitmapData dstData, int x, int y, int width, int height)
		{
			try
			{
				byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
				// First pass: Compute color averages
				int red = 0;
				int green = 0;
				int blue = 0;
				int count = 0;
				for (int i = -1; i < 2; i++)
				{
					for (int j = -1; j < 2; j++)
					{
						if (i != 0 || j != 0)
						{
							int m = x + i;
							int n = y + j;
							if (m >= 0 && m < width && n >= 0 && n < height && mask[m, n] == false)
							{
								// - Pixel data
								byte* pDstPix = dstPtr + dstData.Stride * n + 4 * m;
								// - Compute
								red += *(pDstPix + 2);
								green += *(pDstPix + 1);
								blue += *pDstPix;
								count++;
							}
						}
					}
				}
				if (count == 0)
				{
					return 0;
				}
				int ra = red / count;
				int ga = green / count;
				int ba = blue / count;
				int sd = 0;
				// Second pass: Compute squared difference
				count = 0;
				for (int i = -1; i < 2; i++)
				{
					for (int j = -1; j < 2; j++)
					{
						if (i != 0 || j != 0)
						{
							int m = x + i;
							int n = y + j;
							if (m >= 0 && m < width && n >= 0 && n < height && mask[m, n] == false)
							{
								// - Pixel data
								byte* pDstPix = dstPtr + dstData.Stride * n + 4 * m;
								// - Compute
								int r = *(pDstPix + 2) - ra;
								r *= r;
								int g = *(pDstPix + 1) - ga;
								g *= g;
								int b = *pDstPix - ba;
								b *= b;
								sd += r + g + b;
								count++;
							}
						}
					}
				}
				// count equals the first pass's count here, so it is nonzero.
				return sd / count;
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
			return 0;
		}

		/// <summary>
		/// Computes the spread of every inner edge pixel first, then rebuilds sd and a parallel
		/// point list in descending order. The insertion keeps the original scan order among equal
		/// scores.
		/// </summary>
		private List<Point> InnerEdgePoints(List<int> sd, bool[,] mask, BitmapData dstData, int width, int height)
		{
			List<Point> innerEdgePoints = InnerEdgePoints(mask, width, height);
			int count = innerEdgePoints.Count;
			int[] deviation = new int[count];
			for (int i = 0; i < count; i++)
			{
				deviation[i] = StandardDeviation(mask, dstData, innerEdgePoints[i].X, innerEdgePoints[i].Y, width, height);
			}
			List<Point> tmpEdgePoints = new List<Point>();
			sd.Clear();
			for (int i = 0; i < count; i++)
			{
				Point p = new Point(innerEdgePoints[i].X, innerEdgePoints[i].Y);
				bool bInserted = false;
				for (int j = 0; j < tmpEdgePoints.Count; j++)
				{
					if (deviation[i] > sd[j])
					{
						tmpEdgePoints.Insert(j, p);
						sd.Insert(j, deviation[i]);
						bInserted = true;
						break;
					}
				}
				if (!bInserted)
				{
					tmpEdgePoints.Add(p);
					sd.Add(deviation[i]);
				}
			}
			return tmpEdgePoints;
		}

		/// <summary>
		/// A masked pixel qualifies if any pixel in its 3x3 window is unmasked. The centre is
		/// masked, so it never matches. The break flags add each pixel once.
		/// </summary>
		private List<Point> InnerEdgePoints(bool[,] mask, int width, int height)
		{
			List<Point> innerEdgePoints = new List<Point>();
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					if (mask[x, y] == true)
					{
						bool bBoundary = false;
						for (int i = -1; i < 2; i++)
						{
							if (bBoundary)
							{
								break;
							}
							for (int j = -1; j < 2; j++)
							{
								if (bBoundary)
								{
									break;
								}
								int x1 = x + i;
								int y1 = y + j;
								if (x1 >= 0 && x1 < width && y1 >= 0 && y1 < height && mask[x1, y1] == false)
								{
									innerEdgePoints.Add(new Point(x, y));
									bBoundary = true;
								}
							}
						}
					}
				}
			}
			return innerEdgePoints;
		}

		/// <summary>
		/// Picks the point with the smallest squared distance to (x, y), keeping the first on ties.
		/// Points lying on any image border row or column are skipped. Returns 0 when every point
		/// is skipped or the list is empty, so NearestPoint needs a non-empty list.
		/// </summary>
		private int NearestIndex(List<Point> points, int x, int y, int width, int height)
		{
			int dmin = int.MaxValue;
			int imin = 0;
			for (int i = 0; i < points.Count; i++)
			{
				// Cannot be boundary point
				if (points[i].X != 0 && points[i].Y != 0 && points[i].X != width - 1 && points[i].Y != height - 1)
				{
					int dx = points[i].X - x;
					int dy = points[i].Y - y;
					int d = dx * dx + dy * dy;
					if (d < dmin)
					{
						dmin = d;
						imin = i;
					}
				}
			}
			return imin;
		}

		private Point NearestPoint(List<Point> points, int x, int y, int width, int height)
		{
			int index = NearestIndex(points, x, y, width, height);
			return points[index];
		}
	}
}
