//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Draws shapes of shapeType in Color1, outlined in Color2 (Border, BorderWidth) on a
	/// background of Color3 or of mcGradient3 (Background, UseGradient3), turned by Angle degrees.
	/// Lines are Count stripes across the area, GRID a chequerboard of Count squares across.
	/// Other shapes: Draw puts one shape into the rectangle, Width x Height percent of it, or with
	/// a Count above 1 a sunburst of Count rays (thin points for the stars, else wedges);
	/// Apply covers the picture with a pattern of them, Count cells across, every other row
	/// shifted by half a cell with Shift.
	/// </summary>
	public class Shape : Filter
	{
		/// <summary>
		/// The field is public and is also exposed through Type.
		/// </summary>
		public ShapeType shapeType = ShapeType.CIRCLE;
		/// <summary>
		/// The filter owns this gradient: Dispose releases it, and Clone makes a copy of it.
		/// </summary>
		public MCGradient mcGradient3 = new MCGradient();

		//===========================================================================================
		public Shape()
		{
			Init();
		}
		//===========================================================================================
		public Shape(EffectType effectType)
		{
			this.effectType = effectType;
			// effectType is set before Init, since Init passes it to Initialize and does not set
			// it itself, unlike the other filters. The parameterless constructor leaves it as the
			// field holds it.
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Count, 1, 1, 1000, LanguageItem.COUNT, ""),
				new IntParameter(LanguageItem.Angle, 0, 0, 360, LanguageItem.Degrees, ""),
				new IntParameter(LanguageItem.Width, 100, 1, 100, LanguageItem.Percent, "%"),
				new IntParameter(LanguageItem.Height, 100, 1, 100, LanguageItem.Percent, "%"),
				new IntParameter(LanguageItem.OuterWidth, 2, 1, 100, LanguageItem.Pixels, "px"), null,
				new BoolParameter(LanguageItem.Background, false, LanguageItem.Background_Fill),
				new BoolParameter(LanguageItem.BORDER, false, LanguageItem.outline),
				new BoolParameter(LanguageItem.PARAM_SHIFT, false, LanguageItem.ShiftAmount),
				new BoolParameter(LanguageItem.Gradation, false, LanguageItem.UseGradation), null, null,
				new ColorParameter(LanguageItem.FillColor, Color.Black, LanguageItem.Color1),
				new ColorParameter(LanguageItem.outlineColor, Color.Black, LanguageItem.Color2),
				new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.Color3), null, null, null, null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			Shape shape = new Shape(effectType);
			shape.shapeType = shapeType;
			// The gradient is cloned so that disposing one filter does not dispose the other's
			// gradient.
			shape.mcGradient3 = (MCGradient)mcGradient3.Clone();
			return base.Clone(shape);
		}
		//===========================================================================================
		public override void Dispose()
		{
			mcGradient3.Dispose();
			base.Dispose();
		}

		public ShapeType Type { get { return shapeType; } set { shapeType = value; } }
		/// <summary>
		/// Count..Color3 are views onto info slots Int1..Int5, Bool1..Bool4 and Color3. Color1 and
		/// Color2 are read through inherited members.
		/// </summary>
		public int Count { get { return info.Int1; } set { info.Int1 = value; } }
		public int Angle { get { return info.Int2; } set { info.Int2 = value; } }
		public int Width { get { return info.Int3; } set { info.Int3 = value; } }
		public int Height { get { return info.Int4; } set { info.Int4 = value; } }
		public int BorderWidth { get { return info.Int5; } set { info.Int5 = value; } }
		public bool Background { get { return info.Bool1; } set { info.Bool1 = value; } }
		public bool Border { get { return info.Bool2; } set { info.Bool2 = value; } }
		public bool Shift { get { return info.Bool3; } set { info.Bool3 = value; } }
		public bool UseGradient3 { get { return info.Bool4; } set { info.Bool4 = value; } }
		public Color Color3 { get { return info.Color3; } set { info.Color3 = value; } }

		//===========================================================================================
		// Presets: eight kinds (stripes, chequerboard, one outlined shape, dots, star dots,
		// sunburst, rays, hearts), each in six variants; the colours stay.
		//===========================================================================================
		public override int GetParamCount()
		{
			// 48 is eight kinds times six variants.
			return 48;
		}
		//===========================================================================================
		public override void SetParam(int index)
		{
			// Consecutive indexes cycle through the kinds. Index 13 gives kind 5 and v = 1: a star
			// sunburst with Count 12. The highest index, 47, gives v = 5.
			int kind = index % 8, v = index / 8;
			// Every shape setting is reset first so nothing carries over from the previous preset.
			Angle = 0;
			Width = Height = 100;
			Border = Shift = UseGradient3 = false;
			Background = true;
			Count = 1;
			switch (kind)
			{
				// v = 0..5 gives counts 8..28 and angles 0, 45, 90, 135, 0, 45.
				case 0: shapeType = ShapeType.Lines; Count = 8 + 4 * v; Angle = 45 * v % 180; break;
				case 1: shapeType = ShapeType.GRID; Count = 4 + 2 * v; Angle = 15 * v; break;
				case 2:
					// v runs 0..5, so each of the six shapes comes up once.
					shapeType = new[] { ShapeType.CIRCLE, ShapeType.Heart, ShapeType.Diamond, ShapeType.Hexagon, ShapeType.Flower6, ShapeType.Star }[v % 6];
					Border = true;
					Background = false;
					break;
				case 3: shapeType = ShapeType.CIRCLE; Count = 10 + 5 * v; Width = Height = 70; Shift = true; break;
				case 4: shapeType = ShapeType.Star; Count = 6 + 3 * v; Width = Height = 80; Shift = true; break;
				case 5: shapeType = ShapeType.Star; Count = 8 + 4 * v; break;
				case 6: shapeType = ShapeType.RoundedSquare; Count = 8 + 4 * v; break;
				// Shift is on only for the odd variants.
				default: shapeType = ShapeType.Heart; Count = 4 + 2 * v; Width = Height = 70; Shift = v % 2 == 1; break;
			}
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Bitmap dstImg = MyImage.Clone(srcImg);
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				RectangleF rect = new RectangleF(0, 0, w, h);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				FillBackground(g, rect);
				// Lines and GRID fill the whole picture as one pattern; every other type is tiled
				// in cells.
				if (shapeType == ShapeType.Lines || shapeType == ShapeType.GRID) DrawPattern(g, rect);
				else
				{
					// Cells are square and sized from the width alone: w = 800 with Count 10 gives
					// 80 px cells. Max(1, ...) avoids dividing by zero.
					float cell = (float)w / Math.Max(1, Count);
					// The loop starts one cell before and ends past the far edge, so shifted or
					// oversized shapes at the borders are drawn too. With h = 200 and cell 80, the
					// rows are -1 to 3.
					for (int row = -1; row * cell < h + cell; row++)
					{
						// C# gives -1 % 2 = -1, so row -1 counts as odd and is shifted like rows 1
						// and 3.
						float shift = Shift && row % 2 != 0 ? cell / 2 : 0;
						for (int col = -1; col * cell < w + cell; col++)
							DrawShape(g, new RectangleF(col * cell + shift, row * cell, cell, cell));
					}
				}
			}
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		public void Draw(Graphics g, RectangleF rect)
		{
			// The caller's smoothing mode is restored at the end.
			SmoothingMode mode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			FillBackground(g, rect);
			// Count means something else here than in Apply: above 1 it gives Count rays, not
			// cells.
			if (shapeType == ShapeType.Lines || shapeType == ShapeType.GRID) DrawPattern(g, rect);
			else if (Count <= 1) DrawShape(g, rect);
			else DrawRays(g, rect);
			g.SmoothingMode = mode;
		}
		//===========================================================================================
		void FillBackground(Graphics g, RectangleF rect)
		{
			if (!Background) return;
			// Nothing is filled when Background is off; otherwise the gradient or Color3 is used.
			if (UseGradient3) mcGradient3.Draw(g, rect);
			else using (SolidBrush brush = new SolidBrush(Color3)) g.FillRectangle(brush, rect);
		}
		//===========================================================================================
		// Stripes or chequerboard squares over rect, turned by Angle about its centre.
		void DrawPattern(Graphics g, RectangleF rect)
		{
			// Save and Restore undo the clip and both transforms for the caller.
			GraphicsState state = g.Save();
			g.SetClip(rect, CombineMode.Intersect);
			// The origin moves to the centre of rect, so RotateTransform turns the pattern about
			// it.
			g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			g.RotateTransform(Angle);
			// The cells count from the left and top edge, the first one in Color1.
			float reach = MyMath.Pythagoras(rect.Width, rect.Height) / 2 + 1;
			// The cell is kept to at least 0.5 so a huge Count cannot make the loop bound n blow
			// up. A width of 400 with Count 8 gives 50.
			float cell = Math.Max(0.5f, rect.Width / Math.Max(1, Count));
			float left = -rect.Width / 2, top = -rect.Height / 2;
			// reach is half the diagonal plus one, so the turned pattern still covers the corners
			// at any angle. For 400 x 300, reach is 251 and cell is 50, so n = 11, and i = -n..n
			// runs from well before the left edge to well past the right.
			int n = (int)(2 * reach / cell) + 1;
			using (SolidBrush brush = new SolidBrush(Color1))
			{
				for (int i = -n; i <= n; i++)
				{
					if (shapeType == ShapeType.Lines)
					{
						// Even i are filled as stripes 2 * reach long; odd ones show the
						// background.
						if ((i & 1) == 0) g.FillRectangle(brush, left + i * cell, -reach, cell, 2 * reach);
						continue;
					}
					// (i + j) & 1 tests parity for negative indexes too, since -1 & 1 is 1.
					for (int j = -n; j <= n; j++)
						if (((i + j) & 1) == 0) g.FillRectangle(brush, left + i * cell, top + j * cell, cell, cell);
				}
			}
			g.Restore(state);
		}
		//===========================================================================================
		// One shape, Width x Height percent of the cell, centred and turned by Angle.
		void DrawShape(Graphics g, RectangleF cell)
		{
			// The shape takes Width and Height percent of the cell and is centred in it.
			float w = cell.Width * Width / 100f, h = cell.Height * Height / 100f;
			Fill(g, ShapeProvider.GetShape(shapeType, cell.X + (cell.Width - w) / 2, cell.Y + (cell.Height - h) / 2, w, h, Angle, true));
		}
		//===========================================================================================
		// Count rays from the centre of rect out beyond its corners.
		void DrawRays(Graphics g, RectangleF rect)
		{
			float cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2;
			// Reaching 2 past half the diagonal takes the ray tips beyond the corners.
			float reach = MyMath.Pythagoras(rect.Width, rect.Height) / 2 + 2;
			int count = Count;
			if (shapeType == ShapeType.Star || shapeType == ShapeType.Stars)
			{
				PointF[] star = new PointF[2 * count];
				for (int i = 0; i < star.Length; i++)
				{
					// The points alternate between the tips at reach and the notches at 8% of it,
					// 180 / count degrees apart. With count 4, the tips sit at Angle + 0, 90, 180
					// and 270.
					double a = (Angle + i * 180.0 / count) * Math.PI / 180, r = i % 2 == 0 ? reach : reach * 0.08;
					star[i] = new PointF(cx + (float)(r * Math.Cos(a)), cy + (float)(r * Math.Sin(a)));
				}
				Fill(g, star);
				return;
			}
			// The other rays are wedges, each half its share of the circle.
			for (int i = 0; i < count; i++)
			{
				// Each wedge runs from a quarter step before to a quarter step after its ray. With
				// count 4, the wedges are 45 degrees wide and centred on Angle + 90i.
				double a1 = (Angle + (i - 0.25) * 360.0 / count) * Math.PI / 180, a2 = (Angle + (i + 0.25) * 360.0 / count) * Math.PI / 180;
				Fill(g, new[] { new PointF(cx, cy), new PointF(cx + (float)(reach * Math.Cos(a1)), cy + (float)(reach * Math.Sin(a1))),
					new PointF(cx + (float)(reach * Math.Cos(a2)), cy + (float)(reach * Math.Sin(a2))) });
			}
		}
		//===========================================================================================
		void Fill(Graphics g, PointF[] points)
		{
			// The fill comes first so the outline is drawn on top of it.
			using (SolidBrush brush = new SolidBrush(Color1)) g.FillPolygon(brush, points);
			// The pen is at least 1 wide.
			if (Border)
				using (Pen pen = new Pen(Color2, Math.Max(1, BorderWidth)))
				{
					// Round joins stop sharp corners, such as star tips, from sticking out as long
					// miters.
					pen.LineJoin = LineJoin.Round;
					g.DrawPolygon(pen, points);
				}
		}
	}
}
