/*
 * Turns the image into a gray backdrop and lays the uppercase text from info.String1 across it in
 * info.Int1 rows. Each letter is stretched into a cell whose width comes from its unit count.
 * Letters are filled with a texture of the source image, outlined in Color1 at half opacity and
 * given a blurred shadow. These three layers are built into cached bitmaps and recomposited on
 * later calls, and SetParam, RandomValues, OpenCSV and Dispose drop that cache with DeleteCache so
 * the next Apply rebuilds it.
 */
namespace PopArtLibrary {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using FotoviewLibrary;

	public class TypoEffect : Filter {
		#region Constructors

		public TypoEffect() {
			Init();
		}
		#endregion

		public override void Init() {
			effectType = EffectType.eTypoEffect;
			// Nearly opaque black (alpha 224) for the shadow layer, softened later by the blur in
			// Apply.
			shadowBrush.Color = Color.FromArgb(224, 0, 0, 0);
			info.Initialize(
				effectType,
				false,
				false,
				true,
				new IntParameter(LanguageItem.LBL_THICKNESS, 2, 1, 100, LanguageItem.LBL_LINES, ""),
				new IntParameter(LanguageItem.LBL_BRIGHTNESS, 75, 0, 100, LanguageItem.LBL_GRAY, ""),
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				new ColorParameter(LanguageItem.LBL_OUTLINE_COLOR, Color.White, LanguageItem.LBL_COLOR),
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				new StringParameter(LanguageItem.LBL_TEXT, "When Harry met Sally", LanguageItem.LBL_WORDS),
				Fonts.ArialFontFamilyName,
				10.0f,
				FontStyle.Regular
			);
		}

		public override void RandomValues() {
			info.RandomValues(rand);
			info.Int1 = 1 + Utility.Rand(rand, 10);
			DeleteCache();
		}

		public override IFilter Clone() {
			return Clone(new TypoEffect());
		}

		public override void Dispose() {
			DeleteCache();
		}

		/// <summary>
		/// Reads fields in this order: rows, gray level, font family, outline color, then text with
		/// &lt;pipe/&gt; turned back into a pipe. A parse failure is reported, and fields read
		/// before it stay assigned.
		/// </summary>
		public override void OpenCSV(string file) {
			try {
				if (!Utility.ValidString(file)) {
					return;
				}
				string[] values = filterIO.Split(file);
				DeleteCache();
				int n = 0;
				info.Int1 = int.Parse(values[n++]);
				info.Int2 = int.Parse(values[n++]);
				FamilyName = values[n++];
				Color1 = FilterIO.StringToColor(values[n++]);
				info.String1 = values[n++].Replace("<pipe/>", "|");
			} catch (Exception e) {
				MyMsgBox.ErrorBoxDev(e);
			}
		}

		public override int GetParamCount() {
			return 20;
		}

		/// <summary>
		/// Four groups of five presets: rows 1..4 with gray level 0, 25, 50, 75 or 100; index 12
		/// gives 3 rows and 50.
		/// </summary>
		public override void SetParam(int index) {
			DeleteCache();
			if (index < 5) {
				info.Int1 = 1;
				info.Int2 = 25 * index;
			} else if (index < 10) {
				info.Int1 = 2;
				info.Int2 = 25 * (index - 5);
			} else if (index < 15) {
				info.Int1 = 3;
				info.Int2 = 25 * (index - 10);
			} else {
				info.Int1 = 4;
				info.Int2 = 25 * (index - 15);
			}
		}

		public override string GetParamName(int language, int index) {
			SetParam(index);

			return info.TextInt12(language);
		}

		/// <summary>
		/// An empty info.FamilyName falls back to Arial.
		/// </summary>
		public string FamilyName {
			get {
				if (info.FamilyName.Length > 0) return info.FamilyName;
				return Fonts.ArialFontFamilyName;
			}
			set {
				info.FamilyName = value;
			}
		}

		#region Calculate Width

		StringFormat format = new StringFormat();

		private int GetUnits(String s) {
			const string narrow = "I!,.|:;'";
			const string wide = "1\" ";

			if (s == "W" || s == "M") {
				return 12;
			} else if (wide.IndexOf(s) >= 0) {
				return 4;
			} else if (narrow.IndexOf(s) >= 0) {
				return 2;
			} else {
				return 8;
			}
		}

		#endregion

		/// <summary>
		/// Disposes the three cached layers; Apply rebuilds all of them when any one is null.
		/// </summary>
		public void DeleteCache() {
			Utility.DisposeImage(ref blurImg);
			Utility.DisposeImage(ref outlineImg);
			Utility.DisposeImage(ref textImg);
		}

		Bitmap blurImg;
		Bitmap textImg;
		Bitmap outlineImg;
		/// <summary>
		/// Unit width from the last build, kept so the shadow offset stays correct when the cached
		/// layers are reused.
		/// </summary>
		float w;

