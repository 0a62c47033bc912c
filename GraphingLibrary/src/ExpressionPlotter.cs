using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GraphingLibrary
{
	/// <summary>
	/// Draws the visible expressions in their colours over the range StartX..EndX, StartY..EndY,
	/// with grid, axes, labels, legend and derivatives as set. The range is zoomed, moved and reset
	/// here. ScaleChanged tells of every new range; HistoryChanged of one the user made, so a range
	/// put back by SetScale is not recorded again.
	/// </summary>
	public class ExpressionPlotter : Control
	{
		/// <summary>
		/// The range factor of one zoom step; a slider step is one zoom step too.
		/// </summary>
		const double ZOOM = 1.2;
		const double START = -10, END = 10;

		List<Exp> expressions = new List<Exp>();
		double startX = START, endX = END, startY = START, endY = END;
		bool maintainAspectRatio;
		bool historyPending;

		public bool Grid { get; set; } = true;
		public bool Axes { get; set; } = true;
		public bool MultiplesOfPi { get; set; }
		public bool Labels { get; set; } = true;
		public bool Legend { get; set; } = true;
		public bool Derivative { get; set; }
		public bool AutoAxesColor { get; set; }
		/// <summary>
		/// Draws the grid with dashed lines.
		/// </summary>
		public bool Dash { get; set; } = true;
		public int PenWidth { get; set; } = 2;
		public Color BackgroundColor { get; set; } = Color.White;
		public Color ColorXYAxes { get; set; } = Color.Black;
		public Color GridColor { get; set; } = Color.FromArgb(128, 192, 255);
		public Color FontColor { get; set; } = Color.Black;
		public Font FontStyle { get; set; } = new Font("Arial", 8);

		public event EventHandler ScaleChanged;
		public event EventHandler HistoryChanged;

		public ExpressionPlotter()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
		}

		public double StartX { get { return startX; } }
		public double EndX { get { return endX; } }
		public double StartY { get { return startY; } }
		public double EndY { get { return endY; } }

		/// <summary>
		/// While set, the Y range follows the X range so that one unit is as long on both axes.
		/// </summary>
		public bool MaintainAspectRatio
		{
			get { return maintainAspectRatio; }
			set
			{
				if (maintainAspectRatio == value)
					return;
				maintainAspectRatio = value;
				if (value)
					SetRange(startX, endX, startY, endY, true);
			}
		}

		public void RemoveAllExpressions()
		{
			expressions.Clear();
		}

		public void AddExpression(IEvaluatable expression, Color color, bool visible)
		{
			expressions.Add(new Exp(expression, color, visible));
		}

		#region Range

		public void ZoomIn(bool xAxis, bool yAxis)
		{
			ScaleRange(xAxis ? 1 / ZOOM : 1, yAxis ? 1 / ZOOM : 1);
		}

		public void ZoomOut(bool xAxis, bool yAxis)
		{
			ScaleRange(xAxis ? ZOOM : 1, yAxis ? ZOOM : 1);
		}

		/// <summary>
		/// Zooms by the slider's move from prevValue to newValue: a higher value shows less.
		/// </summary>
		public void Zoom(int newValue, int prevValue)
		{
			if (newValue == prevValue)
				return;
			double f = Math.Pow(ZOOM, prevValue - newValue);
			ScaleRange(f, f);
		}

		public void MoveUp() { Pan(0, 1); }
		public void MoveDown() { Pan(0, -1); }
		public void MoveLeft() { Pan(-1, 0); }
		public void MoveRight() { Pan(1, 0); }
		public void MoveUpLeft() { Pan(-1, 1); }
		public void MoveUpRight() { Pan(1, 1); }
		public void MoveDownLeft() { Pan(-1, -1); }
		public void MoveDownRight() { Pan(1, -1); }

		public void Reset()
		{
			SetRange(START, END, START, END, true);
		}

		/// <summary>
		/// Puts back a range from the history. ScaleChanged comes once the caller has finished,
		/// and no HistoryChanged.
		/// </summary>
		public void SetScale(History h)
		{
			startX = h.startX;
			endX = h.endX;
			startY = h.startY;
			endY = h.endY;
			Invalidate();
			Post(new MethodInvoker(OnScaleChanged));
		}

		public PointF CurrentPoint(int x, int y)
		{
			Size size = ClientSize;
			return new PointF((float)(startX + x * (endX - startX) / Math.Max(1, size.Width)),
				(float)(endY - y * (endY - startY) / Math.Max(1, size.Height)));
		}

		// Moves the range by a tenth of its width and height.
		void Pan(int dx, int dy)
		{
			double w = (endX - startX) / 10 * dx, h = (endY - startY) / 10 * dy;
			SetRange(startX + w, endX + w, startY + h, endY + h, true);
		}

		// Scales the range about its centre. Zooming one axis alone gives up the aspect ratio.
		void ScaleRange(double fx, double fy)
		{
			if (fx != fy)
				maintainAspectRatio = false;
			double cx = (startX + endX) / 2, cy = (startY + endY) / 2;
			SetRange(cx - (cx - startX) * fx, cx + (endX - cx) * fx, cy - (cy - startY) * fy, cy + (endY - cy) * fy, true);
		}

		void SetRange(double sx, double ex, double sy, double ey, bool user)
		{
			if (!(ex - sx > 1e-12 && ey - sy > 1e-12) || double.IsInfinity(ex - sx) || double.IsInfinity(ey - sy))
				return;
			startX = sx;
			endX = ex;
			startY = sy;
			endY = ey;
			FitAspect(ClientSize, ref startY, ref endY);
			Invalidate();
			OnScaleChanged();
			// Recorded once the form's own handling of this step has ended (the zoom slider holds
			// the form's update guard while it zooms).
			if (user && !historyPending)
			{
				historyPending = true;
				Post(new MethodInvoker(OnHistoryChanged));
			}
		}

		void FitAspect(Size size, ref double sy, ref double ey)
		{
			if (!maintainAspectRatio || size.Width < 1 || size.Height < 1)
				return;
			double cy = (sy + ey) / 2, h = (endX - startX) * size.Height / size.Width / 2;
			sy = cy - h;
			ey = cy + h;
		}

		void Post(MethodInvoker m)
		{
			try
			{
				if (IsHandleCreated)
					BeginInvoke(m);
				else
					m();
			}
			catch (InvalidOperationException) { }
		}

		void OnScaleChanged()
		{
			if (ScaleChanged != null)
				ScaleChanged(this, EventArgs.Empty);
		}

		void OnHistoryChanged()
		{
			historyPending = false;
			if (HistoryChanged != null)
				HistoryChanged(this, EventArgs.Empty);
		}

		// The range is told as soon as there is a window to show it in.
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			OnScaleChanged();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			FitAspect(ClientSize, ref startY, ref endY);
			// The scale, pixels per unit, changes with the size.
			if (IsHandleCreated)
				OnScaleChanged();
		}

		#endregion

		#region Drawing

		protected override void OnPaint(PaintEventArgs e)
		{
			Draw(e.Graphics, ClientRectangle, false);
		}

		/// <summary>
		/// Draws the graph onto b: the image stays beneath it, and where the image is transparent
		/// (a new export image) the background colour shows. Needs nothing of the window, so it
		/// still works after the form has closed.
		/// </summary>
		public void Apply(Bitmap b)
		{
			Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
			using (Bitmap src = (Bitmap)b.Clone())
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(BackgroundColor);
				g.DrawImage(src, r);
				Draw(g, r, true);
			}
		}

		/// <summary>
		/// Draws the graph into r. When printing, nothing is painted beneath it (paper, or the
		/// image given to Apply, shows). paper: g is a printer's page (or its preview).
		/// </summary>
		public void Draw(Graphics g, Rectangle r, bool printing, bool paper = false)
		{
			if (r.Width < 2 || r.Height < 2)
				return;
			double sx = startX, ex = endX, sy = startY, ey = endY;
			FitAspect(r.Size, ref sy, ref ey);
			Func<double, float> X = v => (float)(r.Left + (v - sx) * r.Width / (ex - sx));
			Func<double, float> Y = v => (float)Math.Max(r.Top - 4 * r.Height, Math.Min(r.Bottom + 4 * r.Height, r.Bottom - (v - sy) * r.Height / (ey - sy)));

			// On a printer's page (in 1/100 inch) libgdiplus places DrawString in the wrong unit,
			// about 1.4 times too far out; a string drawn as a GraphicsPath lands where asked.
			Action<string, Brush, float, float> Text = (text, fill, left, top) =>
			{
				if (!paper)
				{
					g.DrawString(text, FontStyle, fill, left, top);
					return;
				}
				// libgdiplus also outlines a filled path one unit wide, so the path is made ten
				// times larger and filled at a tenth.
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddString(text, FontStyle.FontFamily, (int)FontStyle.Style, FontStyle.SizeInPoints * 1000 / 72, new PointF(left * 10, top * 10), StringFormat.GenericDefault);
					g.ScaleTransform(0.1f, 0.1f);
					g.FillPath(fill, path);
					g.ScaleTransform(10, 10);
				}
			};

			GraphicsState state = g.Save();
			g.SetClip(r);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			if (!printing)
				using (SolidBrush brush = new SolidBrush(BackgroundColor))
					g.FillRectangle(brush, r);

			double unitX = MultiplesOfPi ? Math.PI : 1;
			double stepX = Step(ex - sx, r.Width, unitX), stepY = Step(ey - sy, r.Height, 1);
			long kx0 = (long)Math.Ceiling(sx / stepX), kx1 = (long)Math.Floor(ex / stepX);
			long ky0 = (long)Math.Ceiling(sy / stepY), ky1 = (long)Math.Floor(ey / stepY);
			// Where an axis is out of view its ticks and labels stay at the nearer edge.
			float x0 = Math.Max(r.Left, Math.Min(r.Right - 1, X(0))), y0 = Math.Max(r.Top, Math.Min(r.Bottom - 1, Y(0)));

			if (Grid)
				using (Pen pen = new Pen(GridColor))
				{
					if (Dash)
						pen.DashStyle = DashStyle.Dash;
					for (long k = kx0; k <= kx1; k++)
						g.DrawLine(pen, X(k * stepX), r.Top, X(k * stepX), r.Bottom);
					for (long k = ky0; k <= ky1; k++)
						g.DrawLine(pen, r.Left, Y(k * stepY), r.Right, Y(k * stepY));
				}

			Color axesColor = AutoAxesColor ? (BackgroundColor.GetBrightness() < 0.5 ? Color.White : Color.Black) : ColorXYAxes;
			if (Axes)
				using (Pen pen = new Pen(axesColor))
				{
					g.DrawLine(pen, r.Left, y0, r.Right, y0);
					g.DrawLine(pen, x0, r.Top, x0, r.Bottom);
					for (long k = kx0; k <= kx1; k++)
						g.DrawLine(pen, X(k * stepX), y0 - 3, X(k * stepX), y0 + 3);
					for (long k = ky0; k <= ky1; k++)
						g.DrawLine(pen, x0 - 3, Y(k * stepY), x0 + 3, Y(k * stepY));
				}

			if (Labels)
				using (SolidBrush brush = new SolidBrush(FontColor))
				{
					float h = FontStyle.GetHeight(g);
					for (long k = kx0; k <= kx1; k++)
					{
						string s = Label(k * stepX / unitX) + (MultiplesOfPi && k != 0 ? "π" : "");
						if (MultiplesOfPi && (s == "1π" || s == "-1π"))
							s = s.Replace("1", "");
						Text(s, brush, X(k * stepX) + 2, y0 + h + 4 > r.Bottom ? y0 - h - 2 : y0 + 2);
					}
					for (long k = ky0; k <= ky1; k++)
						if (k != 0)
						{
							string s = Label(k * stepY);
							float w = g.MeasureString(s, FontStyle).Width, y = Y(k * stepY);
							Text(s, brush, x0 + w + 6 > r.Right ? x0 - w - 2 : x0 + 2, y - h - 1 < r.Top ? y + 1 : y - h - 1);
						}
				}

			foreach (Exp exp in expressions)
			{
				if (!exp.Visible || exp.Expression == null || !exp.Expression.IsValid)
					continue;
				IEvaluatable f = exp.Expression;
				using (Pen pen = new Pen(exp.Color, PenWidth))
				{
					DrawCurve(g, r, sx, ex, Y, f.Evaluate, pen);
					if (Derivative)
					{
						double d = (ex - sx) * 1e-5;
						pen.DashStyle = DashStyle.Dash;
						DrawCurve(g, r, sx, ex, Y, x => (f.Evaluate(x + d) - f.Evaluate(x - d)) / (2 * d), pen);
					}
				}
			}

			if (Legend)
				using (SolidBrush brush = new SolidBrush(FontColor))
				{
					float h = FontStyle.GetHeight(g), y = r.Top + 4;
					foreach (Exp exp in expressions)
						if (exp.Visible && exp.Expression != null)
							for (int i = 0; i < (Derivative ? 2 : 1); i++, y += h + 2)
								using (Pen pen = new Pen(exp.Color, PenWidth))
								{
									if (i == 1)
										pen.DashStyle = DashStyle.Dash;
									g.DrawLine(pen, r.Left + 6, y + h / 2, r.Left + 26, y + h / 2);
									Text(i == 0 ? exp.Expression.ToString() : "(" + exp.Expression + ")'", brush, r.Left + 30, y);
								}
				}
			g.Restore(state);
		}

		// Draws f at every pixel column. The line breaks where f is undefined and where it leaps
		// across the whole view between two columns (a pole, as of tan).
		static void DrawCurve(Graphics g, Rectangle r, double sx, double ex, Func<double, float> Y, Func<double, double> f, Pen pen)
		{
			List<PointF> points = new List<PointF>();
			float prev = float.NaN;
			for (int i = 0; i <= r.Width; i++)
			{
				double v = f(sx + i * (ex - sx) / r.Width);
				float y = double.IsNaN(v) || double.IsInfinity(v) ? float.NaN : Y(v);
				if (float.IsNaN(y) || (prev < r.Top && y > r.Bottom) || (prev > r.Bottom && y < r.Top))
				{
					if (points.Count > 1)
						g.DrawLines(pen, points.ToArray());
					points.Clear();
				}
				if (!float.IsNaN(y))
					points.Add(new PointF(r.Left + i, y));
				prev = y;
			}
			if (points.Count > 1)
				g.DrawLines(pen, points.ToArray());
		}

		// A step of 1, 2 or 5 times a power of ten (times unit) that puts grid lines about 80
		// pixels apart.
		static double Step(double range, int pixels, double unit)
		{
			double raw = range / unit * 80 / pixels, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), n = raw / mag;
			return (n < 1.5 ? 1 : n < 3.5 ? 2 : n < 7.5 ? 5 : 10) * mag * unit;
		}

		static string Label(double v)
		{
			return Math.Round(v, 10).ToString("G6");
		}

		#endregion
	}
}
