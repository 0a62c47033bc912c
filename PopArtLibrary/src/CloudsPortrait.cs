/*
 * Builds a portrait over a vertical two-colour gradient. Apply paints the gradient, then
 * thresholds the source into a mask, may invert it, and blurs it. It renders clouds from the
 * source with this filter's speed, threshold and colours, hands both images to
 * MyImage.MakeTransparent, and draws the mask over the gradient before the base ApplyBrush. The
 * helper filters are fields, so they are reused on every call and their info is overwritten each
 * time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class CloudsPortrait : Filter
    {

        #region IFilter Membres

        public override void Init()
        {
            effectType = EffectType.CloudsPortrait;

            info.Initialize(effectType, false, false, true, 
                new IntParameter(LanguageItem.eSpeed, 250, 2, 2000, LanguageItem.eDuration, "px"),
                new IntParameter(LanguageItem.eCloudsThreshold, 50, 0, 100, LanguageItem.ePercent, ""),
                null, null,
                new BoolParameter(LanguageItem.eReverse, false, LanguageItem.eSwap),
                null, null,
                new ColorParameter(LanguageItem.eCloudsBackground, Color.FromArgb(57,93,158), LanguageItem.eColor1), 
                new ColorParameter(LanguageItem.eCenter, Color.FromArgb(103,173,240), LanguageItem.eColor2),
                new ColorParameter(LanguageItem.eColor, Color.FromArgb(235,245,250), LanguageItem.eColor3), 
                null, null);                                     
        }

        public override IFilter Clone()
        {
            return Clone(new CloudsPortrait());
        }

        Clouds clouds = new Clouds(EffectType.Clouds);        
        GaussianBlur gaussianBlur = new GaussianBlur(60);
        Threshold threshold = new Threshold();
        Invert invert = new Invert();

        #endregion

        #region Constructeur
        public CloudsPortrait()
        {
            Init();
        }

        public override int GetParamCount()
        {
            return 24;
        }

        public override int GetParamMainIndex()
        {
            return 0;
        }

        /// <summary>
        /// Presets 0–11 raise Int1 from 180 to 290 and Int2 from 40 to 62. Presets 12–23 turn Bool1
        /// on and count down from 180 and 40, so index 23 gives Int1 70 and Int2 18.
        /// </summary>
        public override void SetParam(int index)
        {
            if (index < 12)
            {
                info.Int1 = 180 + 10 * index;
                info.Int2 = 40 + 2 * index;
                info.Bool1 = false;
            }
            else
            {
                info.Int1 = 180 + 10 * (12 - index);
                info.Int2 = 40 + 2 * (12 - index);
                info.Bool1 = true;
            }
        }

        /// <summary>
        /// SetParam runs first, so naming a preset also leaves info holding that preset's values.
        /// </summary>
        public override string GetParamName(int language, int index)
        {
            SetParam(index);

            return info.TextInt2Bool1(language, 1, 2, 1);
        }

        #endregion

        #region Apply

        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap dstImg = MyImage.NewImage(srcImg, info.Color1);

            int w = dstImg.Width;
            int h = dstImg.Height;

            BitmapData bitmapData = Utility.LockBits(dstImg, w, h);
            // These are the padding bytes after each row's w*4 pixel bytes; adding them at the end
            // of a row puts the pointer at the next row's start.
            int offset = bitmapData.Stride - w * 4;
            unsafe
            {
                byte* x = (byte*)bitmapData.Scan0.ToPointer();

                for (int y = 0; y < h; y++)
                {
                    for (int i = 0; i < w; i++)
                    {
                        // frac runs from 0 on the top row to (h-1)/h on the last, so the bottom
                        // row stops just short of Color2. Only R, G and B are written; alpha stays
                        // as NewImage set it.
                        double frac = (double)y / h;

                        x[R] = Utility.ClampToByte(Lerp(info.Color1.R, info.Color2.R, frac));
                        x[G] = Utility.ClampToByte(Lerp(info.Color1.G, info.Color2.G, frac));
                        x[B] = Utility.ClampToByte(Lerp(info.Color1.B, info.Color2.B, frac));
                        x += 4;
                    }

                    x += offset;
                }
            }

            Utility.UnlockBits(dstImg, bitmapData);                    

            Bitmap tmp = threshold.Apply(srcImg);

            // With Bool1 false the threshold mask is inverted; with Bool1 true it is used as it
            // is.
            if (info.Bool1 == false)
            {
                invert.Apply(ref tmp);
            }

            // The blur strength is forced to 50 on every call, whatever value it held before.
            gaussianBlur.info.Int1 = 50;
            gaussianBlur.Apply(ref tmp);
            

            clouds.info.Int1 = info.Int1;
            clouds.info.Int2 = info.Int2;
            clouds.info.Color1 = info.Color1;
            clouds.info.Color2 = info.Color2;
            clouds.info.Color3 = info.Color3;

            Bitmap clouds2 = clouds.Apply(srcImg);            

            // tmp is the image drawn after this call; clouds2 is only passed in here and then
            // disposed.
            MyImage.MakeTransparent(clouds2, tmp);                    
            
            Graphics g = Graphics.FromImage(dstImg);
            g.DrawImage(tmp, 0, 0);            
            g.Dispose();
            g = null;

            Utility.DisposeImage(ref tmp);
            
            Utility.DisposeImage(ref clouds2);            

            return ApplyBrush(srcImg, dstImg);                       
        }

        /// <summary>
        /// Linear interpolation: from 57 to 103 at frac 0.5 gives 80, the red halfway between the
        /// default Color1 and Color2.
        /// </summary>
        private double Lerp(double from, double to, double frac) 
        {
            return from + frac * (to - from);
        }

        #endregion
    }
}