		public override Bitmap Apply(Bitmap srcImg) {
			int width = srcImg.Width;
			int height = srcImg.Height;

			int rows = info.Int1;
			String _text = info.String1;

			// The gray backdrop is recomputed on every call; only the text layers are cached.
			Bitmap dstImg = new Grayscale(info.Int2).Apply(srcImg);
			new GammaCorrection(140).Apply(ref dstImg);

			if (blurImg == null || textImg == null || outlineImg == null) {
				Font f = null;
				try {
					f = Fonts.GetFont(info.FamilyName, 11, FontStyle.Bold, GraphicsUnit.Point);
				} catch (Exception e) {
					MyMsgBox.ErrorBoxDev(e);
				}

				// Empty text, or a font that failed to load, returns the gray backdrop without
				// building a cache, so the next call tries again.
				if (_text.Length == 0 || f == null) {
					return dstImg;
				}

				DeleteCache();
				blurImg = MyImage.NewImage(srcImg);
				Graphics gBlur = Graphics.FromImage(blurImg);
				gBlur.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				gBlur.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				textImg = MyImage.NewImage(srcImg);
				Graphics gText = Graphics.FromImage(textImg);
				gText.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				gText.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				outlineImg = MyImage.NewImage(srcImg);
				Graphics gOutline = Graphics.FromImage(outlineImg);
				gOutline.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				gOutline.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				// Calculate Character Totals
				string s = _text.ToUpper();
				int total = 0;
				for (int j = 0; j < s.Length; j++) {
					String s1 = s.Substring(j, 1);
					// Each non-space character adds one unit of gap, so "AB" totals 8+1+8+1 = 18.
					total += GetUnits(s1) + (s1 != " " ? 1 : 0);
				}

				// Unit width chosen so the text spread over the rows fills the width. With 2 rows,
				// 800px and 18 units, w is about 88.9.
				w = (float)rows * width / total;

				// Rows split the height evenly, with a minimum of 4 px each.
				float charHeight = Math.Max(4, (float)height / rows);

				// Calculate Scaling Factors
				float[] rowScale = new float[rows];
				for (int i = 0; i < rows; i++) rowScale[i] = w;

				int charPos = 0;
				int row = 0;
				for (int i = 0; i < s.Length; i++) {
					String s1 = s.Substring(i, 1);
					int units = GetUnits(s1);
					// Wraps when the next character's midpoint would pass the right edge; the last
					// row takes all remaining text. Each finished row is stretched to fill the
					// width, but by at most 25 percent: width 800, w 100 and charPos 5 give
					// min(125, 160) = 125.
					if ((charPos * w) + (units * w / 2) > width && row < rows - 1) {
						rowScale[row] = Math.Min(w * 5.0f / 4.0f, (float)width / charPos);
						row++;
						charPos = 0;
					}

					// The last character gets no trailing gap, so the final row is scaled to its
					// real extent.
					if (i == s.Length - 1) {
						charPos += units;
						rowScale[row] = Math.Min(w * 5.0f / 4.0f, (float)width / charPos);
					} else {
						charPos += units + (s1 != " " ? 1 : 0);
					}
				}

				// Use a texture from the srcImg
				TextureBrush brush = new TextureBrush(srcImg);

				// Outline at half opacity, with width w/3 but at least 3 px.
				Pen p = new Pen(Color.FromArgb(128, info.Color1.R, info.Color1.G, info.Color1.B), Math.Max(3, w / 3));
				p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

				charPos = 0;
				row = 0;
				float gx = 0;
				float gy = 0;
				for (int i = 0; i < s.Length; i++) {
					String s1 = s.Substring(i, 1);
					int units = GetUnits(s1);
					// Uses the same break test and position steps as the sizing loop, so rows
					// break at the same characters and rowScale[row] matches; successive rows
					// overlap by 1 px.
					if ((charPos * w) + (units * w / 2) > width && row < rows - 1) {
						charPos = 0;
						gy += charHeight - 1;
						row++;
					}
					gx = charPos * rowScale[row];

					// Spaces advance the position without drawing and without a gap unit.
					if (String.IsNullOrEmpty(s1.Trim())) {
						charPos += units;
						continue;
					}

					using (GraphicsPath gp = MyGraphics.GetNormalizedGraphicsPath(s1, f, format)) {
						float sx = rowScale[row] * units;
						float sy = charHeight;

						// Create a shape modified gp
						using (GraphicsPath gp1 = ShapeProvider.GetGraphicsPath(gp, gx, gy, sx, sy, 0, false, false, true)) {
							if (gp1 != null) {
								gBlur.FillPath(shadowBrush, gp1);
								gText.FillPath(brush, gp1);
								gOutline.DrawPath(p, gp1);
							}
						}
					}

					charPos += units + 1;
				}

				gBlur.Dispose();
				gBlur = null;
				gText.Dispose();
				gText = null;
				gOutline.Dispose();
				gOutline = null;

				// The blur runs once, after all glyphs are on the shadow layer.
				new GaussianBlur(50).Apply(ref blurImg);

				brush.Dispose();
				brush = null;

				p.Dispose();
				p = null;

				f.Dispose();
				f = null;
			}

			Graphics g2 = Graphics.FromImage(dstImg);
			// Offsets the shadow down and right by half and a quarter of w, at least 4 and 2 px;
			// the text fill drawn last covers the inner half of the outline stroke.
			g2.DrawImage(blurImg, Math.Max(4, (int)w / 2), Math.Max(2, (int)w / 4));
			g2.DrawImage(outlineImg, 0, 0);
			g2.DrawImage(textImg, 0, 0);
			g2.Dispose();
			g2 = null;

			return dstImg;
		}
	}
}
