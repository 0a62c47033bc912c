/*
 * Builds a two-layer poster. A first Threshold pass turns the source into a mask using the
 * threshold in Int1, Color1, Color2 and the Reverse flag in Bool1. A second pass on the same
 * Threshold object, now with Color3 and Transparent set, makes a foreground layer. The foreground
 * is drawn over the mask shifted right by Int2 percent of the width. The mask must be made before
 * the object's colour and transparency change, and the combined image goes to ApplyBrush.
 */
using System;
using ColorSpace;
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
    //===========================================================================================
	public class WillyBrandt : Filter
	{
        //===========================================================================================
		public override void Init() 
        {
			effectType = EffectType.POPART_WILLYBRANDT;
            IntParameter IParamBackgroundThreshold = new IntParameter(LanguageItem.THRESHOLD_BACKGROUND, LanguageItem.THRESHOLD);
            IntParameter IParamDivider = new IntParameter(LanguageItem.AMOUNT, 4, 0, 50, LanguageItem.PERCENT, "%");
			this.info.Initialize(effectType, false, false, true, 
                IParamBackgroundThreshold, 
                IParamDivider, null, null,
                new BoolParameter(LanguageItem.REVERSE, false, LanguageItem.MAIN),
                null, null,
                new ColorParameter(Color.FromArgb(128,176,180), LanguageItem.COLOR1), 
				new ColorParameter(LanguageItem.DISSOLVE, Color.FromArgb(230,182,150), LanguageItem.CENTER), 
                new ColorParameter(LanguageItem.FOREGROUND, Color.FromArgb(0, 0, 0), LanguageItem.BACKGROUND),
                null, null);
		}
        //===========================================================================================
        public override void RandomValues()
        {
            info.RandomValues(rand);
            // Randomises every parameter, then narrows the offset range and draws a light Color2
            // and a dark Color3 from PMS.
            info.Int2 = Utility.Rand(rand, 4, 15);
            info.Color2 = PMS.GetLightColor(rand);
            info.Color3 = PMS.GetDarkColor(rand);
        }
        //===========================================================================================
        public override IFilter Clone()
        {
			return base.Clone(new WillyBrandt()); 
        }
        //===========================================================================================
		public WillyBrandt()
        {
            Init();
        }
        //===========================================================================================
		public override int GetParamCount() 
        {
            return 20;
		}
        //===========================================================================================
		public override void SetParam(int index)
        {
            // Twenty presets step the threshold from 50 at index 0 to 145 at index 19 and reset
            // the offset to 4 percent.
            info.Int1 = 50+5*index;
            info.Int2 = 4;
		}
        //===========================================================================================
		public override string GetParamName(int language, int index)
        {
			SetParam(index);
            // SetParam runs first, so reading a name also changes the current settings.
            return info.TextInt1(language);
		}
        //===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width;
			int h = srcImg.Height;

			//Mask
			Threshold threshold = new Threshold(info.Int1, info.Color1, info.Color2, false, true, info.Bool1, false);
			Bitmap bMask = threshold.Apply(srcImg);

			//Foreground	
			threshold.info.Color1 = info.Color3;
			threshold.Transparent = true;
			Bitmap bForeground = threshold.Apply(srcImg);
			threshold.Dispose();
			threshold = null;

			//Combine
			Graphics g = Graphics.FromImage(bMask);
			// The attributes from GetImageAttributes(65) control how the foreground is blended
			// onto the mask.
			ImageAttributes ia = MyGraphics.GetImageAttributes(65);
			// The destination starts at w * Int2 / 100, so with w = 1000 and Int2 = 4 the layer
			// moves 40 pixels right and its right part falls outside the image. The source width
			// is cut by Math.Max(1, width / 800) pixels, which is 1 for a width of 1000, and the
			// rest is stretched over w.
			g.DrawImage(bForeground, new Rectangle(w*info.Int2/100, 0, w, h), 0, 0, bForeground.Width-Math.Max(1, bForeground.Width/800), bForeground.Height, GraphicsUnit.Pixel, ia);
			ia.Dispose();
			ia = null;
			g.Dispose();
			g = null;
			// Only the foreground is disposed; the mask now holds the result.
			Utility.DisposeImage(ref bForeground);
			return ApplyBrush(srcImg, bMask);
        }
	    //===========================================================================================
	}
}
