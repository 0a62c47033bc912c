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
		/// Fixed colour for the brightest band; the other five colours can be edited.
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
			// Preset i sets the gamma parameter to 50 + 10i, so 20 presets span 50 to 240.
			info.Int1 = 50 + 10 * index;
		}

		public override string GetParamName(int language, int index) {
            SetParam(index);
			return info.TextInt1(language);
		}

		public unsafe override Bitmap Apply(Bitmap srcImg) {
            int width = srcImg.Width;
			int height = srcImg.Height;
			// Gamma is applied before banding, so the threshold setting shifts which pixels fall
			// into each band.
			gammaCorrection.info.Int1 = info.Int1;
			Bitmap bitmap = null;
			if (info.Bool1) {
				bitmap = edgePreservingBlur.Apply(srcImg);
				gammaCorrection.Apply(ref bitmap);
			} else {
				bitmap = gammaCorrection.Apply(srcImg);
			}
			Bitmap bitmap2 = (Bitmap)srcImg.Clone();
			BitmapData bitmapData = Utility.LockBits(bitmap2, width, height);
			BitmapData bitmapData2 = Utility.LockBits(bitmap, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int num = bitmapData2.Stride - width * 4;
            byte* intPtr = (byte*)bitmapData2.Scan0.ToPointer();
            byte* intPtr2 = (byte*)bitmapData.Scan0.ToPointer();
			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {
					// Bands are tested from darkest up, and a pixel counts as dark only when all
					// three channels are under the limit, so the brightest channel decides its
					// band.
					if (intPtr[2] < 50 && intPtr[1] < 50 && intPtr[0] < 50) {
						intPtr2[2] = info.Color1.R;
						intPtr2[1] = info.Color1.G;
						*intPtr2 = info.Color1.B;
					} else if (intPtr[2] < 100 && intPtr[1] < 100 && intPtr[0] < 100) {
						intPtr2[2] = info.Color2.R;
						intPtr2[1] = info.Color2.G;
						*intPtr2 = info.Color2.B;
					} else if (intPtr[2] < 114 && intPtr[1] < 114 && intPtr[0] < 114) {
						intPtr2[2] = info.Color3.R;
						intPtr2[1] = info.Color3.G;
						*intPtr2 = info.Color3.B;
					} else if (intPtr[2] < 128 && intPtr[1] < 128 && intPtr[0] < 128) {
						intPtr2[2] = info.Color4.R;
						intPtr2[1] = info.Color4.G;
						*intPtr2 = info.Color4.B;
					} else if (intPtr[2] < 160 && intPtr[1] < 160 && intPtr[0] < 160) {
						intPtr2[2] = info.Color5.R;
						intPtr2[1] = info.Color5.G;
						*intPtr2 = info.Color5.B;
					} else {
						intPtr2[2] = color6.R;
						intPtr2[1] = color6.G;
						*intPtr2 = color6.B;
					}
					intPtr += 4;
					intPtr2 += 4;
				}
				intPtr += num;
				// The source stride is used to step both buffers, which assumes both are 32-bit
				// with the same width.
				intPtr2 += num;
			}
			Utility.UnlockBits(bitmap2, bitmapData);
			Utility.UnlockBits(bitmap, bitmapData2);
			Utility.DisposeImage(ref bitmap);
			Bitmap bitmap3 = (Bitmap)bitmap2.Clone();
			Graphics graphics = Graphics.FromImage(bitmap3);
			// The bitmap is redrawn onto a copy of itself from a source one pixel narrower, which
			// stretches it sideways by about one pixel.
			graphics.DrawImage(bitmap2, new Rectangle(0, 0, bitmap2.Width, bitmap2.Height), 0, 0, bitmap2.Width - 1, bitmap2.Height, GraphicsUnit.Pixel);
			graphics.Dispose();
			graphics = null;
			Utility.DisposeImage(ref bitmap2);
			// The palette result is blended into the source through the brush.
			return ApplyBrush(srcImg, bitmap3);
		}
	}
}
