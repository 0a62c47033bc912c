/*
 * Crops or extends an image to new borders while a protected rectangle keeps its pixel size, and
 * only the strips between that rectangle and the borders are rescaled. All positions are
 * percentages of the image size, stored in info.points: row 0 holds the left and right borders
 * (X1, X2), row 1 the top and bottom (Y1, Y2), row 2 the rectangle's corner and row 3 its size.
 * The property setters and SetRectangle keep the borders outside the rectangle and the rectangle
 * inside the borders. Apply maps each output pixel back to a source coordinate from these values.
 */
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
		/// Smallest width and height, in percent, that the protected rectangle may shrink to.
		/// </summary>
		private float minSize = 1f;

		public ContentAwareScale() {
			Init();
		}

		public override void Init() {
			effectType = EffectType.ContentAwareScale;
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
			// The default protected area runs from 35% to 65% across and from 5% to 95% down.
			points[2, 0] = new PointF(35f, 5f);
			points[3, 0] = new PointF(30f, 90f);
		}

		/// <summary>
		/// Index 4 and 5 move the left and right edges, 6 and 7 the top and bottom, 8 to 11 a
		/// corner as a pair of these, and 12 moves the whole rectangle to (x, y). Moving a left or
		/// top edge resizes the rectangle so the opposite edge stays put. The switches are separate
		/// so that a corner index runs both its horizontal and its vertical step.
		/// </summary>
		public void SetRectangle(int index, float x, float y) {
			RectangleF a = this.RedRect;
			RectangleF result = this.RedRect;
			switch (index) {
				case 4:
				case 8:
				case 10:
					// The new left edge is held between the current borders, and those are limited
					// to the image's 0 to 100 range.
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

		public RectangleF RedRect {
			get {
				return new RectangleF(info.points[2, 0].X,
				info.points[2, 0].Y,
				info.points[3, 0].X,
				info.points[3, 0].Y);
			}
			set {
				// A rectangle lying wholly outside the borders is ignored. Otherwise it is clipped
				// to the borders, limited to 0 to 100, and its size is kept at least minSize.
				RectangleF newRect = value;
				float cropLeft = Math.Max(0f, X1);
				float cropTop = Math.Max(0f, Y1);
				float cropRight = Math.Min(100f, X2);
				float cropBottom = Math.Min(100f, Y2);
				if (newRect.X + newRect.Width <= cropLeft || newRect.X >= cropRight) {
					return;
				}
				if (newRect.Y + newRect.Height <= cropTop || newRect.Y >= cropBottom) {
					return;
				}
				newRect.Intersect(new RectangleF(cropLeft, cropTop, cropRight - cropLeft, cropBottom - cropTop));
				info.points[2, 0].X = newRect.X;
				info.points[2, 0].Y = newRect.Y;
				info.points[3, 0].X = Math.Max(minSize, newRect.Width);
				info.points[3, 0].Y = Math.Max(minSize, newRect.Height);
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

		public float X1 {
			get {
				return info.points[0, 0].X;
			}
			set {
				// A border may reach up to 100% beyond the image on either side, but never inside
				// the rectangle. X1 is capped at the rectangle's left edge.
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
		/// Pixel size of the non-preview output. With X1 = -10 and X2 = 110 on a 1000 pixel wide
		/// image, the width is 1100 - (-100) = 1200.
		/// </summary>
		public Size GetSize(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			int cropLeft = (int)(this.X1 * width / 100f);
			int cropRight = (int)(this.X2 * width / 100f);
			int cropTop = (int)(this.Y1 * height / 100f);
			int cropBottom = (int)(this.Y2 * height / 100f);
			width = cropRight - cropLeft;
			height = cropBottom - cropTop;
			return new Size(width, height);
		}

		public unsafe override Bitmap Apply(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			int cropLeft = (int)(this.X1 * width / 100f);
			int cropRight = (int)(this.X2 * width / 100f);
			int cropTop = (int)(this.Y1 * height / 100f);
			int cropBottom = (int)(this.Y2 * height / 100f);
			// Borders lying exactly on the image edges need no work.
			if (cropLeft == 0 && cropRight == width && cropTop == 0 && cropBottom == height) {
				return (Bitmap)srcImg.Clone();
			}
			RectangleF redRect = this.RedRect;
			float rectWidth = redRect.Width * width / 100f;
			float rectHeight = redRect.Height * height / 100f;
			float rectLeft = redRect.X * width / 100f;
			float rectRight = rectLeft + rectWidth;
			float rectTop = redRect.Y * height / 100f;
			float rectBottom = rectTop + rectHeight;
			int canvasWidth = width;
			int canvasHeight = height;
			int shiftX = 0;
			int shiftY = 0;
			// Borders outside the image widen the canvas. The source then lands at shiftX, shiftY,
			// and every position moves so that the left and top borders sit at zero.
			if (cropLeft < 0 || cropRight > width || cropTop < 0 || cropBottom > height) {
				if (cropLeft < 0) {
					canvasWidth -= cropLeft;
				}
				if (cropTop < 0) {
					canvasHeight -= cropTop;
				}
				if (cropRight > width) {
					canvasWidth += cropRight - width;
				}
				if (cropBottom > height) {
					canvasHeight += cropBottom - height;
				}
				if (cropLeft < 0) {
					shiftX = -cropLeft;
					rectLeft -= cropLeft;
					rectRight = rectLeft + rectWidth;
					cropRight -= cropLeft;
					cropLeft = 0;
				}
				if (cropTop < 0) {
					shiftY = -cropTop;
					rectTop -= cropTop;
					rectBottom = rectTop + rectHeight;
					cropBottom -= cropTop;
					cropTop = 0;
				}
				if (cropRight > canvasWidth) {
					cropRight = canvasWidth;
				}
				if (cropBottom > canvasHeight) {
					cropBottom = canvasHeight;
				}
			}
			// Each scale is the source distance over the canvas distance for one strip. With width
			// 1000, cropLeft 100, rectLeft 350 and no shift, scaleLeft is 350 / 250 = 1.4, so
			// canvas column 100 reads source column 0 and column 350 reads 350. If the rectangle
			// touches a border the scale is not finite, but no column of that strip is then
			// visited.
			float scaleLeft = (rectLeft - shiftX) / (rectLeft - cropLeft);
			float scaleTop = (rectTop - shiftY) / (rectTop - cropTop);
			float scaleRight = (width + shiftX - rectRight) / (cropRight - rectRight);
			float scaleBottom = (height + shiftY - rectBottom) / (cropBottom - rectBottom);
			Bitmap img = MyImage.NewImage(srcImg, canvasWidth, canvasHeight);
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			BitmapData dstData = img.LockBits(new Rectangle(0, 0, canvasWidth, canvasHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			int offset = dstData.Stride - canvasWidth * 4;
			byte* src = (byte*)(void*)srcData.Scan0;
			byte* dst = (byte*)dstData.Scan0.ToPointer();
			for (int i = 0; i < canvasHeight; i++) {
				for (int j = 0; j < canvasWidth; j++) {
					// Pixels outside the borders are left as NewImage created them.
					if (j >= cropLeft && j <= cropRight && i >= cropTop && i <= cropBottom) {
						if (j < rectLeft || j > rectRight || i < rectTop || i > rectBottom) {
							float srcX = j - shiftX;
							float srcY = i - shiftY;
							if (j < rectLeft) {
								srcX = (j - cropLeft) * scaleLeft;
							} else if (j > rectRight) {
								// Mapped so that column cropRight reads source column width, the
								// right edge of the source.
								srcX = rectRight - shiftX + (j - rectRight) * scaleRight;
							}
							if (i < rectTop) {
								srcY = (i - cropTop) * scaleTop;
							} else if (i > rectBottom) {
								srcY = rectBottom - shiftY + (i - rectBottom) * scaleBottom;
							}
							ClampBicubic(width, height, srcX, srcY, dst, src, srcData.Stride);
						} else if (j >= shiftX && i >= shiftY && j - shiftX < width && i - shiftY < height) {
							byte* srcPixel = src + (i - shiftY) * srcData.Stride + (j - shiftX) * 4;
							dst[3] = srcPixel[3];
							dst[2] = srcPixel[2];
							dst[1] = srcPixel[1];
							*dst = srcPixel[0];
						}
					}
					dst += 4;
				}
				dst += offset;
			}
			Utility.UnlockBits(srcImg, srcData);
			Utility.UnlockBits(img, dstData);
			// A preview keeps the whole canvas; otherwise the canvas is cut down to the borders.
			if (!isPreview) {
				width = cropRight - cropLeft;
				height = cropBottom - cropTop;
				Bitmap cropped = MyImage.NewImage(srcImg, width, height);
				Graphics graphics = Graphics.FromImage(cropped);
				graphics.DrawImage(img, -cropLeft, -cropTop);
				graphics.Dispose();
				graphics = null;
				Utility.DisposeImage(ref img);
				img = cropped;
			}
			return img;
		}
	}
}
