//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The image helpers the filters use: copies, cut-outs, transparency and loading.
	/// </summary>
	public static partial class MyImage
	{
		/// <summary>
		/// The colour of a cleared (fully transparent) pixel.
		/// </summary>
		public static readonly Color TransparentColor = Color.Transparent;

		//===========================================================================================
		/// <summary>
		/// A 32 bpp copy.
		/// </summary>
		public static Bitmap Clone(Bitmap srcImg)
		{
			return Clone(srcImg, new Rectangle(0, 0, srcImg.Width, srcImg.Height));
		}
		//===========================================================================================
		/// <summary>
		/// A 32 bpp copy of the part rect; what lies outside the image stays transparent.
		/// </summary>
		public static unsafe Bitmap Clone(Bitmap srcImg, Rectangle rect)
		{
			Bitmap dstImg = new Bitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height), PixelFormat.Format32bppArgb);
			if (srcImg.HorizontalResolution > 0 && srcImg.VerticalResolution > 0)
				dstImg.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
			Rectangle part = Rectangle.Intersect(rect, new Rectangle(0, 0, srcImg.Width, srcImg.Height));
			if (part.Width <= 0 || part.Height <= 0) return dstImg;
			// Whole-image locks: libgdiplus does not honour the origin of a partial lock.
			BitmapData srcData = Utility.LockBits(srcImg, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dstData = Utility.LockBits(dstImg, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			for (int y = 0; y < part.Height; y++)
			{
				uint* s = (uint*)((byte*)srcData.Scan0 + (part.Y + y) * srcData.Stride) + part.X;
				uint* d = (uint*)((byte*)dstData.Scan0 + (part.Y - rect.Y + y) * dstData.Stride) + (part.X - rect.X);
				for (int x = 0; x < part.Width; x++) d[x] = s[x];
			}
			dstImg.UnlockBits(dstData);
			srcImg.UnlockBits(srcData);
			return dstImg;
		}
		//===========================================================================================
		public static Bitmap Clone(Bitmap srcImg, RectangleF rect)
		{
			return Clone(srcImg, Rectangle.Round(rect));
		}
		//===========================================================================================
		/// <summary>
		/// Makes the part rect transparent.
		/// </summary>
		public static void Clear(Bitmap image, Rectangle rect)
		{
			using (Graphics g = Graphics.FromImage(image))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				using (SolidBrush brush = new SolidBrush(TransparentColor)) g.FillRectangle(brush, rect);
			}
		}
		//===========================================================================================
		/// <summary>
		/// Makes the whole image transparent.
		/// </summary>
		public static void MakeTransparent(Bitmap image)
		{
			Clear(image, new Rectangle(0, 0, image.Width, image.Height));
		}
		//===========================================================================================
		/// <summary>
		/// Mask takes the picture of image (in place), with its own brightness as the
		/// transparency: white keeps a pixel, black clears it. Image stays as it is.
		/// </summary>
		public static unsafe void MakeTransparent(Bitmap image, Bitmap mask)
		{
			int w = Math.Min(image.Width, mask.Width), h = Math.Min(image.Height, mask.Height);
			BitmapData imgData = Utility.LockBits(image, w, h, ImageLockMode.ReadOnly);
			BitmapData maskData = Utility.LockBits(mask, w, h, ImageLockMode.ReadWrite);
			for (int y = 0; y < h; y++)
			{
				byte* p = (byte*)imgData.Scan0 + y * imgData.Stride;
				byte* m = (byte*)maskData.Scan0 + y * maskData.Stride;
				for (int x = 0; x < w; x++, p += 4, m += 4)
				{
					m[3] = (byte)(p[3] * ((m[0] + m[1] + m[2]) / 3) / 255);
					m[0] = p[0];
					m[1] = p[1];
					m[2] = p[2];
				}
			}
			Utility.UnlockBits(mask, maskData);
			Utility.UnlockBits(image, imgData);
		}
		//===========================================================================================
		/// <summary>
		/// Gives dstImg the alpha channel of srcImg (the common part).
		/// </summary>
		public static unsafe void CopyAlpha(Bitmap srcImg, Bitmap dstImg)
		{
			int w = Math.Min(srcImg.Width, dstImg.Width), h = Math.Min(srcImg.Height, dstImg.Height);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite);
			for (int y = 0; y < h; y++)
			{
				byte* s = (byte*)srcData.Scan0 + y * srcData.Stride + 3;
				byte* d = (byte*)dstData.Scan0 + y * dstData.Stride + 3;
				for (int x = 0; x < w; x++, s += 4, d += 4) *d = *s;
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
		}
		//===========================================================================================
		/// <summary>
		/// Replaces image by a copy with a transparent edge of one pixel around it, so that a
		/// rotated, smoothed drawing of it fades out at the border instead of being cut off.
		/// </summary>
		public static void CloneWithEdge2(ref Bitmap image)
		{
			Bitmap dstImg = Clone(image, new Rectangle(-1, -1, image.Width + 2, image.Height + 2));
			image.Dispose();
			image = dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// A 32 bpp copy of the image file (the file is not kept open; 96 dpi when the file
		/// holds no resolution), or null when it cannot be read.
		/// </summary>
		public static Bitmap FromFile(string path)
		{
			try
			{
				using (Bitmap bm = new Bitmap(new MemoryStream(File.ReadAllBytes(path))))
				{
					Bitmap dstImg = Clone(bm);
					// A file with no resolution gets 96 dpi, as Windows gives it.
					if (bm.HorizontalResolution <= 0 || bm.VerticalResolution <= 0) dstImg.SetResolution(96, 96);
					return dstImg;
				}
			}
			catch
			{
				return null;
			}
		}
		//===========================================================================================
		/// <summary>
		/// A 32 bpp copy of an image embedded in the assembly, or null when it is not there.
		/// </summary>
		public static Bitmap FromResource(Assembly assembly, string name)
		{
			try
			{
				using (Stream stream = assembly.GetManifestResourceStream(name))
				{
					if (stream == null) return null;
					using (Bitmap bm = new Bitmap(stream)) return Clone(bm);
				}
			}
			catch
			{
				return null;
			}
		}
		//===========================================================================================
		/// <summary>
		/// The largest centred square of the image, as a new bitmap.
		/// </summary>
		public static Bitmap SquareImage(Bitmap srcImg)
		{
			int side = Math.Min(srcImg.Width, srcImg.Height);
			return Clone(srcImg, new Rectangle((srcImg.Width - side) / 2, (srcImg.Height - side) / 2, side, side));
		}
	}
}
