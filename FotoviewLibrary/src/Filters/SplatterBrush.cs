//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Stamps a splatter into FillSize: a round blob with droplets and streaks flung out round
	/// it. Solid splatters are Color1, their rim softening into transparency the more, the lower
	/// the Hardness (0..100); hatched ones are filled with the hatch style in Color1 on Color2.
	/// With sameShape every stamp repeats the shape the seed gives, otherwise each is new.
	/// </summary>
	public class SplatterBrush
	{
		int hardness;
		Rectangle fillSize;
		Color color1, color2;
		bool solid;
		HatchStyle hatchStyle;
		bool sameShape;
		int seed;
		Random rand = new Random();

		//===========================================================================================
		public SplatterBrush(int hardness, Rectangle fillSize, Color color1, Color color2, bool solid, HatchStyle hatchStyle, bool sameShape, int seed)
		{
			Hardness = hardness;
			this.fillSize = fillSize;
			SetColors(color1, color2, solid, hatchStyle);
			this.sameShape = sameShape;
			this.seed = seed;
		}
		//===========================================================================================
		public int Hardness
		{
			get { return hardness; }
			set { hardness = Utility.Clamp(value, 0, 100); }
		}
		//===========================================================================================
		public Rectangle FillSize
		{
			get { return fillSize; }
			set { fillSize = value; }
		}
		//===========================================================================================
		public void SetColors(Color color1, Color color2, bool solid, HatchStyle hatchStyle)
		{
			this.color1 = color1;
			this.color2 = color2;
			this.solid = solid;
			this.hatchStyle = hatchStyle;
		}
		//===========================================================================================
		public void Draw(Graphics g)
		{
			Random r = sameShape ? new Random(seed) : rand;
			float size = Math.Min(fillSize.Width, fillSize.Height);
			if (size < 1) return;
			float cx = fillSize.X + fillSize.Width / 2f, cy = fillSize.Y + fillSize.Height / 2f;
			SmoothingMode mode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The blob, then droplets getting smaller further out, some joined to it by a streak.
			float blob = size * (0.18f + 0.1f * (float)r.NextDouble());
			Drop(g, cx, cy, blob);
			int drops = 6 + r.Next(10);
			for (int i = 0; i < drops; i++)
			{
				double a = r.NextDouble() * 2 * Math.PI;
				float d = blob + (float)r.NextDouble() * (size / 2 - blob);
				float rd = Math.Max(0.5f, blob * 0.4f * (1 - d / size) * (float)(0.3 + r.NextDouble()));
				float x = cx + d * (float)Math.Cos(a), y = cy + d * (float)Math.Sin(a);
				if (r.Next(3) == 0)
				{
					// A streak: a wedge from the blob's edge, narrowing to the droplet.
					float bx = (float)Math.Sin(a), by = -(float)Math.Cos(a), half = Math.Min(blob * 0.5f, rd * 1.5f);
					PointF[] streak =
					{
						new PointF(cx + bx * half, cy + by * half), new PointF(cx - bx * half, cy - by * half),
						new PointF(x - bx * rd * 0.7f, y - by * rd * 0.7f), new PointF(x + bx * rd * 0.7f, y + by * rd * 0.7f)
					};
					using (Brush brush = Fill(null)) g.FillPolygon(brush, streak);
				}
				Drop(g, x, y, rd);
			}
			g.SmoothingMode = mode;
		}
		//===========================================================================================
		// A round drop of radius r at x, y.
		void Drop(Graphics g, float x, float y, float r)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(x - r, y - r, 2 * r, 2 * r);
				using (Brush brush = Fill(path)) g.FillPath(brush, path);
			}
		}
		//===========================================================================================
		// The fill of a drop (path) or streak (null): the hatch, or the colour, which for a soft
		// drop fades from the hard core to nothing at the rim.
		Brush Fill(GraphicsPath path)
		{
			if (!solid) return new HatchBrush(hatchStyle, color1, color2);
			if (path == null || hardness >= 100) return new SolidBrush(color1);
			PathGradientBrush brush = new PathGradientBrush(path);
			brush.CenterColor = color1;
			brush.SurroundColors = new[] { Color.FromArgb(0, color1) };
			float core = hardness / 100f;
			brush.Blend = new Blend(3) { Factors = new[] { 0f, 1f, 1f }, Positions = new[] { 0f, Math.Max(0.01f, Math.Min(0.99f, 1 - core)), 1f } };
			return brush;
		}
	}
}
