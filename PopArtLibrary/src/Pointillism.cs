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
		
		public override void SetParam(int index)
		{
			info.Int1 = 1 + index % 8;
			// Presets give stroke sizes 1 to 8, with noise 20, 40 or 60 for each group of eight.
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
			var radius = info.Int1;
			var noise = info.Int2;

			var srcImg2 = (Bitmap)srcImg.Clone();
			var gray = new Grayscale();
			var srcImg3 = gray.Apply(srcImg);
			var width = info.Int1;
			var height = width;
			var wdth = srcImg2.Width / width;
			var heght = srcImg2.Height / height;
			var g = Graphics.FromImage(srcImg2);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			var brush = new SolidBrush(Color.White);
			var pen = new Pen(Color.Black, 1);

			// Pass 0 places a dot at every grid cell; pass 1 adds smaller dots over about 10% of
			// cells to break up the regular grid.
			for(var pass = 0; pass < 2; pass++)
			{
				// The grid runs one cell past width/radius so that the partial cell at the right
				// and bottom edges is also covered.
				for(var x = 0; x < wdth + 1; x++)
				{
					for(var y = 0; y < heght + 1; y++)
					{
						if(pass == 0 || (Utility.Rand(rand, 100) < 10))
						{
							var clr = Utility.GetPixel(srcImg, x * width, y * height);
							brush.Color = Color.FromArgb(Math.Min(255, Math.Max(0, clr.R - noise + Utility.Rand(rand, 2 * noise + 1))),
								Math.Min(255, Math.Max(0, clr.G - noise + Utility.Rand(rand, 2 * noise + 1))),
								Math.Min(255, Math.Max(0, clr.B - noise + Utility.Rand(rand, 2 * noise + 1))));
							var ss = pass == 0 ? Utility.Rand(rand, radius) : Utility.Rand(rand, radius / 2);
							var diameterPixelStroke = radius + ss + Utility.Rand(rand, radius / 2);
							var diameterStroke = 2 * radius + ss + Utility.Rand(rand, radius);
							g.TranslateTransform(x * width, y * height);
							// Neighbour lookups at x±width can still fall outside the image; only
							// the centre is clamped here.
							var xx = Math.Min(srcImg2.Width - 1, x * width);
							var yy = Math.Min(srcImg2.Height - 1, y * height);
							var pen1 = Utility.GetPixel(srcImg3, xx - width, yy - height);
							var pen2 = Utility.GetPixel(srcImg3, xx, yy - height);
							var pen3 = Utility.GetPixel(srcImg3, xx + width, yy - height);
							var pen4 = Utility.GetPixel(srcImg3, xx - width, yy);
							var pen6 = Utility.GetPixel(srcImg3, xx + width, yy);
							var pen7 = Utility.GetPixel(srcImg3, xx - width, yy + height);
							var pen8 = Utility.GetPixel(srcImg3, xx, yy + height);
							var pen9 = Utility.GetPixel(srcImg3, xx + width, yy + height);
							// The luminance weights match the gray image, so the centre can be
							// compared with its gray neighbours. Each stroke is then turned to the
							// direction of the neighbour closest in tone, so strokes run along
							// edges rather than across them.
							var penx = 0.2125f * clr.R + 0.7154f * clr.G + 0.0721f * clr.B;
							var angle = 45f;
							var delta = Math.Abs(pen1.R - penx);

							if(Math.Abs(pen2.R - penx) < delta)
							{
								delta = Math.Abs(pen2.R - penx);
								angle = 90;
							}

							if(Math.Abs(pen3.R - penx) < delta)
							{
								delta = Math.Abs(pen3.R - penx);
								angle = 135;
							}

							if(Math.Abs(pen4.R - penx) < delta)
							{
								delta = Math.Abs(pen4.R - penx);
								angle = 0;
							}

							if(Math.Abs(pen6.R - penx) < delta)
							{
								delta = Math.Abs(pen6.R - penx);
								angle = 0;
							}

							if(Math.Abs(pen7.R - penx) < delta)
							{
								delta = Math.Abs(pen7.R - penx);
								angle = 135;
							}

							if(Math.Abs(pen8.R - penx) < delta)
							{
								delta = Math.Abs(pen8.R - penx);
								angle = 90;
							}

							if(Math.Abs(pen9.R - penx) < delta)
							{
								delta = Math.Abs(pen9.R - penx);
								angle = 45;
							}
							g.RotateTransform(angle + Utility.Rand(rand, 1));
							g.FillEllipse(brush, 0, 0, diameterPixelStroke, diameterStroke);

							if(Utility.Rand(rand, 2) == 0)
							{
								var n = Math.Min(noise, 20);
								// At radius 1 the upper bound radius/2 is 0.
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
			srcImg3.Dispose(); srcImg3 = null;
			var gblur = new GaussianBlur(5);
			// The final blur melts the dots together, and the alpha is copied back from the source
			// because drawing on the copy left it out.
			var img = gblur.Apply(srcImg2);
			Utility.DisposeImage(ref srcImg2);
			MyImage.CopyAlpha(srcImg, img);
			return ApplyBrush(srcImg, img);
		}
		#endregion
	}
}
