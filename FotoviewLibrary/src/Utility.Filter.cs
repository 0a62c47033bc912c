//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The helpers the filters use: random numbers, pixel access, clamping and sizes.
	/// </summary>
	public static partial class Utility
	{
		/// <summary>
		/// Bytes per pixel of the 32 bpp images the filters work on.
		/// </summary>
		public const int BytesPerPixel = 4;

		/// <summary>
		/// The largest side of an image a filter builds.
		/// </summary>
		const int MAX_IMAGE_SIDE = 8192;

		//===========================================================================================
		/// <summary>
		/// 0..n-1 (0 when n is 0 or less).
		/// </summary>
		public static int Rand(Random rand, int n)
		{
			return n <= 0 ? 0 : rand.Next(n);
		}
		//===========================================================================================
		/// <summary>
		/// min..maxExcl-1 (min when the range is empty).
		/// </summary>
		public static int Rand(Random rand, int min, int maxExcl)
		{
			return maxExcl <= min ? min : rand.Next(min, maxExcl);
		}
		//===========================================================================================
		public static BitmapData LockBits(Bitmap bitmap, int width, int height)
		{
			return LockBits(bitmap, width, height, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
		}
		//===========================================================================================
		public static BitmapData LockBits(Bitmap bitmap, int width, int height, ImageLockMode mode)
		{
			return LockBits(bitmap, width, height, mode, PixelFormat.Format32bppArgb);
		}
		//===========================================================================================
		public static BitmapData LockBits(Bitmap bitmap, int width, int height, ImageLockMode mode, PixelFormat format)
		{
			return bitmap.LockBits(new Rectangle(0, 0, width, height), mode, format);
		}
		//===========================================================================================
		public static BitmapData LockBits(Bitmap bitmap, ImageLockMode mode, PixelFormat format)
		{
			return LockBits(bitmap, bitmap.Width, bitmap.Height, mode, format);
		}
		//===========================================================================================
		public static void UnlockBits(Bitmap bitmap, BitmapData bitmapData)
		{
			if (bitmap != null && bitmapData != null) bitmap.UnlockBits(bitmapData);
		}
		//===========================================================================================
		public static byte ClampToByte(int v)
		{
			return (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
		}
		public static byte ClampToByte(float v)
		{
			return (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
		}
		public static byte ClampToByte(double v)
		{
			return (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
		}
		//===========================================================================================
		public static byte Byte(double v)
		{
			return ClampToByte(v);
		}
		//===========================================================================================
		public static int Clamp(int v, int min, int max)
		{
			return v < min ? min : v > max ? max : v;
		}
		public static float Clamp(float v, float min, float max)
		{
			return v < min ? min : v > max ? max : v;
		}
		public static double Clamp(double v, double min, double max)
		{
			return v < min ? min : v > max ? max : v;
		}
		//===========================================================================================
		/// <summary>
		/// The colour at (x, y); a point outside the image reads the nearest edge pixel.
		/// </summary>
		public static Color GetPixel(Bitmap bitmap, int x, int y)
		{
			return bitmap.GetPixel(Clamp(x, 0, bitmap.Width - 1), Clamp(y, 0, bitmap.Height - 1));
		}
		//===========================================================================================
		/// <summary>
		/// Sets the colour at (x, y); a point outside the image is ignored.
		/// </summary>
		public static void SetPixel(Bitmap bitmap, int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height) bitmap.SetPixel(x, y, color);
		}
		//===========================================================================================
		public static bool ValidString(string s)
		{
			return s != null && s.Trim().Length > 0;
		}
		//===========================================================================================
		/// <summary>
		/// The square of side size centred on (cx, cy).
		/// </summary>
		public static RectangleF RectangleFromCenter(float cx, float cy, float size)
		{
			return new RectangleF(cx - size / 2, cy - size / 2, size, size);
		}
		//===========================================================================================
		public static Point GetRectangleCenter(Rectangle r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}
		//===========================================================================================
		/// <summary>
		/// The size of one of columns x rows cells of width x height, made smaller (keeping the
		/// proportions) when the whole grid would outgrow the largest image side.
		/// </summary>
		public static Size MaxImageSize(int width, int height, int columns, int rows)
		{
			double f = Math.Min(1.0, Math.Min((double)MAX_IMAGE_SIDE / (width * columns), (double)MAX_IMAGE_SIDE / (height * rows)));
			return new Size(Math.Max(1, (int)(width * f)), Math.Max(1, (int)(height * f)));
		}
		//===========================================================================================
		/// <summary>
		/// A width x height canvas at srcImg's resolution: Background is the plain colour; Wood and
		/// Paper lay the texture (the host's wood or paper picture) or, without one, the gradient;
		/// Clouds, drawn by the filter itself, starts from the colour.
		/// </summary>
		public static Bitmap GetBackGroundImage(Bitmap srcImg, int width, int height, BackgroundType type, Color color, MCGradient gradient, TextureBrush texture)
		{
			Bitmap dstImg = MyImage.NewImage(srcImg, width, height, color);
			if (type != BackgroundType.Wood && type != BackgroundType.Paper) return dstImg;
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				if (texture != null) g.FillRectangle(texture, 0, 0, width, height);
				else if (gradient != null) gradient.Draw(g, new RectangleF(0, 0, width, height));
			}
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// The name of direction 0..3: up, down, left, right.
		/// </summary>
		public static string GetDirection(int language, int direction)
		{
			LanguageItem[] names = { LanguageItem.Up, LanguageItem.Down, LanguageItem.Left, LanguageItem.Right };
			return direction >= 0 && direction < names.Length ? LP.Text(language, names[direction]) : "";
		}
	}
}
