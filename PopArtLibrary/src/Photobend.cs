/*
 * Bends the image, optionally adds a blurred drop shadow on an enlarged canvas, then distorts the
 * result with a CornerPin at fixed corner positions before the brush step. info.Int1 holds a
 * signed bend strength, Bool1 limits the effect to the border, Bool2 turns the shadow on, and
 * Color1 is passed to both BendImage and CornerPin.
 */
using System.Drawing;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary {
	public class Photobend : Filter {
		#region Constructors

		public Photobend() {
			Init();
		}
		#endregion

		public override void Init() {
			effectType = EffectType.ePhotobend;
			info.Initialize(
				effectType,
				false, // color support
				false, // grayscale support
				true, // user bitmap support
				new IntParameter(LanguageItem.LBL_DEGREE, 12, -20, 20, LanguageItem.LBL_ANGLE, ""),
				new BoolParameter(LanguageItem.LBL_BORDER_ONLY, false, LanguageItem.LBL_EDGE),
				new BoolParameter(LanguageItem.LBL_DROP_SHADOW, true, LanguageItem.LBL_3D),
				new ColorParameter(LanguageItem.LBL_BEND_COLOR, PMS.RandomColor(rand, false), LanguageItem.LBL_CRIMSON),
				(ColorParameter)null
			);
		}

		public override IFilter Clone() {
			return Clone(new Photobend());
		}

		/// <summary>
		/// Semi-transparent black (alpha 64) used to paint the shadow block before it is blurred.
		/// </summary>
		private SolidBrush brush = new SolidBrush(Color.FromArgb(64, 0, 0, 0));

		public override int GetParamCount() {
			return 20;
		}

		/// <summary>
		/// Every preset draws a new random bend color. Indices 0..9 give 2..20 and 10..19 give
		/// -2..-20, e.g. index 13 gives 18 - 26 = -8.
		/// </summary>
		public override void SetParam(int index) {
			info.Color1 = PMS.RandomColor(rand, false);

			if (index < 10) {
				info.Int1 = 2 + (2 * index);
			} else {
				info.Int1 = 18 - (2 * index);
			}
		}

		public override string GetParamName(int language, int index) {
			SetParam(index);

			return info.TextInt1(language);
		}

		public override Bitmap Apply(Bitmap srcImg) {
			Bitmap dstImg;

			if (info.Int1 == 0) {
				dstImg = (Bitmap)srcImg.Clone();
			} else {
				// The sign picks the direction, and the magnitude is inverted onto BendImage's
				// scale: Int1 = 12 gives 9 vertical, Int1 = -5 gives 16 horizontal.
				BendImage bending = new BendImage(info.Int1 < 0 ? 21 + info.Int1 : 21 - info.Int1, info.Int1 < 0 ? DirectionType.Horizontal : DirectionType.Vertical);
				// Turning on the shadow also turns on BendImage's border flag.
				bending.info.Bool1 = info.Bool1 || info.Bool2;
				bending.info.Color1 = info.Color1;
				dstImg = bending.Apply(srcImg);
			}

			Bitmap bendImg;
			int dist, width, height;
			Graphics g;
			if (info.Bool2) {
				dist = 10;
				// Enlarges the canvas by 10 px on each side so the blurred shadow has room; the
				// shadow rectangle covers the lower half and is inset a further 4 px horizontally.
				width = dstImg.Width + 2 * dist;
				height = dstImg.Height + 2 * dist;
				bendImg = MyImage.NewImage(dstImg, width, height);
				g = Graphics.FromImage(bendImg);
				g.FillRectangle(brush, dist + 4, height / 2, width - 2 * dist - 8, height / 2 - dist + 1);
				g.Dispose();
				g = null;

				new GaussianBlur(20).Apply(ref bendImg);

				width = dstImg.Width;
				height = dstImg.Height;
				g = Graphics.FromImage(bendImg);
				// Draws the bent image over the blurred shadow at the 10 px offset, so only the
				// shadow's spill shows around it.
				g.DrawImage(dstImg, new Rectangle(dist, dist, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
				g.Dispose();
				g = null;

				Utility.DisposeImage(ref dstImg);
			} else {
				bendImg = dstImg;
			}

			CornerPin cp = new CornerPin();
			cp.SetPointF(0, 3500f, 1000f);
			cp.SetPointF(1, 9000f, 2500f);
			cp.SetPointF(2, 500f, 7500f);
			cp.SetPointF(3, 9500f, 9500f);
			cp.info.Bool1 = info.Bool1;
			cp.info.Color1 = info.Color1;
			Bitmap dstImg2 = cp.Apply(bendImg);
			Utility.DisposeImage(ref bendImg);

			return ApplyBrush(srcImg, dstImg2);
		}
	}
}
