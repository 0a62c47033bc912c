/*
 * Pulls each pixel's colour toward an image-wide average and raises its saturation, both most
 * strongly near the centre. Pixels close to the mean colour also get a larger pull.
 * MyGraphics.Mean supplies six values: the first three measure a pixel's distance from the
 * average, and the last three are the colour it is blended toward. All writes go to a clone, in
 * place, so srcImg is not changed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
    public class HealingBrush : Filter
    {

        #region IFilter Membres

        public override void Init()
        {
            effectType = EffectType.HealingBrush;

            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.ePower, 50, 0, 100, LanguageItem.eIndex, "")
                );
        }

        public override IFilter Clone()
        {
            return Clone(new HealingBrush());
        }
        
        #endregion

        #region Constructeur
        public HealingBrush()
        {
            Init();
        }

        #endregion

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
        {
            // Power 0 returns an unchanged copy and skips the pixel loop.
            if (info.Int1 == 0)
            {
                return (Bitmap)srcImg.Clone();
            }

            double[] mean = FotoviewLibrary.MyGraphics.Mean(srcImg);
            double avgR = mean[0];
            double avgG = mean[1];
            double avgB = mean[2];
            double avgRC = mean[3];
            double avgGC = mean[4];
            double avgBC = mean[5];

            Bitmap dstImg = (Bitmap)srcImg.Clone();
            int width = dstImg.Width;
            int height = dstImg.Height;

            BitmapData bitmapData = Utility.LockBits(dstImg, width, height);
            int offset = bitmapData.Stride - width * 4;
            unsafe
            {
                byte* source = (byte*)bitmapData.Scan0.ToPointer();

                double cx = width / 2.0;
                double cy = height / 2.0;

                // centering falls linearly from 1 at the centre to 0 at distance max(cx, cy).
                // Corners lie farther out than that, so they get no blend and no saturation boost.
                double maxLength = Math.Max(cx, cy);

                for (int y = 0; y < height; y++)
                {
                    double dy = y - cy;

                    for (int x = 0; x < width; x++)
                    {
                        double dx = x - cx;

                        double length = MyMath.Pythagoras(dx, dy);

                        double centering = Math.Max(0, 1 - length / maxLength);

                        // dist is the square root of the mean absolute channel difference. When
                        // every channel is within 16, it is rooted once more: differences of 9, 9
                        // and 9 give 3, then about 1.73.
                        double dist = Math.Sqrt((Math.Abs(source[R] - avgR) + Math.Abs(source[G] - avgG) + Math.Abs(source[B] - avgB)) / 3.0);

                        if (Math.Abs(source[R] - avgR) <= 16 && Math.Abs(source[G] - avgG) <= 16 && Math.Abs(source[B] - avgB) <= 16)
                        {
                            dist = Math.Sqrt(dist);
                        }

                        // At the default power of 50 the centre weight becomes 2. coef weights the
                        // target colour against the pixel: a red of 200 with avgRC 100 and coef 1
                        // becomes 150, and the byte cast drops any fraction.
                        centering = centering * info.Int1 / 25.0;
                        double coef = centering * dist;

                        source[R] = (byte)((source[R] + avgRC * coef) / (1.0 + coef));
                        source[G] = (byte)((source[G] + avgGC * coef) / (1.0 + coef));
                        source[B] = (byte)((source[B] + avgBC * coef) / (1.0 + coef));

                        HSB hsb = ColorSpaceConverter.RGB2HSB(source[R], source[G], source[B]);

                        // Saturation grows by centering percent, which is 2% at the centre for
                        // power 50; no clamp is applied here.
                        hsb.S = hsb.S * (1.0 + 0.01 * centering);

                        Color c = ColorSpaceConverter.HSB2RGB(hsb);

                        source[R] = c.R;
                        source[G] = c.G;
                        source[B] = c.B;

                        source += 4;
                    }

                    source += offset;
                }
            }

            Utility.UnlockBits(dstImg, bitmapData);

            return dstImg;
        }

        #endregion
    }
}
