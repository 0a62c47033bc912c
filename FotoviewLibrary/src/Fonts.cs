//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Font helpers.
	/// </summary>
	public static partial class Fonts
	{
		/// <summary>
		/// Mutable public field: GetArialFont asks for whatever family name it holds, and GetFont
		/// falls back to the generic sans-serif family when that family is not installed.
		/// </summary>
		public static string ArialFontFamilyName = "Arial";

		//===========================================================================================
		public static Font GetFont(string familyName, int size)
		{
			// The int size widens to float and is read as points, in the regular style.
			return GetFont(familyName, size, FontStyle.Regular, GraphicsUnit.Point);
		}
		//===========================================================================================
		/// <summary>
		/// The font, with a sans-serif family for one that is not installed and the style reduced
		/// to one the family has.
		/// </summary>
		public static Font GetFont(string familyName, float size, FontStyle style, GraphicsUnit unit)
		{
			FontFamily family;
			// The FontFamily constructor throws ArgumentException for a family name it cannot
			// find, so a missing family becomes the generic sans-serif one instead of an error.
			try { family = new FontFamily(familyName); }
			catch (ArgumentException) { family = FontFamily.GenericSansSerif; }

			if (!family.IsStyleAvailable(style))
			{
				// Styles are tried in this order: without italic, then without bold, then plain.
				// For example, Bold|Italic on a family with only Bold and Regular becomes Bold.
				// Underline and strikeout survive the first two tries. If none of the three is
				// available, the requested style is passed on unchanged.
				foreach (FontStyle s in new[] { style & ~FontStyle.Italic, style & ~FontStyle.Bold, FontStyle.Regular })
				{
					if (family.IsStyleAvailable(s)) { style = s; break; }
				}
			}
			return new Font(family, size, style, unit);
		}
		//===========================================================================================
		public static Font GetArialFont(float size, FontStyle style, GraphicsUnit unit)
		{
			return GetFont(ArialFontFamilyName, size, style, unit);
		}
		//===========================================================================================
		/// <summary>
		/// The largest pixel font up to maxSize in which text fits into width (and into height
		/// unless it is 0); null when even 1 pixel is too large.
		/// </summary>
		public static Font GetFont(string familyName, FontStyle style, int width, int height, float maxSize, string text)
		{
			// A maxSize below 1 is raised to 1. The search then keeps `font` at size `low`, which
			// fits, and `high` as a size that does not.
			float low = 1, high = Math.Max(1, maxSize);
			Font font = GetFont(familyName, high, style, GraphicsUnit.Pixel);
			// When the largest size already fits, no search is needed.
			if (Fits(font, width, height, text)) return font;
			font.Dispose();
			font = GetFont(familyName, low, style, GraphicsUnit.Pixel);
			// Callers must handle null here: the text does not fit even at 1 pixel.
			if (!Fits(font, width, height, text)) { font.Dispose(); return null; }

			// Bisection ends once the gap is at most half a pixel. For example, 1..40 narrows to
			// 1..20.5, then 10.75..20.5, and so on, taking about seven fonts to settle.
			while (high - low > 0.5f)
			{
				float mid = (low + high) / 2;
				Font f = GetFont(familyName, mid, style, GraphicsUnit.Pixel);
				// Only the best fitting font is kept; every other one is disposed, and the caller
				// owns the one returned.
				if (Fits(f, width, height, text)) { font.Dispose(); font = f; low = mid; }
				else { f.Dispose(); high = mid; }
			}
			return font;
		}
		//===========================================================================================
		static bool Fits(Font font, int width, int height, string text)
		{
			Size size = MeasureString(font, text);
			// A height of 0 or less leaves the height unchecked.
			return size.Width <= width && (height <= 0 || size.Height <= height);
		}
		//===========================================================================================
		/// <summary>
		/// The size of the text in pixels, rounded up.
		/// </summary>
		public static Size MeasureString(Font font, string text)
		{
			// The 1x1 bitmap exists only to give a Graphics that can measure text.
			using (Bitmap bm = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bm))
			{
				SizeF size = g.MeasureString(text, font);
				// Rounding up means a width of 12.2 becomes 13, so a box of this size never clips
				// the text.
				return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
			}
		}
		//===========================================================================================
		public static StringFormat GetStringFormat(StringAlignment alignment, StringAlignment lineAlignment)
		{
			// StringFormat is disposable, and the caller owns this one.
			return new StringFormat { Alignment = alignment, LineAlignment = lineAlignment };
		}
		//===========================================================================================
		public static FontStyle GetFontStyle(bool bold, bool italic, bool underline, bool strikeout)
		{
			// The flags are OR-ed onto Regular (0), so all false gives Regular and every true adds
			// its bit.
			FontStyle style = FontStyle.Regular;
			if (bold) style |= FontStyle.Bold;
			if (italic) style |= FontStyle.Italic;
			if (underline) style |= FontStyle.Underline;
			if (strikeout) style |= FontStyle.Strikeout;
			return style;
		}
	}
}
