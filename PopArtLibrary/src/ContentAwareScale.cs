using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Description of ContentAwareScale.
	/// </summary>
	public class ContentAwareScale : Filter
	{
		/// <summary>
		/// Smallest width or height, in percent of the image, that the protected rectangle can
		/// shrink to.
		/// </summary>
		private float minSize = 1f;

		public ContentAwareScale() {
			Init();
		}

		public override void Init() {
			effectType = EffectType.ContentAwareScale;
			// Slot 0 holds X1/X2 and slot 1 holds Y1/Y2 as an X/Y pair each; slot 2 is the
			// protected rectangle's corner and slot 3 its width and height, all in percent.
			PointF[,] points = new PointF[4, 1];
			InitPoints(points);
			info.Initialize(effectType, false, false, true, points);
		}

        public override IFilter Clone() {
			return base.Clone(new ContentAwareScale());
		}

		public void InitPoints() {
			InitPoints(info.points);
		}

		private void InitPoints(PointF[,] points) {
			points[0, 0] = new PointF(0f, 100f);
			points[1, 0] = new PointF(0f, 100f);
			points[2, 0] = new PointF(35f, 5f);
			points[3, 0] = new PointF(30f, 90f);
		}

		/// <summary>
		/// Index picks the handle being dragged: 4-11 move edges or corners, 12 moves the whole
		/// rectangle. Corner indices appear in two switches so each moves one horizontal and one
		/// vertical edge.
		/// </summary>
		public void SetRectangle(int index, float x, float y) {
			RectangleF a = this.RedRect;
			RectangleF result = this.RedRect;
			switch (index) {
				case 4:
				case 8:
				case 10:
					// Moving the left edge keeps the right edge fixed, so width shrinks by as much
					// as X grows; for example X 35 to 40 with width 30 gives width 25.
					result.X = Utility.Clamp(x, Math.Max(0f, this.X1), Math.Min(100f, this.X2));
					result.Width = Math.Max(this.minSize, a.Width - (result.X - a.X));
					break;
			}
			switch (index) {
				case 5:
				case 9:
				case 11:
					result.Width = Math.Max(this.minSize, x - result.X);
					break;
			}
			switch (index) {
				case 6:
				case 8:
				case 9:
					result.Y = Utility.Clamp(y, Math.Max(0f, this.Y1), Math.Min(100f, this.Y2));
					result.Height = Math.Max(this.minSize, a.Height - (result.Y - a.Y));
					break;
			}
			switch (index) {
				case 7:
				case 10:
				case 11:
					result.Height = Math.Max(this.minSize, y - result.Y);
					break;
			}
			if (index == 12) {
				result.X = x;
				result.Y = y;
			}
			this.RedRect = result;
		}

		/// <summary>
		/// The rectangle is stored as position plus size, not as two corners.
		/// </summary>
		public RectangleF RedRect {
			get {
				return new RectangleF(info.points[2, 0].X,
				info.points[2, 0].Y,
				info.points[3, 0].X,
				info.points[3, 0].Y);
			}
			set {
				RectangleF rectangleF = value;
				float num = Math.Max(0f, X1);
				float num2 = Math.Max(0f, Y1);
				float num3 = Math.Min(100f, X2);
				float num4 = Math.Min(100f, Y2);
				// A rectangle lying wholly outside the crop bounds is ignored and the old one is
				// kept.
				if (rectangleF.X + rectangleF.Width <= num || rectangleF.X >= num3) {
					return;
				}
				if (rectangleF.Y + rectangleF.Height <= num2 || rectangleF.Y >= num4) {
					return;
				}
				// Clip to the crop bounds, which are themselves limited to the 0-100 percent
				// image.
				rectangleF.Intersect(new RectangleF(num, num2, num3 - num, num4 - num2));
				info.points[2, 0].X = rectangleF.X;
				info.points[2, 0].Y = rectangleF.Y;
				info.points[3, 0].X = Math.Max(minSize, rectangleF.Width);
				info.points[3, 0].Y = Math.Max(minSize, rectangleF.Height);
			}
		}

		public void SetXY(int index, float value) {
			if (index == 0) {
				X1 = value;
				return;
			}
			if (index == 1) {
				X2 = value;
				return;
			}
			if (index == 2) {
				Y1 = value;
				return;
			}
			if (index == 3) {
				Y2 = value;
			}
		}

		/// <summary>
		/// Crop bounds run from -100 to 200 percent so the image can be stretched outward, and each
		/// is clamped so it never crosses into the protected rectangle.
		/// </summary>
		public float X1 {
			get {
				return info.points[0, 0].X;
			}
			set {
				info.points[0, 0].X = Utility.Clamp(value, -100f, RedRect.X);
			}
		}

		public float X2 {
			get {
				return info.points[0, 0].Y;
			}
			set {
				info.points[0, 0].Y = Utility.Clamp(value, RedRect.Right, 200f);
			}
		}

		public float Y1 {
			get {
				return info.points[1, 0].X;
			}
			set {
				info.points[1, 0].X = Utility.Clamp(value, -100f, RedRect.Y);
			}
		}

		public float Y2 {
			get {
				return info.points[1, 0].Y;
			}
			set {
				info.points[1, 0].Y = Utility.Clamp(value, RedRect.Bottom, 200f);
			}
		}

		/// <summary>
		/// Output size in pixels; for example X1 -10 and X2 110 on a 1000 pixel wide image gives
		/// 1200.
		/// </summary>
		public Size GetSize(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			int num3 = (int)(this.X1 * width / 100f);
			int num4 = (int)(this.X2 * width / 100f);
			int num5 = (int)(this.Y1 * height / 100f);
			int num6 = (int)(this.Y2 * height / 100f);
			width = num4 - num3;
			height = num6 - num5;
			return new Size(width, height);
		}

		public unsafe override Bitmap Apply(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			int num3 = (int)(this.X1 * width / 100f);
			int num4 = (int)(this.X2 * width / 100f);
			int num5 = (int)(this.Y1 * height / 100f);
			int num6 = (int)(this.Y2 * height / 100f);
			// Bounds that equal the image need no scaling.
			if (num3 == 0 && num4 == width && num5 == 0 && num6 == height) {
				return (Bitmap)srcImg.Clone();
			}
			RectangleF redRect = this.RedRect;
			float num7 = redRect.Width * width / 100f;
			float num8 = redRect.Height * height / 100f;
			float num9 = redRect.X * width / 100f;
			float num10 = num9 + num7;
			float num11 = redRect.Y * height / 100f;
			float num12 = num11 + num8;
			int num13 = width;
			int num14 = height;
			int num15 = 0;
			int num16 = 0;
			// Bounds outside the image enlarge the canvas. A negative left or top bound shifts the
			// source and the rectangle right or down by that many pixels, so every coordinate
			// after this is on the enlarged canvas.
			if (num3 < 0 || num4 > width || num5 < 0 || num6 > height) {
				if (num3 < 0) {
					num13 -= num3;
				}
				if (num5 < 0) {
					num14 -= num5;
				}
				if (num4 > width) {
					num13 += num4 - width;
				}
				if (num6 > height) {
					num14 += num6 - height;
				}
				if (num3 < 0) {
					num15 = -num3;
					num9 -= num3;
					num10 = num9 + num7;
					num4 -= num3;
					num3 = 0;
				}
				if (num5 < 0) {
					num16 = -num5;
					num11 -= num5;
					num12 = num11 + num8;
					num6 -= num5;
					num5 = 0;
				}
				if (num4 > num13) {
					num4 = num13;
				}
				if (num6 > num14) {
					num6 = num14;
				}
			}
			// Scale factors that map output pixels left of, above, right of and below the
			// rectangle onto the matching source strip, so only those strips are stretched.
			float num17 = (num9 - num15) / (num9 - num3);
			float num18 = (num11 - num16) / (num11 - num5);
			float num19 = (width + num15 - num10) / (num4 - num10);
			float num20 = (height + num16 - num12) / (num6 - num12);
			Bitmap img = MyImage.NewImage(srcImg, num13, num14);
			BitmapData bitmapData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			BitmapData bitmapData2 = img.LockBits(new Rectangle(0, 0, num13, num14), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			int offset = bitmapData2.Stride - num13 * 4;
			byte* ptr = (byte*)(void*)bitmapData.Scan0;
			byte* ptr2 = (byte*)bitmapData2.Scan0.ToPointer();
			for (int i = 0; i < num14; i++) {
				for (int j = 0; j < num13; j++) {
					if (j >= num3 && j <= num4 && i >= num5 && i <= num6) {
						// Pixels outside the rectangle are resampled bicubically; pixels inside
						// are copied 1:1 from the offset source.
						if (j < num9 || j > num10 || i < num11 || i > num12) {
							float num21 = j - num15;
							float num22 = i - num16;
							if (j < num9) {
								num21 = (j - num3) * num17;
							} else if (j > num10) {
								num21 = num10 - num15 + (j - num10) * num19;
							}
							if (i < num11) {
								num22 = (i - num5) * num18;
							} else if (i > num12) {
								num22 = num12 - num16 + (i - num12) * num20;
							}
							ClampBicubic(width, height, num21, num22, ptr2, ptr, bitmapData.Stride);
						} else if (j >= num15 && i >= num16 && j - num15 < width && i - num16 < height) {
							byte* ptr3 = ptr + (i - num16) * bitmapData.Stride + (j - num15) * 4;
							ptr2[3] = ptr3[3];
							ptr2[2] = ptr3[2];
							ptr2[1] = ptr3[1];
							*ptr2 = ptr3[0];
						}
					}
					ptr2 += 4;
				}
				ptr2 += offset;
			}
			Utility.UnlockBits(srcImg, bitmapData);
			Utility.UnlockBits(img, bitmapData2);
			// A preview returns the full canvas; the final result is cropped to the bounds.
			if (!isPreview) {
				width = num4 - num3;
				height = num6 - num5;
				Bitmap bitmap = MyImage.NewImage(srcImg, width, height);
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.DrawImage(img, -num3, -num5);
				graphics.Dispose();
				graphics = null;
				Utility.DisposeImage(ref img);
				img = bitmap;
			}
			return img;
		}
	}
}
