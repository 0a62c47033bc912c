//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The "unregistered" mark over pictures of an unregistered program.
	/// </summary>
	public static class Watermarker
	{
		/// <summary>
		/// The text is spelled out here, and its length sets the font size below.
		/// </summary>
		const string TEXT = "UNREGISTERED";

		//===========================================================================================
		/// <summary>
		/// Draws the text diagonally across the middle of a width x height area, half transparent.
		/// </summary>
		public static void Draw(Graphics g, int width, int height)
		{
			if (width <= 0 || height <= 0) return;

			// The font's pixel size comes from the area's diagonal divided by 0.9 per character,
			// so the text spans about the diagonal. For example, 300 x 400 has a diagonal of 500,
			// and 12 characters give 500 / 10.8 ≈ 46 px.
			float size = (float)Math.Sqrt(width * width + height * height) / (TEXT.Length * 0.9f);
			// The caller's transform and rendering settings are saved here and restored at the
			// end, so drawing on g afterwards is not rotated.
			GraphicsState state = g.Save();
			g.TranslateTransform(width / 2f, height / 2f);
			// The rotation is minus the diagonal's angle, so the text rises from the lower left to
			// the upper right.
			g.RotateTransform((float)(-Math.Atan2(height, width) * 180 / Math.PI));
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			using (Font font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold, GraphicsUnit.Pixel))
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			using (Brush brush = new SolidBrush(Color.FromArgb(96, Color.White)))
			using (Pen pen = new Pen(Color.FromArgb(96, Color.Black), Math.Max(1f, size / 40)))
			using (GraphicsPath path = new GraphicsPath())
			{
				// Centred alignment at the translated origin puts the middle of the text on the
				// middle of the area.
				path.AddString(TEXT, font.FontFamily, (int)font.Style, size, new PointF(0, 0), format);
				// A white fill with a black outline, both at alpha 96, keeps the mark visible on
				// light and dark pictures.
				g.FillPath(brush, path);
				g.DrawPath(pen, path);
			}
			g.Restore(state);
		}
	}
}
