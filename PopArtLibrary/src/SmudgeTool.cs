/*
 * Smudges pixels along a brush stroke. While Start is true, each call to the two-argument Apply
 * pulls colour from the side of the brush's previous position into its current area at size.X,
 * size.Y. Setting Start clears the previous position, so the first call of a stroke only records
 * it, and moves under 2 pixels on both axes are ignored. A brush of width 1 blends a single
 * neighbour by hardness. Larger brushes blend each pixel with a displaced pixel, using
 * per-position weights cached in factors, which the setters drop when the brush shape changes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Summary description for SmudgeTool.
	/// </summary>
	public class SmudgeTool : Filter
	{
		/// <summary>Brush tip</summary>
		private BrushTipType brushTip = BrushTipType.Round;

		/// <summary>Hardness</summary>
		private int hardness = 100;

		/// <summary>Size</summary>
		private Rectangle size;

		/// <summary>Start</summary>
		private bool start = false;

		/// <summary>Previous x-coordinate</summary>
		private int prevX = -1;

		/// <summary>Previous y-coordinate</summary>
		private int prevY = -1;

		/// <summary>Previous x-direction</summary>
		private double prevdx = 0;

		/// <summary>Previous y-direction</summary>
		private double prevdy = 0;

		/// <summary>Array of factors</summary>
		private double[,] factors = null;

		/// <summary>Constructor</summary>
		/// <param name="b">brush tip</param>
		/// <param name="h">hardness</param>
		/// <param name="fillSize">fill size</param>
		public SmudgeTool(BrushTipType b, int h, Rectangle fillSize)
		{
			Init();
			BrushTip = b;
			Hardness = h;
			FillSize = fillSize;
		}

		/// <summary>Set start</summary>
		/// <value>start</value>
		public bool Start
		{
			// Either value resets the previous position, so the next stroke starts fresh.
			set
			{
				start = value;
				prevX = -1;
				prevY = -1;
			}
			get
			{
				return start;
			}
		}

		/// <summary>Set brush tip</summary>
		/// <value>Brush tip</value>
		public BrushTipType BrushTip
		{
			set
			{
				factors = null;
				brushTip = value;
			}
			get
			{
				return brushTip;
			}
		}

		/// <summary>Set hardness</summary>
		/// <value>hardness</value>
		public int Hardness
		{
			set
			{
				// The cache is dropped only on a real change. FillSize below likewise keeps it
				// when only the position moves.
				if (hardness != value)
				{
					factors = null;
				}
				hardness = value;
			}
			get
			{
				return hardness;
			}
		}

		/// <summary>Set fill size</summary>
		/// <value>fill size</value>
		public Rectangle FillSize
		{
			set
			{
				if (value.Width != size.Width || value.Height != size.Height)
				{
					factors = null;
				}
				size = value;
			}
			get
			{
				return size;
			}
		}

		/// <summary>Initialize</summary>
		public override void Init()
		{
			effectType = EffectType.SmudgeTool;
		}

		/// <summary>Clone</summary>
		/// <returns>Clone</returns>
		public override IFilter Clone()
		{
			// Copies brush settings only, not stroke state or cached factors.
			return new SmudgeTool(BrushTip, Hardness, FillSize);
		}

		/// <summary>Apply image task</summary>
		/// <param name="srcImg">Source image</param>
		/// <returns>Filtered image</returns>
		public override Bitmap Apply(Bitmap srcImg)
		{
			// The one-argument form returns an unchanged copy.
			return (Bitmap)srcImg.Clone();
		}

		/// <summary>Apply</summary>
		/// <param name="srcImg">Source image</param>
		/// <param name="orgImg">Original image</param>
		public override unsafe void Apply(Bitmap srcImg, Bitmap orgImg)
		{
			if (!start)
			{
				return;
			}
			if (prevX == -1 || prevY == -1)
			{
				prevX = size.X;
				prevY = size.Y;
				return;
			}
			double dx = prevX - size.X;
			double dy = prevY - size.Y;
			if (Math.Abs(dx) < 2 && Math.Abs(dy) < 2)
			{
				return;
			}

			// Size grows by one for the painting step and shrinks again at the end, after the
			// catch as well. A width-1 brush becomes 2 and takes the single-pixel branch.
			size.Width += 1;
			size.Height += 1;

			try
			{
				int x0 = size.X;
				int y0 = size.Y;

				if (size.Width == 2)
				{
					// Takes the neighbour one step toward the previous position. At hardness 70
					// the result is 0.7 of that neighbour plus 0.3 of the pixel; 100 copies it
					// outright.
					dx = Math.Sign(dx);
					dy = Math.Sign(dy);

					Color c1 = Utility.GetPixel(srcImg, x0 + (int)dx, y0 + (int)dy);
					Color c2 = Utility.GetPixel(srcImg, x0, y0);
					double f1 = hardness;
					double f2 = 100 - hardness;
					Utility.SetPixel(srcImg, x0, y0, Color.FromArgb((byte)((f1 * c1.A + f2 * c2.A) / 100.0), (byte)((f1 * c1.R + f2 * c2.R) / 100.0), (byte)((f1 * c1.G + f2 * c2.G) / 100.0), (byte)((f1 * c1.B + f2 * c2.B) / 100.0)));
				}
				else
				{
					bool init = false;
					// factors is sized to the enlarged brush and filled with NaN, so every
					// position is computed on first use.
					if (factors == null)
					{
						factors = new double[size.Width, size.Height];
						for (int i = 0; i < size.Width; i++)
						{
							for (int j = 0; j < size.Height; j++)
							{
								factors[i, j] = double.NaN;
							}
						}
						init = true;
					}
					int s = size.Width;
					double s2 = s / 2.0;
					double s4 = s2 * s2;
					double len = MyMath.Pythagoras(dx, dy);
					double u = dx / len;
					double v = dy / len;
					// Adds the current and previous unit directions, scales by (s + 7) / 3 and
					// damps moves shorter than 20. For s = 11, a steady rightward direction and
					// len 10: 2 * 18 / 3 * 0.5 = 6.
					dx = (u + prevdx) * (s + 7) / 3 * Math.Min(len, 20) / 20;
					dy = (v + prevdy) * (s + 7) / 3 * Math.Min(len, 20) / 20;
					prevdx = u;
					prevdy = v;

					// Hardness 100 gives 1.0; hardness 50 gives about 0.354.
					double f = (double)hardness * Math.Sqrt(hardness) / 1000.0;

					// Locked as 32bppArgb, so bytes are B, G, R, A.
					BitmapData dstData = Utility.LockBits(srcImg, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

					byte* dstPtr = (byte*)dstData.Scan0.ToPointer();

					for (int y = 0; y < size.Height; y++)
					{
						if (y0 + y >= 0 && y0 + y < srcImg.Height)
						{
							double yy = (y - s2) * (y - s2);
							for (int x = 0; x < size.Width; x++)
							{
								if (x0 + x >= 0 && x0 + x < srcImg.Width)
								{
									byte* pDstPix = dstPtr + dstData.Stride * (y0 + y) + (x0 + x) * 4;

									double t = (x - s2) * (x - s2) + yy;
									len = Math.Sqrt(t);
									// Displacement is largest at the centre (about 0.5) and 0 at
									// the radius. It is negative outside the circle, so square-tip
									// corners pull from the opposite side.
									double d = (s2 - len) / s;
									int xx = x0 + x + (int)(dx * d);
									// A source outside the image falls back to the pixel itself,
									// so only the +1 on alpha changes it.
									if (xx < 0 || xx >= srcImg.Width)
									{
										xx = x0 + x;
									}
									int yy0 = y0 + y + (int)(dy * d);
									if (yy0 < 0 || yy0 >= srcImg.Height)
									{
										yy0 = y0 + y;
									}

									// The source is read from the buffer being written, so pixels
									// already smudged earlier in the scan can be read again.
									byte* pSrcPix = dstPtr + dstData.Stride * yy0 + xx * 4;

									if (brushTip == BrushTipType.Round)
									{
										if (len <= s2)
										{
											double s1;
											if (init || double.IsNaN(factors[x, y]))
											{
												// Weight falls quadratically from f at the centre to
												// 0 at the radius. The outermost one-pixel ring is
												// further scaled by its distance to the rim to
												// soften the edge.
												double s3 = f - f * t / s4;
												s1 = Math.Min(1.0, s3);
												if (len > s2 - 1.0)
												{
													s1 = s1 * (s2 - len);
												}
												factors[x, y] = s1;
											}
											else
											{
												s1 = factors[x, y];
											}
											double rest = 1.0 - s1;
											*(byte*)(pDstPix + 2) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 2) + rest * *(byte*)(pDstPix + 2));
											*(byte*)(pDstPix + 1) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 1) + rest * *(byte*)(pDstPix + 1));
											*(pDstPix + 0) = (byte)Math.Min(255.0, s1 * *(pSrcPix + 0) + rest * *(pDstPix + 0));
											*(byte*)(pDstPix + 3) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 3) + rest * *(byte*)(pDstPix + 3) + 1.0);
										}
									}
									else
									{
										double s1;
										if (init || double.IsNaN(factors[x, y]))
										{
											// Square tip: the weight falls linearly with the
											// larger of the x and y distances from the centre. For
											// s = 11, a pixel at column 10 gets f * (1 - 4.5 /
											// 5.5).
											double s3 = f - f * Math.Max(Math.Abs(x - s2), Math.Abs(y - s2)) / s2;
											s1 = Math.Min(1.0, s3);
											factors[x, y] = s1;
										}
										else
										{
											s1 = factors[x, y];
										}
										double rest = 1.0 - s1;
										*(byte*)(pDstPix + 2) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 2) + rest * *(byte*)(pDstPix + 2));
										*(byte*)(pDstPix + 1) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 1) + rest * *(byte*)(pDstPix + 1));
										*(pDstPix + 0) = (byte)Math.Min(255.0, s1 * *(pSrcPix + 0) + rest * *(pDstPix + 0));
										*(byte*)(pDstPix + 3) = (byte)Math.Min(255.0, s1 * *(byte*)(pSrcPix + 3) + rest * *(byte*)(pDstPix + 3) + 1.0);
									}
								}
							}
						}
					}

					Utility.UnlockBits(srcImg, dstData);
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}

			// Records the position for the next call's direction.
			prevX = size.X;
			prevY = size.Y;

			size.Width -= 1;
			size.Height -= 1;
		}
	}
}
