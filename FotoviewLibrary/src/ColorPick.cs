//===========================================================================================
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary.Controls
{
	//===========================================================================================
	/// <summary>
	/// The swatch that follows the cursor while a dialog picks a colour from the screen: the
	/// colour and its red, green and blue values.
	/// </summary>
	public class ColorPick : Control
	{
		int value;

		//===========================================================================================
		public ColorPick()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}
		//===========================================================================================
		/// <summary>
		/// The colour as the screen gives it (0x00BBGGRR: red in the low byte).
		/// </summary>
		public int color
		{
			get { return value; }
			set { this.value = value; Invalidate(); }
		}
		//===========================================================================================
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Color c = Color.FromArgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
			g.Clear(BackColor);
			Rectangle swatch = new Rectangle(4, 4, Height - 8, Height - 8);
			using (SolidBrush brush = new SolidBrush(c)) g.FillRectangle(brush, swatch);
			g.DrawRectangle(SystemPens.ControlDarkDark, swatch);
			TextRenderer.DrawText(g, "R " + c.R + "\nG " + c.G + "\nB " + c.B, Font, new Rectangle(swatch.Right + 6, 2, Width - swatch.Right - 8, Height - 4), ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
			ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Raised);
		}
	}
}
