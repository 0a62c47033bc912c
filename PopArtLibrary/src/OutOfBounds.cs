/*
 * Draws the image as a four-cornered frame that shows the source inside. Outside it sits either a
 * background from filter1, a silver gradient by default, or, when Bool1 is set, only the blurred
 * shadow. Apply converts info.points into pixel corners, then renders and blurs a black shadow of
 * the shape. Finally it fills the shape with the source as a texture and outlines it in Color1.
 * Lijn and Snijpunt are helpers for straight lines and their crossing points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Description of OutOfBounds.
	/// </summary>
	public class OutOfBounds : BasicDistort
	{
		public OutOfBounds() {
			Init();
		}

		public override void Init() {
			effectType = EffectType.OutOfBounds;
			PointF[,] points = new PointF[4, 1];
			InitPoints(points);
			info.Initialize(effectType, false, false, true, null, null,
				new BoolParameter(LanguageItem.Filter_OutOfBoundsImg, false, LanguageItem.Filter_OutOfBoundsGradient),
				null, null, null, null, null, new ColorParameter(LanguageItem.Adjustment_Shadows, Color.White, LanguageItem.Edge_Color),
				null, points);
			MCGradient mCGradient = new MCGradient();
			mCGradient.SilverGradient();
			info.filter1 = mCGradient;
		}

		public override void InitPoints() {
			InitPoints(info.points);
		}

		private void InitPoints(PointF[,] points) {
			points[0, 0] = new PointF(2000f, 1000f);
			points[1, 0] = new PointF(7000f, 500f);
			// The defaults place the points top-left, top-right, bottom-left and bottom-right.
			points[2, 0] = new PointF(1000f, 9000f);
			points[3, 0] = new PointF(9000f, 8500f);
		}

		public override IFilter Clone() {
			return base.Clone(new OutOfBounds());
		}

		/// <summary>
		/// The points are reset first, then read in this order: four points, edge colour,
		/// image-only flag, and gradient settings.
		/// </summary>
		public override void OpenCSV(string fileName) {
			try {
				if (!Utility.ValidString(fileName)) {
					return;
				}
				var i = 0;
				string[] array = filterIO.Split(fileName);
				InitPoints();
				for (int j = 0; j < info.points.GetLength(0); j++) {
					this.SetPointF(j, filterIO.StringToPointF(array[i++]));
				}
				info.Color1 = FilterIO.StringToColor(array[i++]);
				info.Bool1 = bool.Parse(array[i++]);
				info.filter1.OpenCSV(array[i++]);
			} catch (Exception e) {
				MyMsgBox.ErrorBoxDev(e);
			}
		}

		public override int GetParamCount() {
			return 20;
		}

		public override void SetParam(int index) {
			// Preset 0 shows the shadow alone; every other preset picks random gradient colours.
			if (index == 0) {
				info.Bool1 = true;
			} else {
				info.Bool1 = false;
				info.filter1.RandomColors();
			}
		}

		public override Bitmap Apply(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			PointF[] corners = new PointF[4];
			for (int i = 0; i < 4; i++) {
				corners[i] = base.CalculatePoint(info.points, i, width, height);
			}
			PointF swap;
			// Swapping points 2 and 3 turns the grid order into a loop round the shape, so the
			// polygon does not cross itself.
			swap = corners[2];
			corners[2] = corners[3];
			corners[3] = swap;
			// Line width and blur grow with image size; a 4000 by 3000 image gives sizeUnit 35 and a
			// 105 pixel shadow line.
			float sizeUnit = (float)Math.Max(1, (width + height) / 200);
			Pen pen = new Pen(Color.FromArgb(0, 0, 0), 3f * sizeUnit);
			pen.LineJoin = LineJoin.Miter;
			Bitmap shadow = MyImage.NewImage(srcImg);
			Graphics graphics = Graphics.FromImage(shadow);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.FillPolygon(shadowBrush, corners);
			graphics.DrawPolygon(pen, corners);
			graphics.Dispose();
			graphics = null;
			// The blur radius is at least 50, so for 800 by 600 the sizeUnit of 7 gives 14, which
			// is raised to 50.
			GaussianBlur gaussianBlur = new GaussianBlur(Math.Max((int)(2f * sizeUnit), 50));
			gaussianBlur.Apply(ref shadow);
			Bitmap result = null;
			if (info.Bool1) {
				// The shadow bitmap itself becomes the result, so it is not disposed.
				result = shadow;
				graphics = Graphics.FromImage(result);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
			} else {
				result = info.filter1.Apply(srcImg);
				graphics = Graphics.FromImage(result);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// The blurred shadow is offset down and to the left by a quarter of sizeUnit.
				graphics.DrawImage(shadow, (0f - sizeUnit) / 4f, sizeUnit / 4f);
				Utility.DisposeImage(ref shadow);
			}
			// TextureBrush tiles from the origin, so each point inside the polygon shows the
			// source pixel at the same position.
			TextureBrush brush = new TextureBrush(srcImg);
			pen.Color = info.Color1;
			graphics.FillPolygon(brush, corners);
			graphics.DrawPolygon(pen, corners);
			graphics.Dispose();
			graphics = null;
			brush.Dispose();
			brush = null;
			pen.Dispose();
			pen = null;
			return result;
		}

		/// <summary>
		/// Slope rc and intercept c of the line through two points; (0,1) and (2,5) give rc 2 and c
		/// 1. A near-vertical pair, with x values within 0.1, gives 0 and 0.
		/// </summary>
		private void Lijn(PointF p1, PointF p0, ref double rc, ref double c) {
			Lijn(p1.X, p1.Y, p0.X, p0.Y, ref rc, ref c);
		}

		private void Lijn(float x1, float y1, float x0, float y0, ref double rc, ref double c) {
			if (Math.Abs(x1 - x0) <= 0.1) {
				rc = 0.0;
				c = 0.0;
				return;
			}
			rc = ((double)y1 - (double)y0) / (x1 - x0);
			c = (double)y0 - rc * (double)x0;
		}

		/// <summary>
		/// Crossing of y = c1 + rc1 x and y = c2 + rc2 x. Equal intercepts mean the lines meet at x
		/// = 0, and parallel lines return double.MaxValue.
		/// </summary>
		private void Snijpunt(double c1, double rc1, double c2, double rc2, ref double x, ref double y) {
			if (c1 == c2) {
				x = 0.0;
				y = c1;
				return;
			}
			if (rc2 == rc1) {
				x = double.MaxValue;
				y = double.MaxValue;
				return;
			}
			x = (c1 - c2) / (rc2 - rc1);
			y = c1 + rc1 * x;
		}
	}
}
