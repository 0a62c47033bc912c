//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// GDI+ helpers: opacity, hatch styles, text outlines and colour means.
	/// </summary>
	public static class MyGraphics
	{
		//===========================================================================================
		/// <summary>
		/// Attributes that draw an image at opacity percent.
		/// </summary>
		public static ImageAttributes GetImageAttributes(int opacity)
		{
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix33 = Math.Max(0, Math.Min(100, opacity)) / 100f;
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			return ia;
		}
		//===========================================================================================
		/// <summary>
		/// Alpha 0 to 255 for opacity 0 to 100 percent.
		/// </summary>
		public static int GetAlpha(int opacity)
		{
			return Math.Max(0, Math.Min(255, (opacity * 255 + 50) / 100));
		}
		//===========================================================================================
		/// <summary>
		/// The hatch style of that name (as HatchStyle.ToString() writes it) or number.
		/// </summary>
		public static HatchStyle GetHatchStyle(string name)
		{
			return (HatchStyle)Enum.Parse(typeof(HatchStyle), name.Trim(), true);
		}
		//===========================================================================================
		/// <summary>
		/// The outline of the text, moved and scaled so that its bounds are the unit square.
		/// Text without outline (spaces) gives an empty path.
		/// </summary>
		public static GraphicsPath GetNormalizedGraphicsPath(string s, Font font, StringFormat format)
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddString(s, font.FontFamily, (int)font.Style, font.Size, PointF.Empty, format);
			if (gp.PointCount == 0)
				return gp;
			RectangleF r = gp.GetBounds();
			using (Matrix m = new Matrix())
			{
				m.Scale(1f / Math.Max(r.Width, 1e-3f), 1f / Math.Max(r.Height, 1e-3f));
				m.Translate(-r.X, -r.Y);
				gp.Transform(m);
			}
			return gp;
		}
		//===========================================================================================
		/// <summary>
		/// Means of R, G and B over the whole image (0 to 2), then the same means weighted by
		/// closeness to the centre (3 to 5): the weight falls linearly from 1 at the centre to 0 at
		/// half the longer side. Transparent pixels count like any other.
		/// </summary>
		public static unsafe double[] Mean(Bitmap srcImg)
		{
			int width = srcImg.Width, height = srcImg.Height;
			double[] sum = new double[6];
			double weights = 0;
			double cx = width / 2.0, cy = height / 2.0, maxLength = Math.Max(cx, cy);
			BitmapData data = srcImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)data.Scan0 + (long)y * data.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					double w = Math.Max(0, 1 - MyMath.Pythagoras(x - cx, y - cy) / maxLength);
					for (int c = 0; c < 3; c++)
					{
						sum[c] += p[2 - c];
						sum[3 + c] += w * p[2 - c];
					}
					weights += w;
				}
			}
			srcImg.UnlockBits(data);
			double n = Math.Max(1.0, (double)width * height);
			for (int c = 0; c < 3; c++)
			{
				sum[c] /= n;
				sum[3 + c] = weights > 0 ? sum[3 + c] / weights : sum[c];
			}
			return sum;
		}
	}
}
