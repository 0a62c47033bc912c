/*
 * Inverts each color channel whose value lies within Int1 of the midpoint 128. It works in place
 * on a clone of the image, leaves alpha untouched, and passes the result to the brush step.
 */
namespace PopArtLibrary {
	using System.Drawing;
	using System.Drawing.Imaging;
	using FotoviewLibrary;

	public class Solarize : Filter {
		#region Constructors

		public Solarize() {
			Init();
		}
		#endregion

		public override void Init() {
			effectType = EffectType.eSolarize;
			info.Initialize(
				effectType,
				true, // color support
				false, // grayscale support
				true, // user bitmap support
				new IntParameter(LanguageItem.LBL_LEVEL, 64, 0, 128, LanguageItem.LBL_THRESHOLD, "")
			);
		}

		public override IFilter Clone() {
			return Clone(new Solarize());
		}

		public override int GetParamCount() {
			return 20;
		}

		public override void SetParam(int index) {
			// Presets 0..19 give thresholds 14..128 in steps of 6; at 128 every channel value
			// falls in the band, producing a full negative.
			info.Int1 = 14 + 6 * index;
		}

		public override string GetParamName(int language, int index) {
			SetParam(index);

			return info.TextInt1(language);
		}

		public override unsafe Bitmap Apply(Bitmap srcImg) {
			int level = info.Int1;

			int width = srcImg.Width;
			int height = srcImg.Height;

			Bitmap dstImg = (Bitmap)srcImg.Clone();
			BitmapData dstData = Utility.LockBits(dstImg, width, height);

			// Padding bytes at the end of each row, skipped after the inner loop.
			int offset = dstData.Stride - width * 4;

			byte* dstPx = (byte*)dstData.Scan0.ToPointer();

			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {
					// The band is inclusive: level 64 inverts 64..192, so 100 becomes 155 and 200
					// stays.
					if ((*(dstPx + 2) >= (128 - level)) && (*(dstPx + 2) <= (128 + level))) {
						*(dstPx + 2) = (byte)(255 - *(dstPx + 2));
					}
					if ((*(dstPx + 1) >= (128 - level)) && (*(dstPx + 1) <= (128 + level))) {
						*(dstPx + 1) = (byte)(255 - *(dstPx + 1));
					}
					if ((*(dstPx) >= (128 - level)) && (*(dstPx) <= (128 + level))) {
						*(dstPx) = (byte)(255 - *(dstPx));
					}

					dstPx += 4;
				}

				dstPx += offset;
			}

			Utility.UnlockBits(dstImg, dstData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
