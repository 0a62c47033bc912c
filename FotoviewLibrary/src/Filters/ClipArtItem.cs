//===========================================================================================
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A clip-art shape: the outline (gp) of a character of a symbol font, and its colour.
	/// </summary>
	public class ClipArtItem
	{
		/// <summary>
		/// gp holds the glyph outline at an em size of 100, starting at the origin 0,0. Callers
		/// scale and place it.
		/// </summary>
		public GraphicsPath gp;
		public string fontFamily;
		public char character;
		public Color color;

		//===========================================================================================
		public ClipArtItem(string fontFamily, char character, Color color)
		{
			this.fontFamily = fontFamily;
			this.character = character;
			this.color = color;
			gp = new GraphicsPath();
			// If no installed family has this name, the FontFamily constructor throws an
			// ArgumentException. The family is disposed after AddString, and gp keeps its own copy
			// of the outline.
			using (FontFamily family = new FontFamily(fontFamily))
				gp.AddString(character.ToString(), family, (int)FontStyle.Regular, 100, new PointF(0, 0), StringFormat.GenericTypographic);
		}
	}
}
