/*
 * Simulates a night-vision view. Apply brightens the source by Int1 at a fixed contrast of 110,
 * adds grain, reduces each pixel to luma, tints it with Color2 and blurs the result. With the
 * scope option on, the result is blended over a plain Color1 background through brush 1 inverted.
 * With the watermark option on, a Color3 caption is drawn along the bottom edge. The helper
 * filters are fields reused across calls, and this filter's brush fields are changed only for the
 * scope step and then restored.
 */
using System;
using ColorSpace;
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
    //===========================================================================================
	public class NightVision : Filter
	{
        //===========================================================================================
		public override void Init() 
        {
			effectType = EffectType.POPART_NIGHTVISION;
            IntParameter IParamBrightness=new IntParameter(LanguageItem.BRIGHTNESS, 30, 0, 100, LanguageItem.LIGHT, "");
            IntParameter IParamNoise = new IntParameter(LanguageItem.NOISE, 40, 0, 200, LanguageItem.GRAIN, "");
			this.info.Initialize(effectType, false, false, true, 
                IParamBrightness, IParamNoise, null, null, null,
                new BoolParameter(LanguageItem.SCOPE, true, LanguageItem.SHARPNESS),
                null,
                new BoolParameter(LanguageItem.ADD_WATERMARK, true, LanguageItem.SIGNATURE),
                null, null,
				new ColorParameter(LanguageItem.BACKGROUND_COLOR, Color.FromArgb(4,32,4), LanguageItem.BLACK), 
				new ColorParameter(LanguageItem.TINT, Color.FromArgb(114, 230, 100), LanguageItem.GREEN), 
				new ColorParameter(LanguageItem.TEXT_COLOR, Color.FromArgb(224, 224, 96), LanguageItem.TEXT),
                null, null, null, null, null, 
	            new StringParameter(LanguageItem.WATERMARK, ">>> 2010 WWW.NIGHTLENS.EXAMPLE NIGHT VISION", LanguageItem.SIGNATURE), 
                "Tahoma", 10.0f, FontStyle.Bold);
		}
        //===========================================================================================
        public override void RandomValues()
        {
            // Only brightness and grain are randomised; the three colours are reset to their
            // defaults.
            info.Int1 = 25 + Utility.Rand(rand, 51);
            info.Int2 = Utility.Rand(rand, 20, 61);
            info.Color1 = Color.FromArgb(4, 32, 4);
            info.Color2 = Color.FromArgb(114, 230, 100);
            info.Color3 = Color.FromArgb(224, 224, 96);
        }
        //===========================================================================================
        public override IFilter Clone()
        {
			return base.Clone(new NightVision()); 
        }
        //===========================================================================================
		private BrightnessContrast brightnessContrast = new BrightnessContrast();
		private AddNoise addNoise = new AddNoise();
		private GaussianBlur gaussianBlur = new GaussianBlur(7);

		public NightVision()
		{
            Init();
		}
        //===========================================================================================
		public override int GetParamCount() 
        {
            return 20;
		}
        //===========================================================================================
		public override int GetParamMainIndex() 
        {
            return 4;
		}
        //===========================================================================================
		public override void SetParam(int index)
        {
            // Twenty presets in two halves: indexes 0 to 9 step brightness from 25 to 70 with the
            // scope on, and indexes 10 to 19 repeat those values with it off. For example, index
            // 13 gives 25 + 5 * 3 = 40 without scope. GetParamMainIndex returns 4, which is
            // brightness 45 with scope.
            if (index < 10)
            {
                info.Int1 = 25 + 5 * index;
                info.Bool1 = true;
            }
            else
            {
                info.Int1 = 25 + 5 * (index-10);
                info.Bool1 = false;
            }
		}
        //===========================================================================================
		public override string GetParamName(int language, int index)
        {
			// The preset is written into info first, so reading a name also changes the current
			// settings.
			SetParam(index);
            return info.TextInt1Bool1(language, 1, 1);
		}
        //===========================================================================================
		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
            float rgb;

			int w = srcImg.Width;
			int h = srcImg.Height;

			//brightnessContrast
			brightnessContrast.info.Int1 = info.Int1;
			brightnessContrast.info.Int2 = 110;
			Bitmap bitmap = brightnessContrast.Apply(srcImg);

			//addNoise
			addNoise.info.Int1 = info.Int2;
			addNoise.Apply(ref bitmap);

			BitmapData bitmapData = Utility.LockBits(bitmap, w, h);
			// Counts the bytes past w * 4 in each row, skipped after every row.
			int offset = bitmapData.Stride - w*4;
			byte *pixel = (byte *)bitmapData.Scan0.ToPointer();

			for(int y = 0; y < h; y++)
			{
				for(int x = 0; x < w; x++)
				{
					// The luma weights 0.2125, 0.7154 and 0.0721 add up to 1, so white maps to 255
					// and the byte cast cannot overflow. The cast drops the fraction.
					rgb = 0.2125f*(*(pixel+RGB.R))+0.7154f*(*(pixel+RGB.G))+0.0721f*(*(pixel+RGB.B));
                    // The gray level scales each channel of Color2: gray 200 with the default red
                    // of 114 gives 114 * 200 / 255 = 89.
                    byte bGray = (byte)(rgb);

                    *(pixel + RGB.R) = (byte)(info.Color2.R * bGray / 255);
                    *(pixel + RGB.G) = (byte)(info.Color2.G * bGray / 255);
                    *(pixel + RGB.B) = (byte)(info.Color2.B * bGray / 255);
					pixel+=Utility.BytesPerPixel;
				}
				pixel += offset;
			}
            Utility.UnlockBits(bitmap, bitmapData);
            gaussianBlur.Apply(ref bitmap);

			if(info.Bool1)
			{
                // The background has the source's size, is filled with Color1 and is disposed
                // right after blending.
                Bitmap backgroundBitmap = MyImage.NewImage(srcImg, info.Color1);
                // ApplyBrush reads the filter's brush fields, so they are saved, set to brush 1
                // inverted for the scope blend, then restored so the user's brush choice survives.
                // The final return therefore skips a second ApplyBrush when the scope is on.
                int temp = this.brushIndex;
                bool tempBool = this.brushInvert;
                this.brushIndex = 1;
                this.brushInvert = true;
                bitmap = ApplyBrush(backgroundBitmap, bitmap);
                Utility.DisposeImage(ref backgroundBitmap);
                this.brushIndex = temp;
                this.brushInvert = tempBool;
			}

            //Watermark
            if (info.Bool3 && info.String1.Length>0)
			{
				try
				{
					// The target caption height is one fortieth of the image height but at least
					// 15 pixels: a 1200 pixel tall image gives 30.
					float pixels = Math.Max(15, bitmap.Height / 40);
					// The padding characters give the sizing call a margin around the text, which
					// is drawn without them.
					string text1 = "X" + info.String1 + "X";
                    Font f = Fonts.GetFont(info.FamilyName, info.fontStyle, bitmap.Width, 0, pixels, text1);
                    if (f != null)
                    {
                        SizeF fs = Fonts.MeasureString(f, text1);
                        // The measured line height is widened by 20 / 19. If it is at most half
                        // the target, the font is replaced by one a third of the target size.
                        // Otherwise the measured height becomes the band height used for
                        // placement.
                        float pixels2 = fs.Height * 20.0f / 19.0f;
                        if (pixels2 <= (pixels / 2.0f))
                        {
                            f = Fonts.GetFont(info.FamilyName, pixels / 3.0f, info.fontStyle, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            pixels = pixels2;
                        }
                    }

                    if (f != null)
                    {
                        Graphics g = Graphics.FromImage(bitmap);
                        // The text band sits pixels / 4 from the left and bottom edges and is
                        // pixels tall. Math.Max keeps its top and width at least 1 on very small
                        // images.
                        RectangleF r = new RectangleF(pixels / 4.0f, Math.Max(1.0f, bitmap.Height - pixels - pixels / 4.0f),
                            Math.Max(1.0f, bitmap.Width - pixels / 4.0f), pixels);

                        SolidBrush textBrush = new SolidBrush(info.Color3);
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        StringFormat format = Fonts.GetStringFormat(StringAlignment.Near, StringAlignment.Center);
                        g.DrawString(info.String1, f,
                            textBrush, r, format);
                        textBrush.Dispose();
                        textBrush = null;
                        f.Dispose();
                        f = null;
                        g.Dispose();
                        g = null;
                    }
				}//try
				catch(Exception e)
				{
					// A failure while building or drawing the caption is reported, and Apply still
					// goes on to return the image.
					MyMsgBox.ErrorBoxDev(e);
				}
			}//if addWatermark

			//No brush or brush
			return (info.Bool1) ? bitmap : ApplyBrush(srcImg, bitmap);
        }//Apply
        //===========================================================================================
	}//class
}
