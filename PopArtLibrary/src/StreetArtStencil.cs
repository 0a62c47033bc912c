/*
 * Builds a stencil on a brick wall. The source is smoothed and thresholded into a stencil in
 * Color1, and a BrickWall is drawn on a canvas filled with the Color2 background. The stencil is
 * laid over the wall through image attributes from MyGraphics before ApplyBrush. Color3 colours
 * the bricks, and the cement colour is derived from it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
	public class StreetArtStencil : Filter
	{
		public override void Init()
		{
			effectType = EffectType.StreetArtStencil;

			info.Initialize(effectType, 
			                false, // has preview
			                false, // has Run Again
			                true, // has params
			                new IntParameter(LanguageItem.lowThreshold, 100, 0, 255, LanguageItem.thresholdValue), 
			                new IntParameter(LanguageItem.Height, 20, 1, 200, LanguageItem.bricksyHight),
			                null,
			                null,
			                null,
			                null,
			                new BoolParameter(LanguageItem.RandomColor, false, LanguageItem.fillColors),
			                new BoolParameter(LanguageItem.width, false, LanguageItem.outline),
			                null,
			                null,
			                null,
			                null,
			                new ColorParameter(LanguageItem.text, Color.FromArgb(0, 32, 64), LanguageItem.color),
			                new ColorParameter(LanguageItem.background, Color.FromArgb(0, 192, 255), LanguageItem.backgroundColor),
			                new ColorParameter(LanguageItem.bricks, Color.FromArgb(160, 32, 0), LanguageItem.bricksColor),
			                null,
			                null,
			                null,
			                new ListParameter(LanguageItem.lines, 41, 0, 42, LanguageItem.order, ""),
			                null, // list2
			                null); // item
		}

		public override void RandomValues()
		{
			info.Color3 = PMS.RandomColor(rand, true);
			info.Color2 = PMS.GetLightPopArtColor(rand);
			info.Color1 = PMS.GetDarkPopArtColor(rand, info.Color2);
			
			// Half the time the colours stay as drawn. Otherwise 10 percent get a white background
			// and 20 percent paint the bricks in the stencil colour. The last 20 percent lighten
			// the brick colour into the background (red by 7/4, green and blue by 3/2, capped at
			// 255) and pick a stencil colour dark against it.
			int mixType = rand.Next(100);
			if (mixType < 10)
			{
				info.Color2 = Color.White;
			}
			else if (mixType < 30)
			{
				info.Color3 = info.Color1;
			}
			else if (mixType < 50)
			{
				info.Color2 = Color.FromArgb(Math.Min(255, info.Color3.R * 7 / 4), 
				                             Math.Min(255, info.Color3.G * 3 / 2), 
				                             Math.Min(255, info.Color3.B * 3 / 2));
				info.Color1 = PMS.GetDarkPopArtColor(rand, info.Color2);
			}
		}

		public override IFilter Clone()
		{
			return Clone(new StreetArtStencil());
		}

		public override int GetParamCount()
		{
			return 3 * 2 * 4;
		}

		/// <summary>
		/// The index is ignored, so each of the 24 presets is just a fresh random colour set.
		/// </summary>
		public override void SetParam(int index)
		{
			RandomValues();
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt2(language, 1, 3);
		}

		
		/// <summary>
		/// This instance is reused by every Apply call, and its settings are overwritten each time.
		/// </summary>
		private BrickWall brickWall = new BrickWall();
		private Smooth smooth = new Smooth();
		
		public StreetArtStencil() { Init(); }
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap srcImgSmoothed = smooth.Apply(srcImg);			
			// The threshold is applied in place to the smoothed copy, which Apply owns and
			// disposes at the end.
			Threshold threshold = new Threshold(info.Int1, info.Color1, info.Color1, true, true, info.Bool2);			
			threshold.Apply(ref srcImgSmoothed);
			
			// Cement is the brick colour at 3/2 brightness, capped at 255.
			Color outlineColor = Color.FromArgb(Math.Min(255, info.Color3.R * 3 / 2), 
			                               Math.Min(255, info.Color3.G * 3 / 2), 
			                               Math.Min(255, info.Color3.B * 3 / 2));
			
			Bitmap res = MyImage.NewImage(srcImgSmoothed, info.Color2);
			
			brickWall.info.Int1 = info.Int2;
			// 15 is the percent chance that BrickWall gives a brick a darker shade.
			brickWall.info.Int3 = 15;
			brickWall.info.Color1 = info.Color3;
			brickWall.info.Color2 = outlineColor;
			// The fill-colours switch turns on BrickWall's bevelled outline, and List1 picks its
			// brush.
			brickWall.info.Bool2 = info.Bool1;
			brickWall.SetBrushIndex(info.List1);
			
			brickWall.Apply(ref res);
			
			Graphics gr = Graphics.FromImage(res);
			ImageAttributes attrs = MyGraphics.GetImageAttributes(90);
			gr.DrawImage(srcImgSmoothed, new Rectangle((res.Width - srcImgSmoothed.Width) / 2, (res.Height - srcImgSmoothed.Height) / 2, srcImgSmoothed.Width, srcImgSmoothed.Height), 
			             0, 0, srcImgSmoothed.Width, srcImgSmoothed.Height, GraphicsUnit.Pixel, attrs);
			gr.Dispose(); gr = null;

			Utility.DisposeImage(ref srcImgSmoothed);
			
			return ApplyBrush(srcImg, res);
		}
	}
}
