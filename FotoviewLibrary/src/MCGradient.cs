//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Linear multi-colour gradient: up to 20 colours, each with a position (0..1, ascending) and
	/// an opacity (0..100). Draw paints it into a rectangle at Angle degrees; GetColor gives the
	/// colour at a position, which is what a colour map reads.
	/// </summary>
	public partial class MCGradient : Filter
	{
		public Color[] Colors = new Color[20];
		public float[] Positions = new float[20];
		public int[] Opacities = new int[20];
		/// <summary>
		/// Number of colours in use, 2..20.
		/// </summary>
		public int Count = 2;
		/// <summary>
		/// Direction of the gradient in degrees; 0 runs from left to right.
		/// </summary>
		public int Angle = 0;
		public GradientType GradientType = GradientType.Parallel;
		/// <summary>
		/// The colours run forth and back, so the gradient ends on the colour it starts with.
		/// </summary>
		public bool Alternating = false;
		/// <summary>
		/// Centre of a Two gradient, in percent of the width and height.
		/// </summary>
		public int X = 50;
		public int Y = 50;

		//===========================================================================================
		public MCGradient()
		{
			effectType = EffectType.Gradient;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			Count = 2;
			Angle = 0;
			GradientType = GradientType.Parallel;
			Alternating = false;
			X = Y = 50;

			for (int i = 0; i < Colors.Length; i++)
			{
				Colors[i] = (i == 0) ? Color.Black : Color.White;
				Positions[i] = (i == 0) ? 0f : 1f;
				Opacities[i] = 100;
			}
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			MCGradient gradient = (MCGradient)Clone(new MCGradient());

			gradient.effectType = effectType;
			gradient.Colors = (Color[])Colors.Clone();
			gradient.Positions = (float[])Positions.Clone();
			gradient.Opacities = (int[])Opacities.Clone();
			gradient.Count = Count;
			gradient.Angle = Angle;
			gradient.GradientType = GradientType;
			gradient.Alternating = Alternating;
			gradient.X = X;
			gradient.Y = Y;

			return gradient;
		}
		//===========================================================================================
		/// <summary>
		/// New random colours, evenly spaced, with a random count, angle, type and alternation.
		/// </summary>
		public override void RandomValues()
		{
			Count = rand.Next(2, 11);

			for (int i = 0; i < Colors.Length; i++)
			{
				Colors[i] = Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256));
				Positions[i] = Math.Min(1f, i / (float)(Count - 1));
				Opacities[i] = 100;
			}

			Angle = rand.Next(360);
			GradientType = (GradientType)rand.Next(2);
			Alternating = (rand.Next(2) == 1);
		}
		//===========================================================================================
		/// <summary>
		/// The colour at a position from 0 to 1 (clamped), blended between the two neighbouring
		/// colours; the opacity becomes the alpha.
		/// </summary>
		public Color GetColor(float position)
		{
			int n = Math.Max(1, Math.Min(Count, Colors.Length));

			position = Math.Max(0f, Math.Min(1f, position));
			if (Alternating) position = (position < 0.5f) ? 2 * position : 2 - 2 * position;

			if (position <= Positions[0]) return GetColor(0, 0, 0);

			for (int i = 1; i < n; i++)
			{
				if (position <= Positions[i])
				{
					float d = Positions[i] - Positions[i - 1];
					return GetColor(i - 1, i, (d <= 0) ? 1f : (position - Positions[i - 1]) / d);
				}
			}

			return GetColor(n - 1, n - 1, 0);
		}
		//===========================================================================================
		private Color GetColor(int i, int j, float t)
		{
			Color c1 = Colors[i];
			Color c2 = Colors[j];

			return Color.FromArgb((int)(255 * (Opacities[i] + (Opacities[j] - Opacities[i]) * t) / 100f), (int)(c1.R + (c2.R - c1.R) * t), (int)(c1.G + (c2.G - c1.G) * t), (int)(c1.B + (c2.B - c1.B) * t));
		}
		//===========================================================================================
		/// <summary>
		/// Paints the gradient into rect. Its axis runs through the centre of rect at Angle, from
		/// one edge of rect to the other; a Two gradient paints rings around the point (X %, Y %),
		/// from the ellipse inside rect (start) in to that point (end).
		/// </summary>
		public void Draw(Graphics g, RectangleF rect)
		{
			double angle = Angle * Math.PI / 180;
			float dx = (float)Math.Cos(angle);
			float dy = (float)Math.Sin(angle);
			// Half the length of the axis: the corners' farthest projection onto it.
			float e = (Math.Abs(rect.Width * dx) + Math.Abs(rect.Height * dy)) / 2;
			if (e <= 0) return;

			float cx = rect.X + rect.Width / 2;
			float cy = rect.Y + rect.Height / 2;

			ColorBlend blend = new ColorBlend(256);
			for (int i = 0; i < 256; i++)
			{
				blend.Colors[i] = GetColor(i / 255f);
				blend.Positions[i] = i / 255f;
			}

			if (GradientType == GradientType.Two)
			{
				// A path gradient runs from its edge (0) to its centre point (1).
				GraphicsPath path = new GraphicsPath();
				path.AddEllipse(rect);
				PathGradientBrush rings = new PathGradientBrush(path);
				rings.CenterPoint = new PointF(rect.X + rect.Width * X / 100f, rect.Y + rect.Height * Y / 100f);
				rings.InterpolationColors = blend;
				g.FillRectangle(rings, rect);
				rings.Dispose();
				path.Dispose();
				return;
			}

			// The ends lie a pixel beyond the edges, so the brush does not wrap round at them.
			e += 1;
			LinearGradientBrush brush = new LinearGradientBrush(new PointF(cx - e * dx, cy - e * dy), new PointF(cx + e * dx, cy + e * dy), Color.Black, Color.White);
			brush.InterpolationColors = blend;

			g.FillRectangle(brush, rect);
			brush.Dispose();
		}
	}
}
