//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Warping by displacement maps. A map holds for every target pixel the source position it
	/// takes its colour from: map[x, y, 0] is the source x and map[x, y, 1] the source y.
	/// </summary>
	public static class Deform
	{
		//===========================================================================================
		/// <summary>
		/// Bilinear warp; see the overload with an interpolation mode.
		/// </summary>
		public static Bitmap OffsetFilterAntiAlias(Bitmap srcImg, double[,,] map, bool transparent)
		{
			return OffsetFilterAntiAlias(srcImg, map, InterpolationMode.Bilinear, transparent);
		}
		//===========================================================================================
		/// <summary>
		/// A new image the size of the map whose pixels are sampled from srcImg at the mapped
		/// positions, bicubic for the bicubic modes, nearest for NearestNeighbor, else bilinear.
		/// Positions outside the source become transparent when transparent is set and are
		/// otherwise clamped to the edge.
		/// </summary>
		public static unsafe Bitmap OffsetFilterAntiAlias(Bitmap srcImg, double[,,] map, InterpolationMode mode, bool transparent)
		{
			int width = map.GetLength(0), height = map.GetLength(1);
			int sw = srcImg.Width, sh = srcImg.Height;
			int kind = (mode == InterpolationMode.Bicubic || mode == InterpolationMode.HighQualityBicubic) ? 2
				: (mode == InterpolationMode.NearestNeighbor ? 0 : 1);
			Bitmap dstImg = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			if (srcImg.HorizontalResolution > 0 && srcImg.VerticalResolution > 0)
				dstImg.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
			BitmapData srcData = srcImg.LockBits(new Rectangle(0, 0, sw, sh), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dstData = dstImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < height; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + (long)y * dstData.Stride;
				for (int x = 0; x < width; x++, dst += 4)
				{
					double sx = map[x, y, 0], sy = map[x, y, 1];
					if (transparent && (sx <= -1 || sy <= -1 || sx >= sw || sy >= sh))
					{
						*(int*)dst = 0;
						continue;
					}
					Sample(src, srcData.Stride, sw, sh, sx, sy, kind, dst);
				}
			}
			srcImg.UnlockBits(srcData);
			dstImg.UnlockBits(dstData);
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// Each pixel takes the colour of the source pixel displaced by offsets[x, y]. Pixels whose
		/// source lies outside the image keep their own colour.
		/// </summary>
		public static Bitmap OffsetFilter(Bitmap srcImg, Point[,] offsets)
		{
			return Displace(srcImg, offsets, true);
		}
		//===========================================================================================
		/// <summary>
		/// Each pixel takes the colour of the source pixel at points[x, y]. Pixels whose source lies
		/// outside the image keep their own colour.
		/// </summary>
		public static Bitmap OffsetFilterAbs(Bitmap srcImg, Point[,] points)
		{
			return Displace(srcImg, points, false);
		}
		//===========================================================================================
		private static unsafe Bitmap Displace(Bitmap srcImg, Point[,] points, bool relative)
		{
			int width = srcImg.Width, height = srcImg.Height;
			Bitmap dstImg = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			if (srcImg.HorizontalResolution > 0 && srcImg.VerticalResolution > 0)
				dstImg.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
			BitmapData srcData = srcImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dstData = dstImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			int mw = points.GetLength(0), mh = points.GetLength(1);
			for (int y = 0; y < height; y++)
			{
				int* dst = (int*)((byte*)dstData.Scan0 + (long)y * dstData.Stride);
				for (int x = 0; x < width; x++)
				{
					int sx = x, sy = y;
					if (x < mw && y < mh)
					{
						sx = relative ? x + points[x, y].X : points[x, y].X;
						sy = relative ? y + points[x, y].Y : points[x, y].Y;
						if (sx < 0 || sy < 0 || sx >= width || sy >= height)
						{
							sx = x;
							sy = y;
						}
					}
					dst[x] = *(int*)((byte*)srcData.Scan0 + (long)sy * srcData.Stride + sx * 4);
				}
			}
			srcImg.UnlockBits(srcData);
			dstImg.UnlockBits(dstData);
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// The map's value at the fractional position x, y, interpolated between the four nearest
		/// entries; positions outside the map are clamped to its edge.
		/// </summary>
		public static double[] ClampBilinear(double x, double y, double[,,] map, int width, int height)
		{
			x = Math.Max(0, Math.Min(width - 1, x));
			y = Math.Max(0, Math.Min(height - 1, y));
			int x0 = (int)x, y0 = (int)y;
			int x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
			double fx = x - x0, fy = y - y0;
			double[] res = new double[2];
			for (int k = 0; k < 2; k++)
			{
				double top = map[x0, y0, k] + (map[x1, y0, k] - map[x0, y0, k]) * fx;
				double bottom = map[x0, y1, k] + (map[x1, y1, k] - map[x0, y1, k]) * fx;
				res[k] = top + (bottom - top) * fy;
			}
			return res;
		}
		//===========================================================================================
		/// <summary>
		/// Stores the brush window's new map in defmap at X, Y and returns the window drawn from
		/// the unedited orgImg through it, so that every dab is one warp of the original and the
		/// picture never blurs from resampling again and again. srcImg only gives the window size.
		/// </summary>
		public static Bitmap UpdateMapAndDeform(Bitmap srcImg, Bitmap orgImg, double[,,] defmap, int X, int Y, double[,,] newmap)
		{
			int width = Math.Min(srcImg.Width, newmap.GetLength(0));
			int height = Math.Min(srcImg.Height, newmap.GetLength(1));
			int mw = defmap.GetLength(0), mh = defmap.GetLength(1);
			for (int x = 0; x < width && X + x < mw; x++)
			{
				for (int y = 0; y < height && Y + y < mh; y++)
				{
					defmap[X + x, Y + y, 0] = newmap[x, y, 0];
					defmap[X + x, Y + y, 1] = newmap[x, y, 1];
				}
			}
			return OffsetFilterAntiAlias(orgImg, newmap, false);
		}
		//===========================================================================================
		/// <summary>
		/// Writes the colour at sx, sy (clamped into the image) to dst. Colours are weighted by
		/// alpha, so transparent neighbours do not darken the edge of a shape.
		/// </summary>
		private static unsafe void Sample(byte* src, int stride, int w, int h, double sx, double sy, int kind, byte* dst)
		{
			sx = Math.Max(0, Math.Min(w - 1, sx));
			sy = Math.Max(0, Math.Min(h - 1, sy));
			if (kind == 0)
			{
				*(int*)dst = *(int*)(src + (long)(int)(sy + 0.5) * stride + (int)(sx + 0.5) * 4);
				return;
			}
			int x0 = (int)sx, y0 = (int)sy;
			double fx = sx - x0, fy = sy - y0;
			double b = 0, g = 0, r = 0, a = 0;
			int first = kind == 2 ? -1 : 0, last = kind == 2 ? 2 : 1;
			for (int j = first; j <= last; j++)
			{
				double wy = kind == 2 ? Cubic(j - fy) : (j == 0 ? 1 - fy : fy);
				if (wy == 0)
					continue;
				int yy = Math.Max(0, Math.Min(h - 1, y0 + j));
				for (int i = first; i <= last; i++)
				{
					double wx = kind == 2 ? Cubic(i - fx) : (i == 0 ? 1 - fx : fx);
					if (wx == 0)
						continue;
					int xx = Math.Max(0, Math.Min(w - 1, x0 + i));
					byte* p = src + (long)yy * stride + xx * 4;
					double wa = wx * wy * p[3];
					b += wa * p[0];
					g += wa * p[1];
					r += wa * p[2];
					a += wa;
				}
			}
			if (a <= 0)
			{
				*(int*)dst = 0;
				return;
			}
			dst[0] = ToByte(b / a);
			dst[1] = ToByte(g / a);
			dst[2] = ToByte(r / a);
			dst[3] = ToByte(a);
		}
		//===========================================================================================
		/// <summary>
		/// Catmull-Rom weight for a tap at distance t.
		/// </summary>
		private static double Cubic(double t)
		{
			t = Math.Abs(t);
			if (t < 1)
				return 1.5 * t * t * t - 2.5 * t * t + 1;
			if (t < 2)
				return -0.5 * t * t * t + 2.5 * t * t - 4 * t + 2;
			return 0;
		}
		//===========================================================================================
		private static byte ToByte(double v)
		{
			return (byte)(v <= 0 ? 0 : (v >= 255 ? 255 : v + 0.5));
		}
	}
}
