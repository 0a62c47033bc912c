/*
 * Remaps each color channel through a 256-entry sine-shaped lookup table that pushes values toward
 * black or white in alternating bands, optionally changing only lightness. UpdateLevels rebuilds
 * the table from the current amount (Int1) and frequency (Int2) at the start of every Apply, so
 * parameter changes take effect on the next call. The pixel loop then reads source bytes and
 * writes mapped bytes into a clone.
 */
namespace PopArtLibrary {
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using FotoviewLibrary;
	using ColorSpace;

	public class Psychedelic : Filter {
		#region Constructors

		public Psychedelic() {Init();}

		public Psychedelic(int amount, int frequency) {
			Init();
			info.Int1 = amount;
			info.Int2 = frequency;
		}

		public Psychedelic(int amount, int frequency, bool luminanceOnly) {
			Init();
			info.Int1 = amount;
			info.Int2 = frequency;
			info.Bool1 = luminanceOnly;
		}
		#endregion

		public override void Init() {
			effectType = EffectType.ePsychedelic;
			info.Initialize(
				effectType,
				false, // color support
				false, // grayscale support
				true, // user bitmap support
				new IntParameter(LanguageItem.LBL_AMOUNT, 50, 0, 100, LanguageItem.LBL_DEPTH, ""),
				new IntParameter(LanguageItem.LBL_LEVEL, 20, 0, 40, LanguageItem.LBL_FREQUENCY, ""),
				(IntParameter)null,
				(IntParameter)null,
				new BoolParameter(LanguageItem.LBL_LUMINANCE_ONLY, false, LanguageItem.LBL_LUMINANCE, false),
				(BoolParameter)null,
				(BoolParameter)null,
				(ColorParameter)null,
				(ColorParameter)null,
				(ColorParameter)null,
				(ColorParameter)null,
				(ColorParameter)null
			);
		}

		public override IFilter Clone() {
			return Clone(new Psychedelic());
		}

		public override int GetParamCount() {
			return 20;
		}

		public override void SetParam(int index) {
			// index % 3 picks amount 25, 50 or 75, and index / 3 picks frequency 10..40 in steps
			// of 5; index 7 gives 50 and 20.
			info.Int1 = (index % 3 + 1) * 25;
			info.Int2 = 5 + (index / 3 + 1) * 5;
		}

		public override string GetParamName(int language, int index) {
			SetParam(index);

			return info.TextInt12(language);
		}

		/// <summary>
		/// Lookup table filled by UpdateLevels and read once per channel in Apply.
		/// </summary>
		byte[] lvs = new byte[256];

		void UpdateLevels() {
			for (int i = 0; i < 256; i++) {
				double v = i;
				// Int2 / 10 full sine cycles span 0..255. Negative lobes pull a value down by v*s,
				// and positive lobes push it toward 255 by (255-v)*s, both scaled by Int1 percent:
				// with Int1 50 and Int2 20, i = 32 gives s near 1 and 32 + 223*0.5 = 143.5 before
				// Utility.Byte.
				double s = Math.Sin(v / 255 * 2 * Math.PI * info.Int2 / 10);
				lvs[i] = Utility.Byte(i + ((((s < 0) ? v : (255 - v)) * s) * info.Int1 / 100));
			}
		}

		public override unsafe Bitmap Apply(Bitmap srcImg) {
			UpdateLevels();

			int width = srcImg.Width;
			int height = srcImg.Height;

			Bitmap dstImg = (Bitmap)srcImg.Clone();
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);

			// Padding bytes at the end of each row, from 4 bytes per pixel; the same value
			// advances both pointers.
			int offset = srcData.Stride - width * 4;

			byte* srcPx = (byte*)srcData.Scan0.ToPointer();
			byte* dstPx = (byte*)dstData.Scan0.ToPointer();

			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {
					// Bytes at +2, +1 and +0 are red, green and blue; the fourth byte keeps the
					// cloned alpha.
					if (info.Bool1) {
						HSL hsl = ColorSpaceConverter.RGB2HSL(*(srcPx + 2), *(srcPx + 1), *(srcPx));
						// Luminance-only mode takes lightness from the remapped color but keeps
						// hue and saturation from the original.
						HSL hsl1 = ColorSpaceConverter.RGB2HSL(lvs[*(srcPx + 2)], lvs[*(srcPx + 1)], lvs[*srcPx]);
						hsl1.H = hsl.H;
						hsl1.S = hsl.S;
						RGB rgb1 = ColorSpaceConverter.HSL2RGB(hsl1);
						*(dstPx + 2) = rgb1.Red;
						*(dstPx + 1) = rgb1.Green;
						*(dstPx) = rgb1.Blue;
					} else {
						*(dstPx + 2) = lvs[*(srcPx + 2)];
						*(dstPx + 1) = lvs[*(srcPx + 1)];
						*(dstPx) = lvs[*(srcPx)];
					}

					srcPx += 4;
					dstPx += 4;
				}

				srcPx += offset;
				dstPx += offset;
			}

			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
