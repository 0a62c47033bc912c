/*
 * Repaints a picture as brush dabs. Every grid point gets an elliptical dab in the source colour
 * with random colour noise, and a second pass adds about one dab in ten over the top. Each dab is
 * turned to follow the neighbour whose grey value is closest to the centre's. The canvas is then
 * Gaussian-blurred and given back the source's alpha before ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Pointillism : Filter
	{
		#region "IFilter Members"

		public override void Init()
		{
			effectType = EffectType.POINTILLISM;

			info.Initialize(
                effectType,
				false, false, true,
				new IntParameter(LanguageItem.PN_STROKESIZE, 3, 1, 10, LanguageItem.PIXELRAD, "px"),
				new IntParameter(LanguageItem.PN_NOISE, 20, 0, 255, LanguageItem.PN_PERCENT, "%"));
		}

		public override IFilter Clone()
		{
			return base.Clone(new Pointillism());
		}


		public override int GetParamCount()
		{
			return 24;
		}
		
		/// <summary>
		/// 24 presets: stroke size 1 to 8, combined with noise 20 for indexes 0 to 7, 40 for 8 to
		/// 15 and 60 for 16 to 23.
		/// </summary>
		public override void SetParam(int index)
		{
			info.Int1 = 1 + index % 8;
			info.Int2 = index < 8 ? 20 : index < 16 ? 40 : 60;
		}

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt12(language);
        }
		#endregion

        #region "Constructors"

		public Pointillism()
		{
			Init();
		}
        #endregion

        #region "Operations"    
       
        public override Bitmap Apply(Bitmap srcImg)
		{
			// Int1 serves both as the stroke radius and as the grid spacing, so dabs of about
			// twice the spacing overlap heavily.
			var radius = info.Int1;
			var noise = info.Int2;

			var canvas = (Bitmap)srcImg.Clone();
			var gray = new Grayscale();
			var grayImg = gray.Apply(srcImg);
			var cellWidth = info.Int1;
			var cellHeight = cellWidth;
			var columns = canvas.Width / cellWidth;
			var rows = canvas.Height / cellHeight;
			var g = Graphics.FromImage(canvas);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			var brush = new SolidBrush(Color.White);
			var pen = new Pen(Color.Black, 1);

			for(var pass = 0; pass < 2; pass++)
			{
				// The loops run to columns and rows inclusive, so the partial cells at the right
				// and bottom edges also get a dab.
				for(var x = 0; x < columns + 1; x++)
				{
					for(var y = 0; y < rows + 1; y++)
					{
						if(pass == 0 || (Utility.Rand(rand, 100) < 10))
						{
							var clr = Utility.GetPixel(srcImg, x * cellWidth, y * cellHeight);
							// Each channel is shifted by a random amount in −noise to +noise and
							// clamped to 0 to 255.
							brush.Color = Color.FromArgb(Math.Min(255, Math.Max(0, clr.R - noise + Utility.Rand(rand, 2 * noise + 1))),
								Math.Min(255, Math.Max(0, clr.G - noise + Utility.Rand(rand, 2 * noise + 1))),
								Math.Min(255, Math.Max(0, clr.B - noise + Utility.Rand(rand, 2 * noise + 1))));
							// Second-pass dabs get a smaller random size boost than first-pass
							// ones.
							var ss = pass == 0 ? Utility.Rand(rand, radius) : Utility.Rand(rand, radius / 2);
							var diameterPixelStroke = radius + ss + Utility.Rand(rand, radius / 2);
							var diameterStroke = 2 * radius + ss + Utility.Rand(rand, radius);
							// The dab is drawn from the cell corner in a translated frame. The
							// rotation below then pivots it about that corner, and ResetTransform
							// after each dab keeps the transforms from adding up.
							g.TranslateTransform(x * cellWidth, y * cellHeight);
							// Neighbour lookups at x±cellWidth can still fall outside the image; only
							// the centre is clamped here.
							var xx = Math.Min(canvas.Width - 1, x * cellWidth);
							var yy = Math.Min(canvas.Height - 1, y * cellHeight);
							var topLeft = Utility.GetPixel(grayImg, xx - cellWidth, yy - cellHeight);
							var top = Utility.GetPixel(grayImg, xx, yy - cellHeight);
							var topRight = Utility.GetPixel(grayImg, xx + cellWidth, yy - cellHeight);
							var left = Utility.GetPixel(grayImg, xx - cellWidth, yy);
							var right = Utility.GetPixel(grayImg, xx + cellWidth, yy);
							var bottomLeft = Utility.GetPixel(grayImg, xx - cellWidth, yy + cellHeight);
							var bottom = Utility.GetPixel(grayImg, xx, yy + cellHeight);
							var bottomRight = Utility.GetPixel(grayImg, xx + cellWidth, yy + cellHeight);
							// Rec. 709 luminance of the centre colour, compared against the R
							// channel of the grayscale neighbours.
							var centreLuminance = 0.2125f * clr.R + 0.7154f * clr.G + 0.0721f * clr.B;
							var angle = 45f;
							// The dab angle follows the closest neighbour: horizontal neighbours
							// give 0°, vertical 90°, and the diagonals 45° or 135°. The strict <
							// keeps the earlier neighbour on ties, and top-left with its 45° is
							// the default.
							var delta = Math.Abs(topLeft.R - centreLuminance);

							if(Math.Abs(top.R - centreLuminance) < delta)
							{
								delta = Math.Abs(top.R - centreLuminance);
								angle = 90;
							}

							if(Math.Abs(topRight.R - centreLuminance) < delta)
							{
								delta = Math.Abs(topRight.R - centreLuminance);
								angle = 135;
							}

							if(Math.Abs(left.R - centreLuminance) < delta)
							{
								delta = Math.Abs(left.R - centreLuminance);
								angle = 0;
							}

							if(Math.Abs(right.R - centreLuminance) < delta)
							{
								delta = Math.Abs(right.R - centreLuminance);
								angle = 0;
							}

							if(Math.Abs(bottomLeft.R - centreLuminance) < delta)
							{
								delta = Math.Abs(bottomLeft.R - centreLuminance);
								angle = 135;
							}

							if(Math.Abs(bottom.R - centreLuminance) < delta)
							{
								delta = Math.Abs(bottom.R - centreLuminance);
								angle = 90;
							}

							if(Math.Abs(bottomRight.R - centreLuminance) < delta)
							{
								delta = Math.Abs(bottomRight.R - centreLuminance);
								angle = 45;
							}
							g.RotateTransform(angle + Utility.Rand(rand, 1));
							g.FillEllipse(brush, 0, 0, diameterPixelStroke, diameterStroke);

							// About half the dabs get an outline in a colour jittered by at most
							// ±20 from the fill, even when noise is higher.
							if(Utility.Rand(rand, 2) == 0)
							{
								var n = Math.Min(noise, 20);
								pen.Width = Utility.Rand(rand, 1, radius / 2);
								pen.Color = Color.FromArgb(Math.Min(255, Math.Max(0, brush.Color.R - n + Utility.Rand(rand, 2 * n + 1))),
									Math.Min(255, Math.Max(0, brush.Color.G - n + Utility.Rand(rand, 2 * n + 1))),
									Math.Min(255, Math.Max(0, brush.Color.B - n + Utility.Rand(rand, 2 * n + 1))));
								g.DrawEllipse(pen, 0, 0, diameterPixelStroke, diameterStroke);
							}
							g.ResetTransform();
						}
					}
				}
			}
			g.Dispose(); g = null;
			brush.Dispose(); brush = null;
			pen.Dispose(); pen = null;
			grayImg.Dispose(); grayImg = null;
			var gblur = new GaussianBlur(5);
			var img = gblur.Apply(canvas);
			Utility.DisposeImage(ref canvas);
			MyImage.CopyAlpha(srcImg, img);
			return ApplyBrush(srcImg, img);
		}
		#endregion
	}
}
