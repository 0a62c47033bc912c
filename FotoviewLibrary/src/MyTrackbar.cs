//===========================================================================================
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A slider over a gradient bar. ValueChanged is raised for every change, by mouse or code; SliderMouseUp when the mouse lets go of the slider.
	/// A Text (the parameter's name) is shown with the value left of the bar.
	/// </summary>
	public class MyTrackbar : Control
	{
		/// <summary>
		/// Width of the thumb in pixels; half of it is kept free at each end of the track, so the
		/// thumb stays inside the control at Minimum and at Maximum.
		/// </summary>
		const int THUMB = 10;
		/// <summary>
		/// The setters keep minimum &lt;= value &lt;= maximum at all times.
		/// </summary>
		int minimum = 0, maximum = 100, value = 0;
		/// <summary>
		/// Set only by a left-button press and cleared on mouse up, so moving without a button down
		/// changes nothing and SliderMouseUp fires once per drag.
		/// </summary>
		bool dragging;

		public event EventHandler ValueChanged;
		public event EventHandler SliderMouseUp;

		//===========================================================================================
		public MyTrackbar()
		{
			// UserPaint with double buffering lets OnPaint draw everything without flicker;
			// ResizeRedraw is needed because Track depends on Width and Height.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Size = new Size(200, 24);
		}
		//===========================================================================================
		[DefaultValue(typeof(Color), "Black")]
		public Color GradientColor1 { get; set; } = Color.Black;
		//===========================================================================================
		[DefaultValue(typeof(Color), "White")]
		public Color GradientColor2 { get; set; } = Color.White;
		//===========================================================================================
		[DefaultValue(0)]
		public int Minimum
		{
			get { return minimum; }
			// Raising Minimum above Maximum pulls Maximum up with it; reassigning Value clamps the
			// current value into the new range and raises ValueChanged if it moved.
			set { minimum = value; if (maximum < minimum) maximum = minimum; Value = this.value; Invalidate(); }
		}
		//===========================================================================================
		[DefaultValue(100)]
		public int Maximum
		{
			get { return maximum; }
			// Mirrors Minimum: lowering Maximum below Minimum pulls Minimum down, then the value
			// is clamped again.
			set { maximum = value; if (minimum > maximum) minimum = maximum; Value = this.value; Invalidate(); }
		}
		//===========================================================================================
		[DefaultValue(0)]
		public int Value
		{
			get { return value; }
			set
			{
				// Clamps into the range, e.g. with 0..100 an assignment of 150 stores 100.
				int v = Math.Max(minimum, Math.Min(maximum, value));
				// No repaint and no event when the clamped value is unchanged, so mouse moves
				// within one step raise ValueChanged only once.
				if (v == this.value) return;
				this.value = v;
				Invalidate();
				if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
		}
		//===========================================================================================
		Rectangle Track
		{
			// With a Text the left quarter is kept for the label. E.g. Width 200 with a Text:
			// label 50, track X 55, width 200-50-10 = 140, 8 pixels high and centred. Math.Max
			// keeps the width at least 1, so SetValueAt never divides by zero.
			get { int label = Text.Length == 0 ? 0 : Width / 4; return new Rectangle(label + THUMB / 2, Height / 2 - 4, Math.Max(1, Width - label - THUMB), 8); }
		}
		//===========================================================================================
		int ThumbX
		{
			// Maps value linearly onto the track, with the multiplication done in long so wide
			// ranges can't overflow. E.g. range 0..100, value 50, track X 55 and width 140 give
			// 55+70 = 125. For an empty range the thumb stays at the left end.
			get { return Track.X + (maximum == minimum ? 0 : (int)((long)(value - minimum) * Track.Width / (maximum - minimum))); }
		}
		//===========================================================================================
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			Rectangle track = Track;
			// The label is the Text followed by the current value, vertically centred in the area
			// left of the track.
			if (Text.Length > 0) TextRenderer.DrawText(g, Text + ": " + value, Font, new Rectangle(0, 0, track.X - THUMB / 2, Height), ForeColor, TextFormatFlags.VerticalCenter);
			// The brush rectangle reaches one pixel past each end of the track, so the end colours
			// meet the track's edges.
			using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(track.X - 1, track.Y, track.Width + 2, track.Height), GradientColor1, GradientColor2, LinearGradientMode.Horizontal))
				g.FillRectangle(brush, track);
			g.DrawRectangle(SystemPens.ControlDark, track);

			g.SmoothingMode = SmoothingMode.AntiAlias;
			int x = ThumbX;
			// Five points: a rectangle from the top down to Height-6, ending in a point at the
			// bottom centred on x.
			Point[] thumb = { new Point(x - THUMB / 2, 1), new Point(x + THUMB / 2, 1), new Point(x + THUMB / 2, Height - 6), new Point(x, Height - 1), new Point(x - THUMB / 2, Height - 6) };
			g.FillPolygon(Enabled ? SystemBrushes.Control : SystemBrushes.ControlLight, thumb);
			g.DrawPolygon(SystemPens.ControlDarkDark, thumb);
		}
		//===========================================================================================
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			dragging = true;
			// A press anywhere jumps the value to that position at once, before any move.
			SetValueAt(e.X);
		}
		//===========================================================================================
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging) SetValueAt(e.X);
		}
		//===========================================================================================
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!dragging) return;
			dragging = false;
			// Raised only at the end of a drag begun in OnMouseDown; changes made through Value
			// from code never raise it.
			if (SliderMouseUp != null) SliderMouseUp(this, EventArgs.Empty);
		}
		//===========================================================================================
		void SetValueAt(int x)
		{
			Rectangle track = Track;
			// Inverse of ThumbX, rounded to the nearest step and clamped by Value. E.g. track X
			// 55, width 140, range 0..100: x = 90 gives round(35*100/140) = 25; a point left of
			// the track gives a negative result, clamped to minimum.
			Value = minimum + (int)Math.Round((double)(x - track.X) * (maximum - minimum) / track.Width);
		}
	}
}
