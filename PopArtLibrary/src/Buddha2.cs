/*
 * Turns a photo into a six-tone poster. Apply runs GammaCorrection with the threshold setting,
 * after an EdgePreservingBlur when the contrast option is on. It then sorts each pixel of that
 * toned copy into one of six colour bands and writes the band colour into a clone of the source.
 * The banded image is widened by one pixel's worth horizontally and passed with the source to
 * ApplyBrush, whose output is the result.
 */
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Description of Buddha2.
	/// </summary>
	public class Buddha2 : Filter
	{
		/// <summary>
		/// Colour of the sixth, brightest band. It is fixed, while bands one to five come from
		/// info.Color1 to Color5.
		/// </summary>
		private Color color6 = Color.FromArgb(251, 235, 209);

		EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();

		GammaCorrection gammaCorrection = new GammaCorrection();

		public Buddha2() {
			Init();
		}

		public override void Init() {
			effectType = EffectType.Buddha2;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.Settings_Threshold, 80, 10, 500, LanguageItem.UnDistort_Threshold, ""),
				null, null, null,
				new BoolParameter(LanguageItem.Glow_Smart, false, LanguageItem.Effects_EnhanceContrast),
				null, null, new ColorParameter(Color.FromArgb(0, 0, 0), LanguageItem.Adjustment_Shadows), new ColorParameter(Color.FromArgb(98, 24, 25), LanguageItem.Filter_Buddha2Color2), new ColorParameter(Color.FromArgb(216, 111, 56), LanguageItem.Filter_Buddha2Color3), new ColorParameter(Color.FromArgb(218, 125, 68), LanguageItem.Filter_Buddha2Color4), new ColorParameter(Color.FromArgb(232, 174, 124), LanguageItem.Filter_Buddha2Color5));
		}

		public override IFilter Clone() {
			return base.Clone(new Buddha2());
		}

		public override int GetParamCount() {
			return 20;
		}

		public override void SetParam(int index) {
			// The twenty presets, index 0 to 19, give thresholds 50, 60 and so on up to 240.
			info.Int1 = 50 + 10 * index;
		}

		public override string GetParamName(int language, int index) {
            // Naming a preset applies it, so this call changes info.Int1 on the live filter.
            SetParam(index);
			return info.TextInt1(language);
		}

		public unsafe override Bitmap Apply(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			// Copied on every call so the gamma filter always uses the current threshold.
			gammaCorrection.info.Int1 = info.Int1;
			Bitmap toned = null;
			if (info.Bool1) {
				toned = edgePreservingBlur.Apply(srcImg);
				gammaCorrection.Apply(ref toned);
			} else {
				toned = gammaCorrection.Apply(srcImg);
			}
			// Cloning the source keeps its alpha channel, since the loop below writes only B, G
			// and R.
			Bitmap banded = (Bitmap)srcImg.Clone();
			BitmapData bandedData = Utility.LockBits(banded, width, height);
			BitmapData tonedData = Utility.LockBits(toned, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int rowPadding = tonedData.Stride - width * 4;
            byte* src = (byte*)tonedData.Scan0.ToPointer();
            byte* dst = (byte*)bandedData.Scan0.ToPointer();
			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {
					// Bytes are stored in B, G, R order. A band is chosen only when all three
					// channels are under its limit, so R=120, G=40, B=40 misses the 50, 100 and
					// 114 bands and gets Color4.
					if (src[2] < 50 && src[1] < 50 && src[0] < 50) {
						dst[2] = info.Color1.R;
						dst[1] = info.Color1.G;
						*dst = info.Color1.B;
					} else if (src[2] < 100 && src[1] < 100 && src[0] < 100) {
						dst[2] = info.Color2.R;
						dst[1] = info.Color2.G;
						*dst = info.Color2.B;
					} else if (src[2] < 114 && src[1] < 114 && src[0] < 114) {
						dst[2] = info.Color3.R;
						dst[1] = info.Color3.G;
						*dst = info.Color3.B;
					} else if (src[2] < 128 && src[1] < 128 && src[0] < 128) {
						dst[2] = info.Color4.R;
						dst[1] = info.Color4.G;
						*dst = info.Color4.B;
					} else if (src[2] < 160 && src[1] < 160 && src[0] < 160) {
						dst[2] = info.Color5.R;
						dst[1] = info.Color5.G;
						*dst = info.Color5.B;
					} else {
						dst[2] = color6.R;
						dst[1] = color6.G;
						*dst = color6.B;
					}
					src += 4;
					dst += 4;
				}
				src += rowPadding;
				dst += rowPadding;
			}
			Utility.UnlockBits(banded, bandedData);
			Utility.UnlockBits(toned, tonedData);
			Utility.DisposeImage(ref toned);
			Bitmap stretched = (Bitmap)banded.Clone();
			Graphics graphics = Graphics.FromImage(stretched);
			// The source width is one less than the destination, so the last column is dropped and
			// the rest is stretched to full width.
			graphics.DrawImage(banded, new Rectangle(0, 0, banded.Width, banded.Height), 0, 0, banded.Width - 1, banded.Height, GraphicsUnit.Pixel);
			graphics.Dispose();
			graphics = null;
			Utility.DisposeImage(ref banded);
			return ApplyBrush(srcImg, stretched);
		}
	}
}
