using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FractalLibrary
{
	/// <summary>
	/// The history strip beside the picture: thumbnails of the active set's history, oldest at
	/// the top, the current one framed. A click on a thumbnail goes back (or forth) to it.
	/// </summary>
	public class FractalControl : Control
	{
		private const int MARGIN = 8;

		public FormMain FractalForm;

		public FractalControl()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		/// <summary>
		/// Height of one thumbnail with its margin, for the picture's aspect ratio.
		/// </summary>
		private int SlotHeight(Bitmap bm)
		{
			return (Width - 2 * MARGIN) * bm.Height / Math.Max(1, bm.Width) + MARGIN;
		}

		/// <summary>
		/// The first entry shown: the list scrolls so that the current entry stays in view.
		/// </summary>
		private int First(FractalSet filter, int slot)
		{
			int count = 0;
			while ((count < filter.history.Length) && (filter.history[count] != null)) count++;

			int rows = Math.Max(1, (Height - MARGIN) / slot);
			return Math.Max(0, Math.Min(filter.hisIndex - rows / 2, count - rows));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (FractalForm == null) return;

			FractalSet filter = FractalForm.Filter;
			if ((filter.hisIndex < 0) || (filter.history[filter.hisIndex] == null)) return;

			Graphics g = e.Graphics;
			g.InterpolationMode = InterpolationMode.HighQualityBilinear;

			int slot = SlotHeight(filter.history[filter.hisIndex]);
			int first = First(filter, slot);

			for (int i = first, y = MARGIN; (i < filter.history.Length) && (filter.history[i] != null) && (y < Height); i++, y += slot)
			{
				Rectangle rect = new Rectangle(MARGIN, y, Width - 2 * MARGIN, slot - MARGIN);
				g.DrawImage(filter.history[i], rect);

				rect.Inflate(1, 1);
				g.DrawRectangle((i == filter.hisIndex) ? Pens.White : Pens.DimGray, rect);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (FractalForm == null) return;

			FractalSet filter = FractalForm.Filter;
			if ((filter.hisIndex < 0) || (filter.history[filter.hisIndex] == null) || (e.Y < MARGIN)) return;

			int slot = SlotHeight(filter.history[filter.hisIndex]);
			int index = First(filter, slot) + (e.Y - MARGIN) / slot;

			if ((index < filter.history.Length) && (filter.history[index] != null) && (index != filter.hisIndex)) FractalForm.UndoRedo(index);
		}
	}
}
