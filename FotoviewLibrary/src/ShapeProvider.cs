//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Outlines of the ShapeType shapes as polygons for FillPolygon (either fill mode), and clip-art
	/// paths fitted into a rectangle. Shapes with several parts or holes are one polygon whose parts
	/// are linked by zero-width bridges; holes run the other way round.
	/// </summary>
	public static class ShapeProvider
	{
		//===========================================================================================
		public static PointF[] GetShape(ShapeType type, Rectangle rect, int angle, bool fit)
		{
			return GetShape(type, rect.X, rect.Y, rect.Width, rect.Height, angle, fit);
		}
		//===========================================================================================
		/// <summary>
		/// The shape filling the rectangle x, y, w, h, turned by angle degrees about its centre.
		/// With fit a turned shape is shrunk until it lies inside the rectangle again.
		/// </summary>
		public static PointF[] GetShape(ShapeType type, float x, float y, float w, float h, float angle, bool fit)
		{
			// Unit builds a fresh array on every call, so the loop below can overwrite its points
			// in place.
			PointF[] pts = Unit(type);
			float cx = x + w / 2, cy = y + h / 2;
			double a = angle * Math.PI / 180;
			float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			float minX = cx, maxX = cx, minY = cy, maxY = cy;
			for (int i = 0; i < pts.Length; i++)
			{
				// Each unit point is stretched to w by h about the centre before it is turned, so
				// a shape in a non-square rectangle turns with its stretch. Example: x = y = 0, w
				// = 100, h = 50, angle 90: the unit point (1, 0.5) gives dx = 50 and dy = 0, and
				// it lands at (50, 75), below the centre (50, 25). With y growing downward,
				// positive angles turn clockwise.
				float dx = (pts[i].X - 0.5f) * w, dy = (pts[i].Y - 0.5f) * h;
				pts[i] = new PointF(cx + dx * cos - dy * sin, cy + dx * sin + dy * cos);
				minX = Math.Min(minX, pts[i].X); maxX = Math.Max(maxX, pts[i].X);
				minY = Math.Min(minY, pts[i].Y); maxY = Math.Max(maxY, pts[i].Y);
			}
			// Whole turns, including 0 and -360, skip the fit because the shape already fills the
			// rectangle.
			if (fit && angle % 360 != 0)
			{
				// s is the smaller of two ratios: half the width over the farthest horizontal
				// reach from the centre, and half the height over the farthest vertical reach. It
				// is capped at 1 so the shape never grows, and the 1e-6 floor keeps a zero reach
				// from dividing by zero. Example: RECTANGLE in 100 by 100 turned 45 degrees has
				// corners that reach about 70.7, so s is about 0.707.
				float s = Math.Min(1f, Math.Min(w / 2 / Math.Max(Math.Max(cx - minX, maxX - cx), 1e-6f),
					h / 2 / Math.Max(Math.Max(cy - minY, maxY - cy), 1e-6f)));
				for (int i = 0; i < pts.Length; i++)
					pts[i] = new PointF(cx + (pts[i].X - cx) * s, cy + (pts[i].Y - cy) * s);
			}
			return pts;
		}
		//===========================================================================================
		/// <summary>
		/// A copy of the path fitted into the rectangle x, y, w, h: centred with its proportions kept,
		/// or with stretch filling the rectangle; flipped as asked and turned by angle degrees about
		/// the centre. Null for an empty path.
		/// </summary>
		public static GraphicsPath GetGraphicsPath(GraphicsPath gp, float x, float y, float w, float h, double angle,
		                                           bool flipX = false, bool flipY = false, bool stretch = false)
		{
			if (gp == null || gp.PointCount == 0)
				return null;
			// Clone leaves the caller's path unchanged; the caller owns the returned path and
			// disposes it.
			GraphicsPath res = (GraphicsPath)gp.Clone();
			RectangleF b = res.GetBounds();
			// The floor keeps a flat path from dividing by zero. Example: bounds of 200 by 100
			// fitted into 100 by 100 give sx = 0.5 and sy = 1; without stretch both become 0.5,
			// giving a 100 by 50 path centred in the rectangle.
			float sx = w / Math.Max(b.Width, 1e-6f), sy = h / Math.Max(b.Height, 1e-6f);
			if (!stretch)
				sx = sy = Math.Min(sx, sy);
			using (Matrix m = new Matrix())
			{
				// Matrix calls prepend by default, so the points meet these steps from the bottom
				// up: the bounds centre moves to the origin, then the scale and flip apply, then
				// the turn, then the move to the rectangle centre. Flips and turns therefore act
				// about the centre. A turned path is not shrunk back into the rectangle.
				m.Translate(x + w / 2, y + h / 2);
				m.Rotate((float)angle);
				m.Scale(flipX ? -sx : sx, flipY ? -sy : sy);
				m.Translate(-(b.X + b.Width / 2), -(b.Y + b.Height / 2));
				res.Transform(m);
			}
			return res;
		}
		//===========================================================================================
		/// <summary>
		/// The shape in the unit square, touching all four sides.
		/// </summary>
		private static PointF[] Unit(ShapeType type)
		{
			const float t = 1 / 3f, u = 2 / 3f;
			// Both are built whatever the type; Sub copies them, so cases that place them several
			// times leave them intact.
			PointF[] square = Pts(0, 0, 1, 0, 1, 1, 0, 1), star = Star(5, 0.382);
			switch (type)
			{
				case ShapeType.RECTANGLE: return square;
				case ShapeType.CIRCLE: return Polar(a => 1);
				case ShapeType.GRID:
					{
						// The nine 0.2 squares start at 0.1, 0.4 and 0.7, which leaves 0.1 bars
						// between the holes and along the edges; for example, i = 2 gives a hole
						// from 0.7 to 0.9.
						List<PointF[]> parts = new List<PointF[]> { square };
						for (int i = 0; i < 3; i++)
							for (int j = 0; j < 3; j++)
								parts.Add(Hole(Sub(square, 0.1f + 0.3f * i, 0.1f + 0.3f * j, 0.2f, 0.2f)));
						return Join(parts.ToArray());
					}
				case ShapeType.Lines:
					// Four bars 0.16 high sit at y = 0, 0.28, 0.56 and 0.84, with 0.12 gaps, and
					// the last ends at exactly 1; the bars don't overlap, so none is reversed.
					return Join(Sub(square, 0, 0, 1, 0.16f), Sub(square, 0, 0.28f, 1, 0.16f), Sub(square, 0, 0.56f, 1, 0.16f), Sub(square, 0, 0.84f, 1, 0.16f));
				case ShapeType.RoundedSquare:
					{
						List<PointF> p = new List<PointF>();
						float[] cxs = { 0.8f, 0.2f, 0.2f, 0.8f }, cys = { 0.8f, 0.8f, 0.2f, 0.2f };
						// Four quarter arcs of radius 0.2 have seven points each, 15 degrees
						// apart, about centres 0.2 in from each corner. The straight sides come
						// from closing the gap between one arc's end and the next arc's start. c =
						// 0 covers 0 to 90 degrees about (0.8, 0.8), which is the lower right
						// corner.
						for (int c = 0; c < 4; c++)
							for (int k = 0; k <= 6; k++)
							{
								double a = (c * 90 + k * 15) * Math.PI / 180;
								p.Add(new PointF(cxs[c] + 0.2f * (float)Math.Cos(a), cys[c] + 0.2f * (float)Math.Sin(a)));
							}
						return p.ToArray();
					}
				case ShapeType.Star: return star;
				case ShapeType.Stars:
					return Join(Sub(star, 0, 0.32f, 0.62f, 0.62f), Sub(star, 0.62f, 0.02f, 0.36f, 0.36f), Sub(star, 0.68f, 0.62f, 0.3f, 0.3f));
				case ShapeType.Triangle: return Pts(0.5f, 0, 1, 1, 0, 1);
				case ShapeType.RightTriangle: return Pts(0, 0, 1, 1, 0, 1);
				case ShapeType.Diamond: return Polygon(4);
				case ShapeType.Pentagon: return Polygon(5);
				case ShapeType.Hexagon: return Polygon(6);
				case ShapeType.Heptagon: return Polygon(7);
				case ShapeType.Octagon: return Polygon(8);
				case ShapeType.Decagon: return Polygon(10);
				case ShapeType.Dodecagon: return Polygon(12);
				case ShapeType.Star4: return Star(4, 0.4);
				case ShapeType.Star5_1: return Star(5, 0.55);
				case ShapeType.Star6: return Star(6, 0.5);
				case ShapeType.Star7: return Star(7, 0.5);
				case ShapeType.Star8: return Star(8, 0.5);
				case ShapeType.Star10: return Star(10, 0.6);
				case ShapeType.Star12: return Star(12, 0.65);
				case ShapeType.Star16: return Star(16, 0.7);
				case ShapeType.Sun: return Star(24, 0.75);
				case ShapeType.Heart:
					// y is negated so that the heart's point sits at the bottom with y growing
					// downward.
					return Curve(s => new PointF((float)(16 * Math.Pow(Math.Sin(s), 3)),
						(float)-(13 * Math.Cos(s) - 5 * Math.Cos(2 * s) - 2 * Math.Cos(3 * s) - Math.Cos(4 * s))));
				case ShapeType.Cross: return Pts(t, 0, u, 0, u, t, 1, t, 1, u, u, u, u, 1, t, 1, t, u, 0, u, 0, t, t, t);
				// Turn rotates about the origin and pushes points out of the unit square, so
				// Normalize fits the turned cross back in.
				case ShapeType.XCross: return Normalize(Turn(Pts(t, 0, u, 0, u, t, 1, t, 1, u, u, u, u, 1, t, 1, t, u, 0, u, 0, t, t, t), 45));
				case ShapeType.ArrowRight:
				case ShapeType.ArrowLeft:
				case ShapeType.ArrowUp:
				case ShapeType.ArrowDown:
					// The base arrow points right, with its shaft from y 0.3 to 0.7 and its head
					// from x 0.55. The angle is picked by the distance from ArrowRight; 270 takes
					// the tip direction (1, 0) to (0, -1), which is up.
					return Normalize(Turn(Pts(0, 0.3f, 0.55f, 0.3f, 0.55f, 0, 1, 0.5f, 0.55f, 1, 0.55f, 0.7f, 0, 0.7f),
						new[] { 0, 180, 270, 90 }[type - ShapeType.ArrowRight]));
				case ShapeType.DoubleArrow: return Pts(0, 0.5f, 0.3f, 0, 0.3f, 0.3f, 0.7f, 0.3f, 0.7f, 0, 1, 0.5f, 0.7f, 1, 0.7f, 0.7f, 0.3f, 0.7f, 0.3f, 1);
				case ShapeType.Chevron: return Pts(0, 0, 0.5f, 0, 1, 0.5f, 0.5f, 1, 0, 1, 0.5f, 0.5f);
				case ShapeType.Parallelogram: return Pts(0.25f, 0, 1, 0, 0.75f, 1, 0, 1);
				case ShapeType.Trapezoid: return Pts(0.25f, 0, 0.75f, 0, 1, 1, 0, 1);
				case ShapeType.Moon:
					{
						// Outer circle round the left from 45 to 315 degrees, back along a circle
						// centred further right through both tips.
						List<PointF> p = new List<PointF>();
						// These are 37 points, 7.5 degrees apart, from 45 through 90 (the bottom),
						// 180 and 270 (the top) to 315 degrees.
						for (int k = 0; k <= 36; k++)
						{
							double a = (45 + k * 7.5) * Math.PI / 180;
							p.Add(new PointF(0.5f + 0.5f * (float)Math.Cos(a), 0.5f + 0.5f * (float)Math.Sin(a)));
						}
						// tip is the angle of the 45 degree tip as seen from the inner centre
						// (0.7, 0.5), about 66.5 degrees. r is the distance to that tip, about
						// 0.386, so the inner circle passes through both tips.
						double tip = Math.Atan2(0.5 * Math.Sin(Math.PI / 4), 0.5 * Math.Cos(Math.PI / 4) - 0.2);
						double r = 0.5 * Math.Sin(Math.PI / 4) / Math.Sin(tip);
						for (int k = 1; k < 36; k++)
						{
							// The angle falls from -tip to tip minus a full turn, which goes the
							// long way round through the left, where x comes to about 0.314. k = 0
							// and k = 36 are left out because they would repeat the tips.
							double a = -tip - k * (2 * Math.PI - 2 * tip) / 36;
							p.Add(new PointF((float)(0.7 + r * Math.Cos(a)), (float)(0.5 + r * Math.Sin(a))));
						}
						return Normalize(p.ToArray());
					}
				// sin(s/2) is 0 at s = 0, which gives the sharp top, and 1 at s = π, which gives
				// the round bottom.
				case ShapeType.Drop: return Curve(s => new PointF((float)(Math.Sin(s) * Math.Sin(s / 2)), (float)-Math.Cos(s)));
				// The absolute cosine peaks each time its argument passes a multiple of π. That
				// gives four petals for 2a, five for 2.5a, and seven bumps for Cloud's 3.5a. Here
				// the radius is 1 at a = 0 and 0.55 at 45 degrees.
				case ShapeType.Flower4: return Polar(a => 0.55 + 0.45 * Math.Abs(Math.Cos(2 * a)));
				case ShapeType.Flower5: return Polar(a => 0.55 + 0.45 * Math.Abs(Math.Cos(2.5 * a)));
				case ShapeType.Flower6: return Polar(a => 0.55 + 0.45 * Math.Abs(Math.Cos(3 * a)));
				case ShapeType.Flower8: return Polar(a => 0.6 + 0.4 * Math.Abs(Math.Cos(4 * a)));
				case ShapeType.Cloud: return Polar(a => 0.82 + 0.18 * Math.Abs(Math.Cos(3.5 * a)));
				case ShapeType.Gear:
					{
						List<PointF> p = new List<PointF>();
						double step = 2 * Math.PI / 12;
						// Each of the 12 teeth spans 30 degrees. It starts at radius 0.8, is at
						// radius 1 from 0.15 to 0.5 of the step, and is back at 0.8 by 0.65.
						for (int k = 0; k < 12; k++)
							foreach (double[] q in new[] { new[] { 0, 0.8 }, new[] { 0.15, 1 }, new[] { 0.5, 1 }, new[] { 0.65, 0.8 } })
								p.Add(new PointF(0.5f + 0.5f * (float)(q[1] * Math.Cos((k + q[0]) * step)), 0.5f + 0.5f * (float)(q[1] * Math.Sin((k + q[0]) * step))));
						return Join(p.ToArray(), Hole(Sub(Polar(a => 1), 0.38f, 0.38f, 0.24f, 0.24f)));
					}
				case ShapeType.Ring: return Join(Polar(a => 1), Hole(Sub(Polar(a => 1), 0.2f, 0.2f, 0.6f, 0.6f)));
				case ShapeType.AcentricCircles: return Join(Polar(a => 1), Hole(Sub(Polar(a => 1), 0.35f, 0.2f, 0.5f, 0.5f)));
				case ShapeType.Lightning: return Pts(0.55f, 0, 0.15f, 0.55f, 0.45f, 0.55f, 0.3f, 1, 0.85f, 0.4f, 0.55f, 0.4f, 0.75f, 0);
				case ShapeType.House: return Pts(0.5f, 0, 1, 0.45f, 0.85f, 0.45f, 0.85f, 1, 0.15f, 1, 0.15f, 0.45f, 0, 0.45f);
				case ShapeType.Shield:
					{
						// Straight top, sides curving in to a point at the bottom.
						List<PointF> p = new List<PointF> { new PointF(0, 0), new PointF(1, 0) };
						// The right side falls from (1, 0.45) to the bottom point (0.5, 1) with k
						// squared; k = 5 gives (0.875, 0.725). The edge from (1, 0) to (1, 0.45)
						// forms the straight part above. The left side starts at k = 9 so the
						// bottom point is not repeated.
						for (int k = 0; k <= 10; k++)
							p.Add(new PointF(1 - 0.5f * k * k / 100, 0.45f + 0.055f * k));
						for (int k = 9; k >= 0; k--)
							p.Add(new PointF(0.5f * k * k / 100, 0.45f + 0.055f * k));
						return p.ToArray();
					}
				case ShapeType.SpeechBubble:
					{
						List<PointF> p = new List<PointF>();
						for (int d = 0; d < 360; d += 5)
						{
							// The ellipse fills the top 0.8. Points from 105 to 125 degrees are
							// left out, and the tail tip (0.15, 1) follows the 100 degree point,
							// so the tail runs to the tip and back to 130 degrees.
							if (d > 100 && d < 130)
								continue;
							double a = d * Math.PI / 180;
							p.Add(new PointF(0.5f + 0.5f * (float)Math.Cos(a), 0.4f + 0.4f * (float)Math.Sin(a)));
							if (d == 100)
								p.Add(new PointF(0.15f, 1));
						}
						return p.ToArray();
					}
				case ShapeType.Tag: return Join(Pts(0, 0.5f, 0.3f, 0, 1, 0, 1, 1, 0.3f, 1), Hole(Sub(Polar(a => 1), 0.22f, 0.42f, 0.16f, 0.16f)));
				case ShapeType.Bowtie: return Pts(0, 0, 0.5f, 0.35f, 1, 0, 1, 1, 0.5f, 0.65f, 0, 1);
				case ShapeType.Hourglass: return Pts(0, 0, 1, 0, 0.55f, 0.5f, 1, 1, 0, 1, 0.45f, 0.5f);
				// The factor 1 - 0.18 cos s narrows the upper half, where cos s is positive, and
				// widens the lower half.
				case ShapeType.Egg: return Curve(s => new PointF((float)(Math.Sin(s) * (1 - 0.18 * Math.Cos(s))), (float)-Math.Cos(s)));
				// The square root vanishes where |cos s| is 1, so the leaf is pointed at both
				// ends. Sub narrows it to 0.4 wide before the 45 degree turn.
				case ShapeType.Leaf: return Normalize(Turn(Sub(Curve(s => new PointF((float)(Math.Sin(s) * Math.Sqrt(1 - Math.Abs(Math.Cos(s)))), (float)-Math.Cos(s))), 0, 0, 0.4f, 1), 45));
				case ShapeType.Wave:
					{
						List<PointF> p = new List<PointF>();
						// kπ/10 runs to 4π, giving two sine periods between y 0 and 0.5. The lower
						// edge is the same curve 0.5 lower, walked back, so the band is 0.5 thick
						// vertically everywhere.
						for (int k = 0; k <= 40; k++)
							p.Add(new PointF(k / 40f, 0.25f + 0.25f * (float)Math.Sin(k * Math.PI / 10)));
						for (int k = 40; k >= 0; k--)
							p.Add(new PointF(k / 40f, 0.75f + 0.25f * (float)Math.Sin(k * Math.PI / 10)));
						return p.ToArray();
					}
				case ShapeType.Zigzag:
					{
						List<PointF> p = new List<PointF>();
						// The upper edge alternates between 0 and 0.5 over seven points; the lower
						// edge is the same line shifted 0.5 down and walked back.
						for (int k = 0; k <= 6; k++)
							p.Add(new PointF(k / 6f, k % 2 == 0 ? 0 : 0.5f));
						for (int k = 6; k >= 0; k--)
							p.Add(new PointF(k / 6f, k % 2 == 0 ? 0.5f : 1));
						return p.ToArray();
					}
				case ShapeType.Spiral:
					{
						// A band along an Archimedean spiral, two turns, 0.12 wide.
						List<PointF> p = new List<PointF>();
						// k0 makes the inner radius reach 0.38 after 4π, so the outer edge ends at
						// 0.5. Example: at k = 80, one turn in, the inner radius is 0.19 and the
						// outer 0.31. Each turn adds 0.19, which leaves 0.07 between turns.
						double k0 = 0.38 / (4 * Math.PI);
						for (int k = 0; k <= 160; k++)
							p.Add(PolarPoint(k * Math.PI / 40, k0 * k * Math.PI / 40 + 0.12));
						for (int k = 160; k >= 0; k--)
							p.Add(PolarPoint(k * Math.PI / 40, k0 * k * Math.PI / 40));
						return Normalize(p.ToArray());
					}
				// |cos(1.5x)| peaks three times per turn; the π/2 shift puts a lobe of radius 1
				// straight up.
				case ShapeType.Trefoil: return Polar(a => 0.3 + 0.7 * Math.Abs(Math.Cos(1.5 * (a + Math.PI / 2))));
				// The radius is 0 at -90 degrees, the top, and 2 at 90 degrees, so the cusp points
				// up.
				case ShapeType.Cardioid: return Polar(a => 1 + Math.Sin(a));
				case ShapeType.Astroid: return Curve(s => new PointF((float)Math.Pow(Math.Cos(s), 3), (float)Math.Pow(Math.Sin(s), 3)));
				case ShapeType.Squircle:
					// Signed square roots of cos and sin trace x^4 + y^4 = 1.
					return Curve(s => new PointF((float)(Math.Sign(Math.Cos(s)) * Math.Sqrt(Math.Abs(Math.Cos(s)))), (float)(Math.Sign(Math.Sin(s)) * Math.Sqrt(Math.Abs(Math.Sin(s))))));
				case ShapeType.Seal: return Star(20, 0.85);
				case ShapeType.Crown: return Pts(0, 1, 0, 0.2f, 0.25f, 0.55f, 0.5f, 0, 0.75f, 0.55f, 1, 0.2f, 1, 1);
				// Arc starts at the centre, so the straight edge closes the slice; 180 to 360
				// degrees is the upper half.
				case ShapeType.Semicircle: return Normalize(Arc(0.5f, 0.5f, 180, 360));
				// The centre is at the lower left corner, so the arc runs from (0, 0) to (1, 1).
				case ShapeType.QuarterCircle: return Normalize(Arc(0, 1, 270, 360));
				// This leaves a 70 degree mouth facing right; 5 degree steps from 35 land exactly
				// on 325.
				case ShapeType.Pacman: return Normalize(Arc(0.5f, 0.5f, 35, 325));
				case ShapeType.Balloon:
					{
						List<PointF> p = new List<PointF>();
						for (int d = 0; d < 360; d += 5)
						{
							double a = d * Math.PI / 180;
							p.Add(new PointF(0.5f + 0.4f * (float)Math.Cos(a), 0.42f + 0.42f * (float)Math.Sin(a)));
							// The knot's bottom edge, from (0.57, 1) to (0.43, 1), follows the 85
							// degree point, just right of the ellipse's bottom.
							if (d == 85)
								p.AddRange(Pts(0.57f, 1, 0.43f, 1));
						}
						return Normalize(p.ToArray());
					}
				// Values matching no case, such as stored numbers beyond Balloon, give the square.
				default: return square;
			}
		}
		//===========================================================================================
		private static PointF[] Pts(params float[] xy)
		{
			// A trailing odd value is dropped by the integer division.
			PointF[] p = new PointF[xy.Length / 2];
			for (int i = 0; i < p.Length; i++)
				p[i] = new PointF(xy[2 * i], xy[2 * i + 1]);
			return p;
		}
		//===========================================================================================
		/// <summary>
		/// n points on the circle, the first at the top, with n points between them at inner times
		/// the radius.
		/// </summary>
		private static PointF[] Star(int n, double inner)
		{
			// The 2n points lie π/n apart, starting at -π/2, the top. Even-indexed points lie at
			// radius 1 and odd-indexed points at radius inner.
			PointF[] p = new PointF[2 * n];
			for (int i = 0; i < p.Length; i++)
				p[i] = PolarPoint(-Math.PI / 2 + i * Math.PI / n, i % 2 == 0 ? 1 : inner);
			return Normalize(p);
		}
		//===========================================================================================
		/// <summary>
		/// The regular n-gon with a corner at the top.
		/// </summary>
		private static PointF[] Polygon(int n)
		{
			// Normalize stretches each axis to 1, so the polygon stops being regular where the
			// spans differ; a pentagon starts about 1.902 wide and 1.809 high.
			PointF[] p = new PointF[n];
			for (int i = 0; i < n; i++)
				p[i] = PolarPoint(-Math.PI / 2 + i * 2 * Math.PI / n, 1);
			return Normalize(p);
		}
		//===========================================================================================
		private static PointF PolarPoint(double a, double r)
		{
			return new PointF((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
		}
		//===========================================================================================
		private static PointF[] Polar(Func<double, double> r)
		{
			return Curve(a => PolarPoint(a, r(a)));
		}
		//===========================================================================================
		private static PointF[] Curve(Func<double, PointF> f)
		{
			// Samples are 3 degrees apart; the last doesn't repeat the first because the polygon
			// closes itself.
			PointF[] p = new PointF[120];
			for (int i = 0; i < p.Length; i++)
				p[i] = f(i * 2 * Math.PI / p.Length);
			return Normalize(p);
		}
		//===========================================================================================
		/// <summary>
		/// A pie slice of the circle from angle a1 to a2 degrees about cx, cy.
		/// </summary>
		private static PointF[] Arc(float cx, float cy, int a1, int a2)
		{
			List<PointF> p = new List<PointF> { new PointF(cx, cy) };
			// The radius is 1 whatever the centre; callers Normalize afterwards.
			for (int d = a1; d <= a2; d += 5)
				p.Add(new PointF(cx + (float)Math.Cos(d * Math.PI / 180), cy + (float)Math.Sin(d * Math.PI / 180)));
			return p.ToArray();
		}
		//===========================================================================================
		private static PointF[] Turn(PointF[] p, double degrees)
		{
			double a = degrees * Math.PI / 180;
			for (int i = 0; i < p.Length; i++)
				p[i] = new PointF((float)(p[i].X * Math.Cos(a) - p[i].Y * Math.Sin(a)), (float)(p[i].X * Math.Sin(a) + p[i].Y * Math.Cos(a)));
			return p;
		}
		//===========================================================================================
		/// <summary>
		/// Scales and moves the points so that their bounds are the unit square.
		/// </summary>
		private static PointF[] Normalize(PointF[] p)
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (PointF q in p)
			{
				minX = Math.Min(minX, q.X); maxX = Math.Max(maxX, q.X);
				minY = Math.Min(minY, q.Y); maxY = Math.Max(maxY, q.Y);
			}
			// Each axis is scaled separately, so proportions are not kept.
			for (int i = 0; i < p.Length; i++)
				p[i] = new PointF((p[i].X - minX) / (maxX - minX), (p[i].Y - minY) / (maxY - minY));
			return p;
		}
		//===========================================================================================
		private static PointF[] Sub(PointF[] p, float x, float y, float w, float h)
		{
			PointF[] res = new PointF[p.Length];
			for (int i = 0; i < p.Length; i++)
				res[i] = new PointF(x + p[i].X * w, y + p[i].Y * h);
			return res;
		}
		//===========================================================================================
		private static PointF[] Hole(PointF[] p)
		{
			// Hole reverses in place and is only given fresh copies from Sub.
			Array.Reverse(p);
			return p;
		}
		//===========================================================================================
		/// <summary>
		/// One polygon of several closed parts: each part is reached from the first point of the one
		/// before, and the way back runs along the same lines.
		/// </summary>
		private static PointF[] Join(params PointF[][] parts)
		{
			// For parts A, B and C the points run A..., A0, B..., B0, C..., C0, then B0, A0, and
			// closing returns to A0. Each bridge is walked once each way, so it adds no area.
			List<PointF> p = new List<PointF>();
			foreach (PointF[] part in parts)
			{
				p.AddRange(part);
				p.Add(part[0]);
			}
			for (int i = parts.Length - 2; i >= 0; i--)
				p.Add(parts[i][0]);
			return p.ToArray();
		}
	}
}
