//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// New images, and saving images in the formats the save dialogs offer.
	/// </summary>
	public static partial class MyImage
	{
		//===========================================================================================
		/// <summary>
		/// A transparent 32-bit image of srcImg's size and resolution (a copy is MyImage.Clone).
		/// </summary>
		public static Bitmap NewImage(Bitmap srcImg)
		{
			return NewImage(srcImg, srcImg.Width, srcImg.Height);
		}
		//===========================================================================================
		/// <summary>
		/// A transparent 32-bit image of the given size with the resolution of srcImg.
		/// </summary>
		public static Bitmap NewImage(Bitmap srcImg, int width, int height)
		{
			return NewImage(width, height, srcImg.HorizontalResolution, srcImg.VerticalResolution);
		}
		//===========================================================================================
		/// <summary>
		/// An image of srcImg's size and resolution filled with the colour.
		/// </summary>
		public static Bitmap NewImage(Bitmap srcImg, Color color)
		{
			return NewImage(srcImg.Width, srcImg.Height, color, srcImg.HorizontalResolution, srcImg.VerticalResolution);
		}
		//===========================================================================================
		public static Bitmap NewImage(Bitmap srcImg, int width, int height, Color color)
		{
			return NewImage(width, height, color, srcImg.HorizontalResolution, srcImg.VerticalResolution);
		}
		//===========================================================================================
		public static Bitmap NewImage(int width, int height, Color color, float dpiX, float dpiY)
		{
			Bitmap dstImg = NewImage(width, height, dpiX, dpiY);
			using (Graphics g = Graphics.FromImage(dstImg)) g.Clear(color);
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// A transparent 32-bit image.
		/// </summary>
		public static Bitmap NewImage(int width, int height, float dpiX, float dpiY)
		{
			Bitmap dstImg = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
			// A bitmap made without a resolution reports 0 dpi under Mono; the new one keeps the default then.
			if (dpiX > 0 && dpiY > 0) dstImg.SetResolution(dpiX, dpiY);
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// Asks for the JPG quality (1-100) with a preview of the compressed image; false on Cancel.
		/// </summary>
		public static bool JPGQuality(Form owner, ref PreviewForm1 form, StaticVariables sv, Bitmap image, ref int quality)
		{
			if (form == null) form = new PreviewForm1();
			form.Init(sv, image, quality);
			if (form.ShowDialog(owner) != DialogResult.OK) return false;
			quality = form.Quality;
			return true;
		}
		//===========================================================================================
		/// <summary>
		/// Asks for the GIF transparency threshold (0-255) and dithering (0-10) with a preview;
		/// false on Cancel.
		/// </summary>
		public static bool GIFQuality(Form owner, ref PreviewForm2 form, StaticVariables sv, Bitmap image, ref int threshold, ref int dithering)
		{
			if (form == null) form = new PreviewForm2();
			form.Init(sv, image, threshold, dithering);
			if (form.ShowDialog(owner) != DialogResult.OK) return false;
			threshold = form.Threshold;
			dithering = form.Dithering;
			return true;
		}
		//===========================================================================================
		/// <summary>
		/// Saves the image in the format EXT names (BMP, JPG/JPEG, GIF, PNG, TIF/TIFF; BMP for any
		/// other). quality is for JPG, threshold and dithering for GIF.
		/// </summary>
		public static void Save(StaticVariables sv, Bitmap image, string path, string EXT, int quality, int threshold, int dithering)
		{
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				switch (EXT.ToUpperInvariant())
				{
					case "JPG":
					case "JPEG":
						SaveJPG(image, stream, quality);
						break;
					case "GIF":
						SaveGIF(image, stream, threshold, dithering);
						break;
					case "PNG":
						image.Save(stream, ImageFormat.Png);
						break;
					case "TIF":
					case "TIFF":
						image.Save(stream, ImageFormat.Tiff);
						break;
					default:
						image.Save(stream, ImageFormat.Bmp);
						break;
				}
			}
		}
		//===========================================================================================
		internal static void SaveJPG(Bitmap image, Stream stream, int quality)
		{
			ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
			using (EncoderParameters parameters = new EncoderParameters(1))
			{
				parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
				image.Save(stream, codec, parameters);
			}
		}
		//===========================================================================================
		/// <summary>
		/// Writes GIFImage as a GIF89a whose palette entry 216 is transparent: the encoder writes
		/// no transparency, so a graphic control extension naming that entry is put in front of
		/// the image.
		/// </summary>
		internal static void SaveGIF(Bitmap image, Stream stream, int threshold, int dithering)
		{
			byte[] gif;
			using (MemoryStream memory = new MemoryStream())
			{
				using (Bitmap gifImg = GIFImage(image, threshold, dithering)) gifImg.Save(memory, ImageFormat.Gif);
				gif = memory.ToArray();
			}
			int pos = 13 + ((gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0);
			if (gif[pos] == 0x2C)
			{
				gif[4] = (byte)'9';
				stream.Write(gif, 0, pos);
				stream.Write(new byte[] { 0x21, 0xF9, 4, 1, 0, 0, 216, 0 }, 0, 8);
				stream.Write(gif, pos, gif.Length - pos);
			}
			else stream.Write(gif, 0, gif.Length);
		}
		//===========================================================================================
		/// <summary>
		/// The image in 8 bits: pixels with an alpha below threshold take the transparent entry
		/// 216, the others the nearest of the 216 web colours (6 levels per channel), with
		/// Floyd-Steinberg error diffusion at dithering tenths of its strength.
		/// </summary>
		internal static Bitmap GIFImage(Bitmap image, int threshold, int dithering)
		{
			int width = image.Width, height = image.Height;
			float strength = Math.Max(0, Math.Min(10, dithering)) / 10f;
			Bitmap gif = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
			gif.SetResolution(image.HorizontalResolution, image.VerticalResolution);

			ColorPalette palette = gif.Palette;
			for (int i = 0; i < palette.Entries.Length; i++)
				palette.Entries[i] = i < 216 ? Color.FromArgb(i / 36 * 51, i / 6 % 6 * 51, i % 6 * 51) : Color.FromArgb(0, 0, 0, 0);
			gif.Palette = palette;

			byte[] src = new byte[width * 4 * height];
			BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++) Marshal.Copy(data.Scan0 + y * data.Stride, src, y * width * 4, width * 4);
			image.UnlockBits(data);

			// Errors of the current and the next row, per channel (B, G, R) with one column of
			// margin on each side.
			float[] err = new float[(width + 2) * 3], next = new float[(width + 2) * 3];
			byte[] dst = new byte[width * height];
			for (int y = 0; y < height; y++)
			{
				Array.Clear(next, 0, next.Length);
				for (int x = 0; x < width; x++)
				{
					int p = (y * width + x) * 4;
					if (src[p + 3] < threshold) { dst[y * width + x] = 216; continue; }

					int index = 0;
					for (int c = 2; c >= 0; c--)
					{
						int e = (x + 1) * 3 + c;
						float v = Math.Max(0, Math.Min(255, src[p + c] + err[e]));
						int q = (int)((v + 25.5f) / 51);
						float d = (v - q * 51) * strength;
						index = index * 6 + q;

						err[e + 3] += d * 7 / 16;
						next[e - 3] += d * 3 / 16;
						next[e] += d * 5 / 16;
						next[e + 3] += d / 16;
					}
					dst[y * width + x] = (byte)index;
				}
				float[] t = err; err = next; next = t;
			}

			data = gif.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
			for (int y = 0; y < height; y++) Marshal.Copy(dst, y * width, data.Scan0 + y * data.Stride, width);
			gif.UnlockBits(data);
			return gif;
		}
	}
}
