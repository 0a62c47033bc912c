/*
 * Shifts the image by a percentage of its width and height with wrap-around, building a per-pixel
 * displacement map that Deform.OffsetFilter applies. A shift of 0 or 100 percent on an axis means
 * no movement on that axis, and when both axes are like this a plain clone is returned.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary {
	public class Offset : Filter {
		#region Constructors

		public Offset() {
			Init();
		}
		#endregion

		public override void Init() {
			effectType = EffectType.eOffset;
			info.Initialize(
				effectType,
				false, // color support
				false, // grayscale support
				true, // user bitmap support
				new IntParameter(LanguageItem.LBL_OFFSET_HORIZONTALLY, 0, 0, 100, LanguageItem.LBL_HORIZONTAL, "%"),
				new IntParameter(LanguageItem.LBL_OFFSET_VERTICALLY, 0, 0, 100, LanguageItem.LBL_VERTICAL, "%")
			);
		}

		public override IFilter Clone() {
			return Clone(new Offset());
		}

		public override int GetParamCount() {
			return 18;
		}

		/// <summary>
		/// Indices 0..8 shift both axes equally by 10..90 percent; 9..17 raise the horizontal shift
		/// from 10 while the vertical falls from 90, e.g. index 12 gives 40 and 60.
		/// </summary>
		public override void SetParam(int index) {
			if (index < 9) {
				info.Int1 = info.Int2 = 10 + 10 * index;
			} else {
				info.Int1 = 10 + 10 * (index - 9);
				info.Int2 = 90 - 10 * (index - 9);
			}
		}

		public override string GetParamName(int language, int index) {
			SetParam(index);

			return info.TextInt12(language);
		}

		public override Bitmap Apply(Bitmap srcImg) {
			int _ofsx = info.Int1;
			int _ofsy = info.Int2;

			if ((_ofsx == 0 || _ofsx == 100) && (_ofsy == 0 || _ofsy == 100)) {
				return (Bitmap)srcImg.Clone();
			}

			int width = srcImg.Width;
			int height = srcImg.Height;

			Point[,] dpoints = new Point[width, height];

			int tx, ty;
			// Converts percent to pixels with integer division, e.g. 25 percent of 203 px gives
			// 50.
			int _ofsx1 = _ofsx * width / 100;
			int _ofsy1 = _ofsy * height / 100;
			for (int i = 0; i < width; i++) {
				for (int j = 0; j < height; j++) {
					if (_ofsx == 0 || _ofsx == 100) {
						tx = 0;
					} else {
						tx = -_ofsx1;
					}
					// Wraps the displacement: with width 200 and shift 50, pixel 10 gets tx = -50;
					// since 10 - 50 is negative, tx becomes 150 and points at column 160.
					if (i + tx < 0) {
						tx = width + tx;
					}
					if (_ofsy == 0 || _ofsy == 100) {
						ty = 0;
					} else {
						ty = -_ofsy1;
					}
					if (j + ty < 0) {
						ty = height + ty;
					}
					dpoints[i, j].X = tx;
					dpoints[i, j].Y = ty;
				}
			}

			Bitmap dstImg = Deform.OffsetFilter(srcImg, dpoints);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
