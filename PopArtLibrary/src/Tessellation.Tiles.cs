/*
 * Renders the picture as a repeating colour pattern of squares, equilateral triangles, or hexagons
 * built from triangles, choosing the shape from the effect type. Apply may load a preset, picks
 * the shape renderer, and disposes the brush and outline pen it created. The triangle and hexagon
 * renderers tile the image with copies of one pattern block drawn by DrawTriangle or DrawHexagon.
 * Those take each cell's corners from GetTrianglePoints or GetHexagonPoints and its colour from a
 * two-dimensional table indexed by cell. The Get…ColorIndex methods invert that layout, mapping a
 * pixel to its cell.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Tessellation
	/// </summary>
	public partial class Tessellation : Filter
	{

		#region Private Methods

		/// <summary>
		/// Preset table for the current shape: triangles use preset1, hexagons preset2, and any
		/// other type preset3.
		/// </summary>
		private string[] Preset
		{
			get
			{
				if (this.effectType == EffectType.Tessellation_Triangles)
					return this.preset1;
				else if (this.effectType == EffectType.Tessellation_Hexagons)
					return this.preset2;
				return this.preset3;
			}
		}

		#endregion


		#region Public Methods

		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap result;

			SolidBrush brush = new SolidBrush(this.info.Color1);
			// An outline pen in Color3 exists only when Bool1 is set; null means cells are filled
			// without borders.
			Pen pen = (this.info.Bool1 ? new Pen(this.info.Color3, 1.0f) : null);

			if (this.isOnline)
			{
				// Int1 and List2 are saved and written back after Open, so loading a preset never
				// replaces the repeat count or the chosen preset index.
				int match = this.info.Int1;
				int index = this.info.List2;
				if (this.effectType == EffectType.Tessellation_Triangles)
					this.info.Open(this.preset1[index]);
				else if (this.effectType == EffectType.Tessellation_Hexagons)
					this.info.Open(this.preset2[index]);
				else
					this.info.Open(this.preset3[index]);
				this.info.Int1 = match;
				this.info.List2 = index;
			}

			if (this.effectType == EffectType.Tessellation_Triangles)
				result = this.ApplyTriangles(srcImg, brush, pen);
			else if (this.effectType == EffectType.Tessellation_Hexagons)
			{
				// With Bool2 set, the hexagon grid is drawn on an image turned 270° and the result
				// turned a further 90°, which returns it to the source orientation with the
				// pattern rotated a quarter turn.
				if (this.info.Bool2)
				{
					Bitmap temp = (Bitmap)srcImg.Clone();
					temp.RotateFlip(RotateFlipType.Rotate270FlipNone);
					result = this.ApplyHexagons(temp, brush, pen);
					result.RotateFlip(RotateFlipType.Rotate90FlipNone);
					Utility.DisposeImage(ref temp);
				}
				else result = this.ApplyHexagons(srcImg, brush, pen);
			}
			else result = this.ApplySquares(srcImg, brush, pen);
			brush.Dispose(); brush = null;
			if (pen != null) { pen.Dispose(); pen = null; }

			return base.ApplyBrush(srcImg, result);
		}

		public Bitmap ApplySquares(Bitmap srcImg, SolidBrush brush, Pen pen)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			int colorCount = this.info.List1;
			// Cell size makes colorCount cells repeat Int1 times across the width: 800 px, Int1 4
			// and List1 5 give 40 px cells and 20 columns. The extra row and column in the loops
			// cover the remainder past the last whole cell.
			int size = Math.Max(1, width / (this.info.Int1 * colorCount));
			int wCount = width / size;
			int hCount = height / size;

			Bitmap result = MyImage.NewImage(srcImg, this.info.GetColor1(0, 0));
			Graphics g = Graphics.FromImage(result); g.SmoothingMode = SmoothingMode.None;

			for (int n = 0; n < wCount + 1; n++)
				for (int m = 0; m < hCount + 1; m++)
				{
					// Colours cycle with period colorCount on both axes, so the table entry
					// repeats every colorCount cells.
					brush.Color = this.info.GetColor1(n % colorCount, m % colorCount);
					g.FillRectangle(brush, n * size, m * size, size, size);
				}

			if (pen != null)
			{
				for (int n = 1; n < wCount + 1; n++)
					g.DrawLine(pen, n * size, 0, n * size, result.Height);
				for (int n = 1; n < hCount + 1; n++)
					g.DrawLine(pen, 0, n * size, result.Width, n * size);
			}

			brush.Dispose(); brush = null;
			g.Dispose(); g = null;

			return result;
		}

		public Bitmap ApplyTriangles(Bitmap srcImg, SolidBrush brush, Pen pen)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			int pool = this.info.List1;
			int tw = 4 * pool;
			int th = 2 * pool;
			// One pattern block spans 4·pool half-sides wide and 2·pool rows high; triangles have
			// side 2·size and row height size·√3. For example, width 800, Int1 2 and pool 2 give
			// size 50, rows about 86.6 px high, and blocks 400 px wide.
			int size = Math.Max(1, width / (this.info.Int1 * tw));
			float rSq3 = (float)Math.Sqrt(3) * size;

			Bitmap result = MyImage.NewImage(srcImg, this.info.GetColor1(0, 0));
			int cx = result.Width / (size * tw);
			int cy = (int)((result.Height) / (rSq3 * th));
			Graphics g = Graphics.FromImage(result);

			// Two extra blocks each way cover partial blocks at the right and bottom and the
			// one-size shift to the left.
			for (int i = 0; i < cx + 2; i++)
				for (int j = 0; j < cy + 2; j++)
				{
					for (int m = 0; m < 2; m++)
					{
						// Each block is drawn first without and then with antialiasing, so shared
						// edges are filled solid before the smooth pass softens them.
						g.SmoothingMode = m == 0 ? SmoothingMode.None : SmoothingMode.AntiAlias;
						// Adding pool rows to the y origin cancels the size·rSq3 that
						// GetTrianglePoints subtracts, so block j starts at row j·th.
						DrawTriangle(g, brush, pen, this.info.colors1, new PointF(i * tw * size - size, j * th * rSq3 + pool * rSq3), size, pool);
					}
				}

			g.Dispose(); g = null;
			return result;
		}

		public Bitmap ApplyHexagons(Bitmap srcImg, SolidBrush brush, Pen pen)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			int pool = this.info.List1;
			// Hexagon blocks advance 3·pool half-sides per column, and odd columns move up by pool
			// rows, so neighbouring hexagons interlock.
			int tw = 3 * pool;
			int th = 2 * pool;
			int tx = pool;
			int ty = pool;
			int size = Math.Max(1, width / (this.info.Int1 * tw));
			float rSq3 = (float)Math.Sqrt(3) * size;

			Bitmap result = MyImage.NewImage(srcImg, this.info.GetColor1(0, 0));
			int cx = result.Width / (size * tw);
			int cy = (int)((result.Height) / (rSq3 * th));
			Graphics g = Graphics.FromImage(result);

			for (int i = 0; i < cx + 2; i++)
				for (int j = 0; j < cy + 2; j++)
				{
					for (int m = 0; m < 2; m++)
					{
						g.SmoothingMode = m == 0 ? SmoothingMode.None : SmoothingMode.AntiAlias;
						DrawHexagon(g, brush, pen, this.info.colors1, new PointF(i * tw * size - tx * size, j * th * rSq3 + (i % 2 == 0 ? 0 : -ty * rSq3)), size, pool);
					}
				}

			g.Dispose(); g = null;
			return result;
		}

		//	Grille géométrique: Hexagones

		public static PointF[] GetHexagonPoints(PointF p, float s, int size, int i, int j)
		{
			try
			{
				float rSq3 = (float)Math.Sqrt(3) * s;

				bool flat = true;
				float x0, x1, x2, y0, y1, y2;
				x0 = p.X + i * s;
				y0 = p.Y - size * rSq3 + j * rSq3;
				if (j < size)
				{
					if (i > 2 * size + j * 2)
						return null;
					if (i % 2 == 1)
						flat = false;
					x0 += (size - 1 - j) * s;
				}
				else
				{
					if (i > 4 * size - (j + 1 - size) * 2)
						return null;
					if (i % 2 == 0)
						flat = false;
					x0 += (j - size) * s;
				}
				if (flat)
				{
					x1 = x0 + s;
					x2 = x0 + 2 * s;
					y0 += rSq3;
					y1 = y0 - rSq3;
					y2 = y0;
				}
				else
				{
					x1 = x0 + 2 * s;
					x2 = x0 + s;
					y1 = y0;
					y2 = y0 + rSq3;
				}
				return new PointF[] { new PointF(x0, y0), new PointF(x1, y1), new PointF(x2, y2) };
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); } return null;
		}

		public static void DrawHexagon(Graphics g, SolidBrush brush, Pen pen, Color[,] colors, PointF p, float s, int size)
		{
			// Visits every possible cell and skips those GetHexagonPoints rejects. colors is
			// indexed [i, j], so a short table throws inside the try, and only that cell is
			// skipped after an error box.
			for (int i = 0; i < 4 * size - 1; i++)
				for (int j = 0; j < 2 * size; j++)
					try
					{
						PointF[] points = GetHexagonPoints(p, s, size, i, j);
						if (points == null) continue;
						brush.Color = colors[i, j];
						g.FillPolygon(brush, points);
						if (pen != null)
						{
							g.SmoothingMode = SmoothingMode.AntiAlias;
							g.DrawPolygon(pen, points);
						}
					}
					catch (Exception err) { MyMsgBox.ErrorBoxDev(err); }
		}

		public static Point GetHexagonColorIndex(PointF p, Point e, float s, int size)
		{
			try
			{
				float rSq3 = (float)Math.Sqrt(3) * s;

				float x0;
				int i, j;
				// j is the row counted from the top of the hexagon and i is a first estimate of
				// the cell, half a step in from the row's centred start.
				float yPos = p.Y - size * rSq3;
				j = (int)((e.Y - yPos) / rSq3);
				if (j < 0 || j >= 2 * size)
					return new Point(-1, -1);
				x0 = p.X;
				if (j < size)
					x0 += (size - 1 - j) * s;
				else
					x0 += (j - size) * s;
				i = (int)((e.X - x0 - s / 2) / s);
				if (i < 0 || i >= 4 * size)
					return new Point(-1, -1);

				bool flat = true;
				if (j < size)
				{
					if (i % 2 == 1)
						flat = false;
				}
				else
				{
					if (i % 2 == 0)
						flat = false;
				}
				PointF[] points = GetHexagonPoints(p, s, size, i, j);
				if (points == null)
					return new Point(-1, -1);

				// GetLine yields a and b with y = a·x + b, as the comparisons use. A point above
				// an up-pointing cell's left or right side, or below a down-pointing cell's side,
				// moves i to that neighbour.
				float[] a = new float[2], b = new float[2];
				if (flat)
				{
					MyMath.GetLine(points[0], points[1], ref a[0], ref b[0]);
					MyMath.GetLine(points[1], points[2], ref a[1], ref b[1]);
					if (e.Y < a[0] * e.X + b[0])
						i--;
					else if (e.Y < a[1] * e.X + b[1])
						i++;
				}
				else
				{
					MyMath.GetLine(points[0], points[2], ref a[0], ref b[0]);
					MyMath.GetLine(points[1], points[2], ref a[1], ref b[1]);
					if (e.Y > a[0] * e.X + b[0])
						i--;
					else if (e.Y > a[1] * e.X + b[1])
						i++;
				}
				// The neighbour step can leave the grid, so the range is checked again; (-1, -1)
				// means no cell.
				if (i < 0 || i >= 4 * size)
					return new Point(-1, -1);
				return new Point(i, j);
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); } return new Point(-1, -1);
		}

		//	Grille géométrique: Triangles

		public static PointF[] GetTrianglePoints(PointF p, float s, int size, int i, int j)
		{
			try
			{
				float rSq3 = (float)Math.Sqrt(3) * s;

				bool up = (i + j) % 2 == 0;
				float x0, x1, x2, y0, y1, y2;
				x0 = p.X + i * s;
				y0 = p.Y - size * rSq3 + j * rSq3;
				if (up)
				{
					x1 = x0 + s;
					x2 = x0 + 2 * s;
					y0 += rSq3;
					y1 = y0 - rSq3;
					y2 = y0;
				}
				else
				{
					x1 = x0 + 2 * s;
					x2 = x0 + s;
					y1 = y0;
					y2 = y0 + rSq3;
				}
				return new PointF[] { new PointF(x0, y0), new PointF(x1, y1), new PointF(x2, y2) };
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); } return null;
		}

		public static void DrawTriangle(Graphics g, SolidBrush brush, Pen pen, Color[,] colors, PointF p, float s, int size)
		{
			// colors must hold at least 4·size by 2·size entries; every index pair yields a
			// triangle, so no cell is skipped except by an exception.
			for (int i = 0; i < 4 * size; i++)
				for (int j = 0; j < 2 * size; j++)
					try
					{
						PointF[] points = GetTrianglePoints(p, s, size, i, j);
						if (points == null) continue;
						brush.Color = colors[i, j];
						g.FillPolygon(brush, points);
						if (pen != null)
						{
							g.SmoothingMode = SmoothingMode.AntiAlias;
							g.DrawPolygon(pen, points);
						}
					}
					catch (Exception err) { MyMsgBox.ErrorBoxDev(err); }
		}

		/// <summary>
		/// Same inverse mapping as GetHexagonColorIndex, without the row shift, since triangle rows
		/// all start at p.X.
		/// </summary>
		public static Point GetTriangleColorIndex(PointF p, Point e, float s, int size)
		{
			try
			{
				float rSq3 = (float)Math.Sqrt(3) * s;

				int i = 0, j;
				float yPos = p.Y - size * rSq3;
				j = (int)((e.Y - yPos) / rSq3);
				if (j < 0 || j >= 2 * size)
					return new Point(-1, -1);
				float x0 = p.X;
				i = (int)((e.X - x0 - s / 2) / s);
				if (i < 0 || i >= 4 * size)
					return new Point(-1, -1);

				PointF[] points = GetTrianglePoints(p, s, size, i, j);
				if (points == null)
					return new Point(-1, -1);

				float[] a = new float[2], b = new float[2];
				if ((i + j) % 2 == 0)
				{
					MyMath.GetLine(points[0], points[1], ref a[0], ref b[0]);
					MyMath.GetLine(points[1], points[2], ref a[1], ref b[1]);
					if (e.Y < a[0] * e.X + b[0])
						i--;
					else if (e.Y < a[1] * e.X + b[1])
						i++;
				}
				else
				{
					MyMath.GetLine(points[0], points[2], ref a[0], ref b[0]);
					MyMath.GetLine(points[1], points[2], ref a[1], ref b[1]);
					if (e.Y > a[0] * e.X + b[0])
						i--;
					else if (e.Y > a[1] * e.X + b[1])
						i++;
				}
				if (i < 0 || i >= 4 * size)
					return new Point(-1, -1);
				return new Point(i, j);
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); } return new Point(-1, -1);
		}

		#endregion

	}
}
