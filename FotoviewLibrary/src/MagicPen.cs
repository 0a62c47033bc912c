//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of the pens that stamp a shape along the stroke. The host starts a stroke with
	/// Start, puts the pen rectangle (its centre is the pen point, its width the shape size) in
	/// FillSize at each mouse position and calls Apply(src, org); the pen stamps DrawShape every
	/// Spacing percent of the shape size along the way from the last stamp.
	/// </summary>
	public abstract class MagicPen : Filter
	{
		int spacing = 25;
		bool preview = true;
		bool start;
		Rectangle size;
		float prevX, prevY;
		bool hasPrev;

		//===========================================================================================
		/// <summary>
		/// Distance between two stamps in percent of the shape size (at least one pixel).
		/// </summary>
		public int Spacing
		{
			get { return spacing; }
			set { spacing = Math.Max(1, value); }
		}
		//===========================================================================================
		/// <summary>
		/// When on, Apply(Bitmap), which a filter dialog shows, draws a sample stroke across the
		/// picture; when off it gives the picture unchanged and the pen only shows where it is
		/// drawn.
		/// </summary>
		public bool Preview
		{
			get { return preview; }
			set { preview = value; }
		}
		//===========================================================================================
		public bool Start
		{
			get { return start; }
			set
			{
				start = value;
				hasPrev = false;
			}
		}
		//===========================================================================================
		public Rectangle FillSize
		{
			get { return size; }
			set { size = value; }
		}
		//===========================================================================================
		/// <summary>
		/// Draws one shape of width w centred at x, y.
		/// </summary>
		public abstract void DrawShape(Graphics g, float x, float y, int w);
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Clone(srcImg);
			if (!preview) return dstImg;

			// A wave from the left to the right edge through the middle.
			int w = Math.Max(4, Math.Min(dstImg.Width, dstImg.Height) / 5);
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				float step = Step(w);
				for (float x = w / 2f; x <= dstImg.Width - w / 2f; x += step)
					DrawShape(g, x, dstImg.Height / 2f + (float)Math.Sin(x * 2 * Math.PI / dstImg.Width) * dstImg.Height / 4f, w);
			}
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		/// <summary>
		/// The first call of a stroke stamps at the pen point; later calls stamp along the line
		/// from the last stamp, and the part shorter than a step waits for the next call.
		/// </summary>
		public override void Apply(Bitmap srcImg, Bitmap orgImg)
		{
			if (!start || size.Width <= 0) return;
			float x = size.X + size.Width / 2f, y = size.Y + size.Height / 2f;
			int w = size.Width;

			using (Graphics g = Graphics.FromImage(srcImg))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				if (!hasPrev)
				{
					DrawShape(g, x, y, w);
					prevX = x;
					prevY = y;
					hasPrev = true;
					return;
				}
				float step = Step(w);
				double length = MyMath.Pythagoras(x - prevX, y - prevY);
				int count = (int)(length / step);
				if (count == 0) return;
				float dx = (float)((x - prevX) * step / length), dy = (float)((y - prevY) * step / length);
				for (int i = 0; i < count; i++)
				{
					prevX += dx;
					prevY += dy;
					DrawShape(g, prevX, prevY, w);
				}
			}
		}
		//===========================================================================================
		float Step(int w)
		{
			return Math.Max(1f, w * spacing / 100f);
		}
	}
}
