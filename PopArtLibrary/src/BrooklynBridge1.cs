/*
 * Builds a two-panel pop-art picture. The source is cropped to a wide frame, then two colored
 * backdrops of tilted bands are drawn one above the other. Thresholded copies of the crop are
 * drawn over both panels, and the lower copy is mirrored left to right. Init declares a threshold,
 * a blur switch and five colors, and SetParam steps the threshold through presets. Apply disposes
 * its intermediate bitmaps and hands the result to ApplyBrush with the original source.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class BrooklynBridge1 : Filter
	{
		public override void Init()
		{
			effectType = EffectType.BrooklynBridge;

			info.Initialize(effectType
				, false, false, true
				, new IntParameter(LanguageItem.Threshold, LanguageItem.Threshold2), null, null, null
				, new BoolParameter(LanguageItem.BlurFirst, false, LanguageItem.Blur), null, null
				, new ColorParameter(Color.FromArgb(192, 0, 0), LanguageItem.Color1)
				, new ColorParameter(Color.FromArgb(255, 0, 96), LanguageItem.Color2)
				, new ColorParameter(Color.FromArgb(255, 255, 96), LanguageItem.Color3)
				, new ColorParameter(Color.FromArgb(0, 128, 255), LanguageItem.Color4)
				, new ColorParameter(Color.FromArgb(0, 0, 128), LanguageItem.Color5)
				);
		}

		public override IFilter Clone()
		{
			return Clone(new BrooklynBridge1());
		}

		public override int GetParamCount()
		{
			return 20;
		}
		/// <summary>
		/// The twenty presets map index 0..19 to thresholds 50..145 in steps of 5, so index 4 gives
		/// 70.
		/// </summary>
		public override void SetParam(int index)
		{
			info.Int1 = 50 + 5 * index;
		}

		public override string GetParamName(int language, int index)
		{
			// Sets Int1 as a side effect so that the label text matches the preset, and the filter
			// keeps that threshold afterwards.
			SetParam(index);
			return info.TextInt1(language);
		}

		EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();

		public BrooklynBridge1()
		{
			Init();
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap img1;
			// The crop keeps the width/height ratio between 1.5 and 2. A 1000x400 source (ratio
			// 2.5) keeps a centered 800x400. A source at or under 1.5 becomes a centered band 7/12
			// of its width tall, so 1200x1200 becomes 1200x700.
			if (srcImg.Width > 2 * srcImg.Height)
			{
				int width = 2 * srcImg.Height;
				int xStart = (srcImg.Width - width) / 2;
				img1 = MyImage.Clone(srcImg, new Rectangle(xStart, 0, width, srcImg.Height));
			}
			else if (srcImg.Width > 1.5 * srcImg.Height)
			{
				img1 = (Bitmap)srcImg.Clone();
			}
			else
			{
				int height = 7 * srcImg.Width / 12;
				int yStart = (srcImg.Height - height) / 2;
				img1 = MyImage.Clone(srcImg, new Rectangle(0, yStart, srcImg.Width, height));
			}

			int width1 = img1.Width;
			int height1 = img1.Height;
			Bitmap img2 = MyImage.NewImage(srcImg, width1, height1);
			Bitmap img3 = MyImage.NewImage(srcImg, width1, height1);


			// The output stacks two crop-sized panels. From here height1 holds the doubled height,
			// so height1/2 is one panel's height.
			Bitmap img = MyImage.NewImage(srcImg, width1, 2 * height1);
			height1 = 2 * height1;
			SolidBrush brush = new SolidBrush(info.Color3);

			// Shape positions are given on a 270-unit grid and scaled with integer division; with
			// width1 = 540, the offset 18 becomes 36 pixels.
			int w = 270, h = 270;
			Graphics g = Graphics.FromImage(img2);
			g.Clear(info.Color1);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			brush.Color = info.Color3;
			// The top panel gets one Color3 band, anchored on its bottom edge and rotated -86
			// degrees so that its length runs nearly straight up.
			g.TranslateTransform(width1 * 18 / w, height1 / 2);
			g.RotateTransform(-86);
			g.FillRectangle(brush, 0, 0, (h / 2 - 18) * height1 / h, width1 * 242 / w);
			g.ResetTransform();
			g.Dispose();

			g = Graphics.FromImage(img3);
			g.Clear(info.Color1);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// The bottom panel gets two Color2 bands from the top-left anchor at 4 and -86
			// degrees, then an unrotated Color4 block. Because height1/2 + 1 exceeds this panel's
			// height, the block spans it fully.
			brush.Color = info.Color2;
			g.TranslateTransform(width1 * 18 / w, 0);
			g.RotateTransform(4);
			g.FillRectangle(brush, 0, 0, width1 * 242 / w, height1);
			g.ResetTransform();
			g.TranslateTransform(width1 * 18 / w, 0);
			g.RotateTransform(-86);
			g.FillRectangle(brush, 0, 0, height1, width1 * 242 / w);
			g.ResetTransform();
			g.SmoothingMode = SmoothingMode.None;
			brush.Color = info.Color4;
			g.FillRectangle(brush, width1 * 18 / w, 0, width1 * 210 / w, height1 / 2 + 1);

			g.Dispose();
			brush.Dispose();

			g = Graphics.FromImage(img);
			g.Clear(info.Color1);
			g.DrawImageUnscaled(img2, 0, 0);
			g.DrawImageUnscaled(img3, 0, img2.Height);
			Utility.DisposeImage(ref img2);
			Utility.DisposeImage(ref img3);

			// The blur replaces img1 in place before thresholding, so both panels use the blurred
			// crop.
			if (info.Bool1)
			{
				edgePreservingBlur.Apply(ref img1);
			}

			// The first pass uses Color5 and white and is drawn at its own size over the top
			// panel.
			Threshold threshold1 = new Threshold(info.Int1, info.Color5, Color.White, true, true, false, false);
			Bitmap imgTemp1 = threshold1.Apply(img1);
			g.DrawImage(imgTemp1, new Rectangle(0, 0, imgTemp1.Width, imgTemp1.Height), 0, 0, imgTemp1.Width, imgTemp1.Height, GraphicsUnit.Pixel);
			// Flipping the crop gives the lower panel its mirror image, and the second pass
			// switches the threshold's Color1 to this filter's Color2.
			img1.RotateFlip(RotateFlipType.RotateNoneFlipX);

			threshold1.info.Color1 = info.Color2;
			Utility.DisposeImage(ref imgTemp1);
			imgTemp1 = threshold1.Apply(img1);
			g.DrawImage(imgTemp1, new Rectangle(0, imgTemp1.Height, imgTemp1.Width, imgTemp1.Height), 0, 0, imgTemp1.Width, imgTemp1.Height, GraphicsUnit.Pixel);

			g.Dispose(); g = null;
			Utility.DisposeImage(ref imgTemp1);
			Utility.DisposeImage(ref img1);

			return base.ApplyBrush(srcImg, img);
		}
	}
}
