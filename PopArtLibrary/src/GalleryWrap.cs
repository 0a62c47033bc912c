/*
 * Adds a border around an image for canvas wrapping. Int1 and Int2 are the horizontal and vertical
 * border widths in pixels, Int3 the wrap style and Color1 the fill colour. The properties give
 * access to these, and OpenCSV reads them in that order. Apply builds the bordered image in one of
 * three ways, depending on the style: mirrored edges, a plain fill, or an enlarged resize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Description of GalleryWrap.
	/// </summary>
	public class GalleryWrap : Filter
	{
		public GalleryWrap() {
			Init();
		}

		public override void Init() {
			effectType = EffectType.GalleryWrap;
			info.Initialize(effectType, true, true, false, new IntParameter(LanguageItem.Default_Horizontal, 360, 0, 1000, LanguageItem.Filter_Pixels, ""),
				new IntParameter(LanguageItem.Default_Horizontal, 360, 0, 1000, LanguageItem.Filter_SeamlessPlanet, ""), new IntParameter(LanguageItem.Default_Horizontal, 0, 0, 10, LanguageItem.Filter_HorConnect, ""),
				null, null, null, null, new ColorParameter(LanguageItem.Default_Horizontal, Color.White, LanguageItem.Edge_FillColor), null, null, null, null);
		}

		public override IFilter Clone() {
			return base.Clone(new GalleryWrap());
		}

		public override void OpenCSV(string fileName) {
			// A bad or missing value shows an error, and values parsed before it keep their new
			// settings.
			try {
				if (!Utility.ValidString(fileName)) {
					return;
				}
				string[] values = filterIO.Split(fileName);
				var i = 0;
				HorizontalPixels = int.Parse(values[i++]);
				VerticalPixels = int.Parse(values[i++]);
				GalleryWrapType = (GalleryWrapType)int.Parse(values[i++]);
				FillColor = FilterIO.StringToColor(values[i++]);
			} catch (Exception e) {
				MyMsgBox.ErrorBoxDev(e);
			}
		}

		public override int GetParamCount() {
			return 12;
		}

		public override void SetParam(int index) {
			// Presets 0 to 11 give borders of 5 to 60 pixels in Wrap style.
			HorizontalPixels = VerticalPixels = 5 + 5 * index;
			GalleryWrapType = GalleryWrapType.Wrap;
		}

		public override string GetParamName(int language, int index) {
            // Applies the preset as a side effect; the returned label is the same for every index.
            SetParam(index);
			return LP.Text(language, LanguageItem.Filter_GalleryWrapInfo) + " = " + LP.Text(language, LanguageItem.FilterType_GalleryWrap);
		}

		public int HorizontalPixels {
			get {
				return info.Int1;
			}
			set {
				info.Int1 = value;
			}
		}

		public int VerticalPixels {
			get {
				return info.Int2;
			}
			set {
				info.Int2 = value;
			}
		}

		public GalleryWrapType GalleryWrapType {
			get {
				return (GalleryWrapType)info.Int3;
			}
			set {
				info.Int3 = (int)value;
			}
		}

		public Color FillColor {
			get {
				return info.Color1;
			}
			set {
				info.Color1 = value;
			}
		}

		public override Bitmap Apply(Bitmap srcImg) {
			if (srcImg == null) {
				return null;
			}
			// Negative widths, or both widths zero, leave the image unchanged.
			if (info.Int1 < 0 || info.Int2 < 0 || (info.Int1 == 0 && info.Int2 == 0)) {
				return (Bitmap)srcImg.Clone();
			}
            int width = srcImg.Width;
			int height = srcImg.Height;
			// The border is limited to the image size so the edge strips below can be cut from the
			// source. Balloon still uses the unclamped values.
			int borderWidth = Math.Min(width, info.Int1);
			int borderHeight = Math.Min(height, info.Int2);
			Bitmap inImg = null;
			Rectangle destRect;
			if (GalleryWrapType == GalleryWrapType.Wrap || GalleryWrapType == GalleryWrapType.WrapSwap) {
				// An 800 by 600 image with 360 pixel borders gets a 1520 by 1320 canvas filled
				// with Color1, with the image placed at (360, 360).
				inImg = MyImage.NewImage(srcImg, width + 2 * borderWidth, height + 2 * borderHeight, info.Color1);
				destRect = new Rectangle(borderWidth, borderHeight, width, height);
				MyImage.Clear(inImg, destRect);
				Graphics graphics = Graphics.FromImage(inImg);
				graphics.DrawImage(srcImg, destRect, 0, 0, width, height, GraphicsUnit.Pixel);
				// WrapSwap stops here, leaving plain fill-colour borders.
				if (GalleryWrapType == GalleryWrapType.Wrap) {
					// Each edge strip is mirrored outward so the picture continues across the
					// fold, while the four corners keep the fill colour.
					Bitmap strip = MyImage.Clone(srcImg, new Rectangle(0, 0, borderWidth, height));
					strip.RotateFlip(RotateFlipType.RotateNoneFlipX);
					graphics.DrawImage(strip, 0, borderHeight);
					Utility.DisposeImage(ref strip);
					strip = MyImage.Clone(srcImg, new Rectangle(width - borderWidth, 0, borderWidth, height));
					strip.RotateFlip(RotateFlipType.RotateNoneFlipX);
					graphics.DrawImage(strip, width + borderWidth, borderHeight);
					Utility.DisposeImage(ref strip);
					strip = MyImage.Clone(srcImg, new Rectangle(0, 0, width, borderHeight));
					// Rotate180FlipX amounts to a vertical flip.
					strip.RotateFlip(RotateFlipType.Rotate180FlipX);
					graphics.DrawImage(strip, borderWidth, 0);
					Utility.DisposeImage(ref strip);
					strip = MyImage.Clone(srcImg, new Rectangle(0, height - borderHeight, width, borderHeight));
					strip.RotateFlip(RotateFlipType.Rotate180FlipX);
					graphics.DrawImage(strip, borderWidth, height + borderHeight);
					Utility.DisposeImage(ref strip);
				}
				graphics.Dispose();
				graphics = null;
			} else if (GalleryWrapType == GalleryWrapType.Balloon) {
				// Balloon resizes the whole image to the bordered size instead of adding strips.
				Resize resize = new Resize(width + 2 * info.Int1, height + 2 * info.Int2, InterpolationMode.Bicubic);
				inImg = resize.Apply(srcImg);
			} else {
				// Any other style returns a plain copy.
				inImg = (Bitmap)srcImg.Clone();
			}
			return inImg;
		}
	}
}
