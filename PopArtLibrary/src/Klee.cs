/*
 * Paints a loose grid of overlapping, color-jittered rectangles over a copy of the image. Each
 * rectangle takes its color from the source pixel at its grid corner, and some rectangles also get
 * an outline in a slightly shifted shade. Apply reads the cell size from info.Int1 and the color
 * jitter from info.Int2, then restores the source alpha and hands the result to the brush step.
 */
namespace PopArtLibrary {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using FotoviewLibrary;

	public class Klee : Filter {

		#region Constructors

		public Klee() {
			Init();
		}
		#endregion

		public override void Init() {
			effectType = EffectType.eKlee;
			info.Initialize(
				effectType,
				false, // color support
				false, // grayscale support
				true, // user bitmap support
				new IntParameter(LanguageItem.LBL_SCALE, 10, 5, 100, LanguageItem.LBL_PIXELS, "px"),
				new IntParameter(LanguageItem.LBL_INTENSITY, 40, 0, 255, LanguageItem.LBL_STRENGTH, "")
			);
		}

		public override void RandomValues() {
			info.Int1 = Utility.Rand(rand, 5, 36);
			info.Int2 = Utility.Rand(rand, 101);
		}

		public override IFilter Clone() {
			return Clone(new Klee());
		}

		public override int GetParamCount() {
			return 24;
		}

		/// <summary>
		/// Preset index 0..23 gives scale 5..28, with intensity 20 on even and 40 on odd indices,
		/// e.g. index 3 gives scale 8 and intensity 40.
		/// </summary>
		public override void SetParam(int index) {
			info.Int1 = 5 + index;
			info.Int2 = (index % 2 == 0) ? 20 : 40;
		}

		public override string GetParamName(int language, int index) {
			// Overwrites the current parameters with the preset before naming it, so calling this
			// changes info.
			SetParam(index);

			return info.TextInt12(language);
		}

		public override Bitmap Apply(Bitmap srcImg) {
			Bitmap dstImg = (Bitmap)srcImg.Clone();

			int _scale = info.Int1;
			int _variation = info.Int2;

			int cx = _scale;
			int cy = cx;
			// The +1 in the loops below reaches the partial cell at the edge: width 805 with scale
			// 10 gives 80 whole cells, and j runs up to 80, placing a rectangle at x=800.
			int ctw = dstImg.Width / cx;
			int cth = dstImg.Height / cy;
			Graphics g1 = Graphics.FromImage(dstImg);
			g1.SmoothingMode = SmoothingMode.AntiAlias;

			SolidBrush b1 = new SolidBrush(Color.White);
			Pen p = new Pen(Color.Black, 1);

			for (int m = 0; m < 2; m++) {
				for (int j = 0; j < ctw + 1; j++) {
					for (int k = 0; k < cth + 1; k++) {
						// Pass 0 paints at every grid point; pass 1 paints only where Rand(rand,
						// 100) falls below 10, layering sparse extra rectangles on top.
						if (m == 0 || Utility.Rand(rand, 100) < 10) {
							Color oc = Utility.GetPixel(srcImg, j * cx, k * cy);
							b1.Color = Color.FromArgb(
								Math.Min(255, Math.Max(0, oc.R - _variation + Utility.Rand(rand, 2 * _variation + 1))),
								Math.Min(255, Math.Max(0, oc.G - _variation + Utility.Rand(rand, 2 * _variation + 1))),
								Math.Min(255, Math.Max(0, oc.B - _variation + Utility.Rand(rand, 2 * _variation + 1)))
							);
							int xofs = m == 0 ? Utility.Rand(rand, _scale) : Utility.Rand(rand, _scale / 2);
							// The offset plus a random extra makes each rectangle larger than its
							// cell, so neighbouring rectangles overlap instead of tiling.
							int w = _scale + xofs + Utility.Rand(rand, _scale / 2);
							int h = _scale + xofs + Utility.Rand(rand, _scale / 2);
							g1.FillRectangle(b1, j * cx, k * cy, w, h);

							// try to add an outline to the rectangle
							if (Utility.Rand(rand, 2) == 0) {
								// The outline color strays from the fill by at most 20 per
								// channel, even when the intensity is larger.
								int _opac = Math.Min(_variation, 20);
								p.Width = (float)Utility.Rand(rand, 1, _scale / 2);
								p.Color = Color.FromArgb(
									Math.Min(255, Math.Max(0, b1.Color.R - _opac + Utility.Rand(rand, 2 * _opac + 1))),
									Math.Min(255, Math.Max(0, b1.Color.G - _opac + Utility.Rand(rand, 2 * _opac + 1))),
									Math.Min(255, Math.Max(0, b1.Color.B - _opac + Utility.Rand(rand, 2 * _opac + 1)))
								);
								g1.DrawRectangle(p, j * cx, k * cy, w, h);
							}
						}
					}
				}
			}
			g1.Dispose();
			g1 = null;

			b1.Dispose();
			b1 = null;

			p.Dispose();
			p = null;

			// Restores the source alpha channel on the drawn copy before the brush step.
			MyImage.CopyAlpha(srcImg, dstImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
