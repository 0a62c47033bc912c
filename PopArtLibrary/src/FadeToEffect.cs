/*
 * Builds a "fade to" effect: a processed copy of the picture stays as the background, and a mask
 * splits the frame along a line at a chosen angle. The source is lifted off on one side of that
 * line and laid back over the background with a drop shadow. Init declares the parameters.
 * SetParam spreads 8 angles over 5 edge styles, giving GetParamCount's 40 presets. Apply chooses
 * the background, draws the black-and-white mask in one of five shapes, builds the shadow from the
 * masked layer, and composites shadow, then layer, onto the background before ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class FadeToEffect : Filter
	{
		#region "Variables"

 		/// <summary>
 		/// Reused on every Apply call; its Int1 to Int3 are overwritten each time before it runs,
 		/// so no settings carry over between images.
 		/// </summary>
 		private DropShadow dropShadow = new DropShadow();
		/// <summary>
		/// The background filter. It is Grayscale until online mode replaces it with the filter
		/// that info.List3 selects, and it stays replaced for later calls.
		/// </summary>
		private IFilter filter = new Grayscale();
		/// <summary>
		/// Effect types offered in the background-filter list; info.List3 indexes this array in
		/// online mode.
		/// </summary>
		private EffectType[] et = LP.BrushEffectTypes();
		#endregion

        #region "IFilter Members"

		/// <summary>
		/// In order, the parameters become Int1 (fade share, 0 to 100 %), Int2 (angle, 0 to 360°),
		/// Int3 (shadow opacity), Bool1 (keep the original instead of filtering) and two lists:
		/// List2 with five edge styles (default 4) and List3 picking the background filter (default
		/// 73).
		/// </summary>
		public override void Init()
		{
			effectType = EffectType.FADETO_ONLINE_1;

			info.Initialize(
				effectType,
				false, false, true,
				new IntParameter(LanguageItem.E_FADETO, 40, 0, 100, LanguageItem.PERCENT, "%"),
				new IntParameter(LanguageItem.EP_ANGLE, 15, 0, 360, LanguageItem.DEGREE),
				new IntParameter(LanguageItem.DROPSHADOW, 80, 5, 200, LanguageItem.OPACITY),
                null,  null, null,
				new BoolParameter(LanguageItem.EF_ONLINE_GRAYSCALE, false, LanguageItem.FADETO_ORIGINAL),
				null, null, null, null, null, null, null, null, null, null, null,
				null,
				new ListParameter(LanguageItem.STANDARD_EFFECT, 4, LanguageItem.FADETO_LIST1, "", false,
					new[] { LanguageItem.E_FADETO_STANDARD, LanguageItem.FADETO_CONVEX, LanguageItem.FADETO_CONCAVE, LanguageItem.FADETO_LINES, LanguageItem.FADETO_CURVE }), 
				new ListParameter(LanguageItem.EL_FILTER, 73, LanguageItem.FORMAT, "", et));
		}		

		public override IFilter Clone()
		{
			return base.Clone(new FadeToEffect());
		}

		public override int GetParamCount()
		{
			return 40;
		}

		public override int GetParamMainIndex()
		{
			return 32;
		}

		/// <summary>
		/// The 40 indexes map to 5 styles × 8 angles. Example: index 19 gives angle 45 × (19 % 8) =
		/// 135° and style 19 / 8 = 2.
		/// </summary>
		public override void SetParam(int index)
		{
			info.Int1 = 40;
			info.Int2 = 45 * (index % 8);
			info.Int3 = 80;
			info.Bool1 = false;
			info.List2 = index / 8;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
            return info.TextInt1(language, 2);
		}
		#endregion		
	
        #region "Constructors"        
        
		public FadeToEffect()
		{
			Init();
		}
        #endregion

        #region "Properties"
        
		public IFilter Filter
		{
			get { return filter; }
			set { filter = value; }
		}
		#endregion

        #region "Operations"    

        public override Bitmap Apply(Bitmap srcImg)
		{
			// In online mode the background filter comes from a fresh FilterCollection. If no
			// filter is found, Apply returns an unmodified copy of the source and skips the whole
			// effect.
			if(isOnline)
			{
				var filters = new FilterCollection();
				filter = filters.GetFilter(et[info.List3]);

				if(filter == null)
				{
					return (Bitmap)srcImg.Clone();
				}
				else
				{
					filter.IsOnline(true);
					filter.ServerPath(serverPath);
				}
			}

			// Bool1, or a null filter, keeps a plain copy of the source as background. Otherwise
			// the filtered image is used, and it is resized back to the source size when the
			// filter changed the dimensions.
			Bitmap img = info.Bool1 || filter == null ? MyImage.Clone(srcImg) : filter.Apply(srcImg);

			if((img.Width != srcImg.Width) || (img.Height != srcImg.Height))
			{
				var resize = new Resize(srcImg.Width, srcImg.Height, InterpolationMode.Bicubic);
				resize.Apply(ref img);
			}

			// White mask canvas, the same size as the background; black areas drawn into it mark
			// the side that differs.
			Bitmap fill = MyImage.NewImage(img, Color.White);
			var width = img.Width;
			var height = img.Height;
			var side = Math.Max(1, Math.Min(width, height));
			var diagonal = MyMath.Pythagoras(width, height);
			var g = Graphics.FromImage(fill);
			// Transform the faded area so that it's old edge points to the given angle.

			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The angle is negated, so the configured angle runs counter-clockwise in GDI+'s
			// y-down coordinates.
			var angle = -info.Int2;
			var alpha = angle * Math.PI / 180d;

			var matrix = new Matrix();

			// Styles 0 to 2 start with a black band. The canvas is rotated about the image centre,
			// and a diagonal-wide square centred on the image covers every corner at any angle.
			// Example: 300×400 gives diagonal 500, and with Int1 40 the band is 500×200 starting
			// at (−100, −50).
			if(info.List2 < 3)
			{
				matrix.RotateAt(angle, new PointF(width / 2, height / 2));
				g.Transform = matrix;
				// Rectangle of the faded area.
				float l;

				if(info.List2 > 0)
				{
					// Curved styles always fill half the square; their Int1 share is applied later
					// through the ellipse's bulge instead.
					l = diagonal / 2f;
				}
				else
				{
					l = info.Int1 * diagonal / 100f;
				}
				g.FillRectangle(Brushes.Black, (width - diagonal) / 2f, (height - diagonal) / 2f, diagonal, l);
			}

			// Styles 1 to 4 shape the edge along the chord where the line through the centre at
			// the chosen angle crosses the image border. The empty catch leaves the mask as drawn
			// so far when anything here throws.
			if(info.List2 > 0)
			{
				try
				{
					// Compute where the faded middle-line cross the edge of the image. Drawing straight lines a the 
					// angle of the middle-line clipped on the image edge will produce a fade out edged a the angle
					// of the middle-line.
					var r = new RectangleF(0, 0, width, height);
					var p1 = new PointF(width / 2f, height / 2f);
					var p2 = new PointF(p1.X + diagonal * (float)Math.Cos(alpha), p1.Y + diagonal * (float)Math.Sin(alpha));
					var ps = MyMath.LineIntercept(r, p1, p2);

					if(ps != null)
					{
						g.ResetTransform();
						// dx is the length of that chord. a is Int1 % of half the chord, and d is
						// the diameter of the circle through both chord ends that bulges a past
						// the centre: d = a + dx²/(4a). Example: dx 400 and Int1 40 give a = 80
						// and d = 580.
						var dx = MyMath.Pythagoras(ps[0].X - ps[1].X, ps[0].Y - ps[1].Y);
						// Half-width of the faded area.
						var a = info.Int1 * dx / (2f * 100);
						// Diameter of the radius of a circle before intercept the faded area.
						var d = a + dx * dx / (4 * a);

						// In a frame centred on the image and rotated to the angle, style 1 paints
						// a white disc whose edge sits at −a and pushes into the black half. Style
						// 2 paints a black disc whose edge sits at +a and pushes into the white
						// half.
						if(info.List2 == 1 || info.List2 == 2)
						{
							// Linear.
							matrix.Reset();
							matrix.Translate(p1.X, p1.Y);
							matrix.Rotate(angle);
							g.Transform = matrix;

							if(info.List2 == 1)
							{
								g.FillEllipse(Brushes.White, -d / 2, -a, d, d);
							}
							else
							{
								g.FillEllipse(Brushes.Black, -d / 2, a - d, d, d);
							}
						}
						else if(info.List2 == 3 || info.List2 == 4)
						{
							// Planar/adjusted.
							var delta = new PointF(-a / 2 * (float)Math.Sin(alpha), a / 2 * (float)Math.Cos(alpha));
							// Styles 3 and 4 skip the band. Instead they draw a black 3-px line
							// from one chord end to the other through both half-chord midpoints,
							// shifted a/2 in opposite perpendicular directions. The line is
							// straight segments for style 3 and a 0.5-tension curve for style 4.
							var points = new PointF[4];
							points[0] = ps[0];
							points[1] = new PointF((p1.X + ps[0].X) / 2 + delta.X, (p1.Y + ps[0].Y) / 2 + delta.Y);
							points[2] = new PointF((p1.X + ps[1].X) / 2 - delta.X, (p1.Y + ps[1].Y) / 2 - delta.Y);
							points[3] = ps[1];
							var pen = new Pen(Color.Black, 3);
							pen.StartCap = pen.EndCap = LineCap.Round;

							if(info.List2 == 3)
							{
								g.DrawLines(pen, points);
							}
							else
							{
								g.DrawCurve(pen, points, 0.5f);
							}
							pen.Dispose(); pen = null;
							// The seed point sits 5 px from the centre, perpendicular to the
							// chord, so the flood fill blackens only the region on one side of the
							// drawn line.
							var point = new Point((int)(p1.X + 5 * Math.Sin(alpha)), (int)(p1.Y - 5 * Math.Cos(alpha)));
							var bucket = new PaintBucket(point, Color.Black, FloodModeType.CONTINUOUS, 254, 100, false);
							bucket.Apply(ref fill);
						}
					}
				}
				catch { }
			}
			MyImage.MakeTransparent(srcImg, fill);
			// Prepare the shadow image.
			g.Dispose();
			g = null;
			// The shadow's opacity and offset grow with the shorter image side. Example: side 300
			// and Int3 80 give opacity 95 and a distance of 3 + 4 + 1 = 8. At −15° that becomes an
			// offset of (2, 7) after truncation.
			var opacity = info.Int3 + side / 20;
			var dsy = 3 + opacity / 20 + side / 200;
			dropShadow.info.Int1 = (int)(-dsy * Math.Sin(alpha));
			dropShadow.info.Int2 = (int)(dsy * Math.Cos(alpha));
			dropShadow.info.Int3 = opacity;
			// Read before Apply, so the shadow can be shifted back by the padding that DropShadow
			// adds.
			var offsetPoint = dropShadow.OrgImagePosition(fill);
			var shadow = dropShadow.Apply(fill);
			g = Graphics.FromImage(img);
			g.DrawImage(shadow, -offsetPoint.X, -offsetPoint.Y);
			// Paint the faded image over the background image and the shadow.
			g.DrawImage(fill, 0, 0);
			g.Dispose(); g = null;
			Utility.DisposeImage(ref fill);
			Utility.DisposeImage(ref shadow);
            
			return ApplyBrush(srcImg, img);
		}
		#endregion
    }
}
