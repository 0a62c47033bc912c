//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Plane geometry helpers.
	/// </summary>
	public static class MyMath
	{
		//===========================================================================================
		public static double Pythagoras(double a, double b)
		{
			return Math.Sqrt(a * a + b * b);
		}
		//===========================================================================================
		public static float Pythagoras(float a, float b)
		{
			return (float)Math.Sqrt(a * a + b * b);
		}
		//===========================================================================================
		/// <summary>
		/// Sets g's transform so that an image drawn at 0,0 with the size of rect appears at rect,
		/// turned by angle degrees about the centre of rect. The caller resets the transform.
		/// </summary>
		public static void RotateGraphics(Graphics g, RectangleF rect, float angle)
		{
			g.ResetTransform();
			g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			g.RotateTransform(angle);
			g.TranslateTransform(-rect.Width / 2, -rect.Height / 2);
		}
		//===========================================================================================
		/// <summary>
		/// Turns the points by angle degrees about center, the same way Matrix.RotateAt does.
		/// </summary>
		public static void RotatePoints(PointF center, ref PointF[] points, float angle)
		{
			using (Matrix m = new Matrix())
			{
				m.RotateAt(angle, center);
				m.TransformPoints(points);
			}
		}
		//===========================================================================================
		/// <summary>
		/// The line through p1 and p2 as y = a * x + b. A vertical line gets an infinite slope.
		/// </summary>
		public static void GetLine(PointF p1, PointF p2, ref float a, ref float b)
		{
			a = (p2.Y - p1.Y) / (p2.X - p1.X);
			b = p1.Y - a * p1.X;
		}
		//===========================================================================================
		/// <summary>
		/// The two points where the endless line through p1 and p2 crosses the edge of rect, or
		/// null when it misses the rectangle or only touches a corner.
		/// </summary>
		public static PointF[] LineIntercept(RectangleF rect, PointF p1, PointF p2)
		{
			float dx = p2.X - p1.X, dy = p2.Y - p1.Y;
			List<PointF> res = new List<PointF>();
			if (dx != 0)
			{
				foreach (float x in new[] { rect.Left, rect.Right })
				{
					float y = p1.Y + (x - p1.X) * dy / dx;
					if (y >= rect.Top && y <= rect.Bottom)
						AddPoint(res, new PointF(x, y));
				}
			}
			if (dy != 0)
			{
				foreach (float y in new[] { rect.Top, rect.Bottom })
				{
					float x = p1.X + (y - p1.Y) * dx / dy;
					if (x >= rect.Left && x <= rect.Right)
						AddPoint(res, new PointF(x, y));
				}
			}
			return res.Count == 2 ? res.ToArray() : null;
		}
		//===========================================================================================
		private static void AddPoint(List<PointF> points, PointF p)
		{
			foreach (PointF q in points)
				if (Math.Abs(q.X - p.X) < 1e-3f && Math.Abs(q.Y - p.Y) < 1e-3f)
					return;
			points.Add(p);
		}
		//===========================================================================================
		/// <summary>
		/// Fisher-Yates shuffle in place.
		/// </summary>
		public static void Shuffle(Point[] points, Random rand)
		{
			for (int i = points.Length - 1; i > 0; i--)
			{
				int j = rand.Next(i + 1);
				Point tmp = points[i];
				points[i] = points[j];
				points[j] = tmp;
			}
		}
	}
}
