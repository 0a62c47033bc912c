/*
 * Turns the image into a folded strip. The picture is placed on a taller canvas, every column is
 * shifted vertically by a zigzag offset that rises and falls across Int1 equal folds, and each
 * fold can be shaded from half brightness to full. Int2 is the shift depth as a percentage of the
 * height and Bool2 switches the shading. Bool1 keeps the deformed result as it is instead of
 * compositing it onto a Color1 image. The result goes through ApplyBrush with the source.
 */
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
    public class Fold : Filter
    {
        public override void Init()
        {
            effectType = EffectType.Fold;
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.NumberOfFolds, 4, 0, 100, LanguageItem.Pixel, ""),
                new IntParameter(LanguageItem.Size, 10, 0, 100, LanguageItem.PercentSign, "%"),
                new BoolParameter(LanguageItem.Transparent, false, LanguageItem.Info3),
                new BoolParameter(LanguageItem.AntiAliasing, true, LanguageItem.Antialiasing),
                new ColorParameter(LanguageItem.AdditionalBorderColor, Color.White, LanguageItem.Color),
                null
                );
        }


        public override void RandomValues()
        {
            // Random fold count and depth; shading is on unless Utility.Rand(rand, 4) returns 0.
            info.Int1 = Utility.Rand(rand, 1, 25);
            info.Int2 = Utility.Rand(rand, 1, 25);
            info.Bool2 = (Utility.Rand(rand, 4) != 0);
            info.Color1 = ColorSpace.PMS.RandomColor(rand, false);
        }

        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            return Clone(new Fold());
        }


        public override int GetParamCount()
        {
            return 12;
        }
        public override void SetParam(int index)
        {
            // Presets 0 to 11 give 4 to 15 folds at a fixed 10% depth.
            info.Int1 = 4 + index;
            info.Int2 = 10;
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index); return info.TextInt12(language);
        }

        public Fold()
        {
            Init();
        }

        public Fold(int count, int size, bool transparent)
        {
            Init();
            info.Int1 = count;
            info.Int2 = size;
            info.Bool1 = transparent;
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            //check params
            if (info.Int1 == 0 || info.Int2 == 0)
                return (Bitmap)srcImg.Clone();

            //params
            int width = srcImg.Width;
            int height = srcImg.Height;
            // Maximum vertical shift in pixels: a height of 1000 at 10% gives 100, and the canvas
            // grows by that much.
            double offsetLimit = ((double)height) * ((double)info.Int2) / 100.0;
            // Integer fold width: 800 wide with 4 folds gives 200. Any columns past Int1 *
            // foldWidth start a further partial fold.
            int foldWidth = width / info.Int1;

            //image
            Bitmap dstImg = MyImage.NewImage(srcImg, width, height + (int)offsetLimit);
            Graphics g = Graphics.FromImage(dstImg);
            // The source is drawn unscaled at the top, and the added strip is left below it.
            g.DrawImage(srcImg, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
            g.Dispose(); g = null;

            //rotate (using correct height)
            height = dstImg.Height;
            double[,,] displacement = new double[width, height, 2];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // x is kept and y is reduced by a per-column offset. In even folds the offset
                    // falls from offsetLimit toward 0 across the fold, and in odd folds it climbs
                    // back, so neighbouring folds meet. With foldWidth 200 and offsetLimit 100, x
                    // 50 gets 75 and x 250 gets 25.
                    displacement[x, y, 0] = x;
                    int tmp = x % foldWidth;
                    if ((x / foldWidth) % 2 == 1)
                        displacement[x, y, 1] = y - (tmp * offsetLimit / (foldWidth));
                    else
                        displacement[x, y, 1] = y - (((foldWidth - tmp)) * offsetLimit / (foldWidth));
                }
            }
            // The deformed image is a new bitmap, so the padded canvas can be released.
            Bitmap rotated = Deform.OffsetFilterAntiAlias(dstImg, displacement, true);
            Utility.DisposeImage(ref dstImg);

            //highlights
            if (info.Bool2)
            {
                BitmapData dstData = Utility.LockBits(rotated, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                // Row padding in bytes for the 4-byte-per-pixel lock, skipped after each row.
                int offset = dstData.Stride - width * 4;
                unsafe
                {
                    byte* dst = (byte*)dstData.Scan0.ToPointer();

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            int tmp = x % foldWidth;
                            double alpha = 0;
                            // Shading runs opposite to the shift and is darkest where the offset
                            // is largest. The 0..1 ramp becomes 0.5..1, so tmp 0 in an even fold
                            // halves R, G and B. Alpha is untouched.
                            if ((x / foldWidth) % 2 == 0)
                                alpha = ((double)tmp) / ((double)foldWidth);
                            else
                                alpha = ((double)((foldWidth - tmp))) / ((double)foldWidth);
                            alpha = (1.0 + alpha) / 2.0;

                            dst[2] = (byte)(alpha * dst[2]);
                            dst[1] = (byte)(alpha * dst[1]);
                            dst[0] = (byte)(alpha * dst[0]);
                            dst += 4;
                        }
                        dst += offset;
                    }
                }
                Utility.UnlockBits(rotated, dstData);
            }

            //extend?
            if (!info.Bool1)
            {
                // With Bool1 off, rotated is drawn over a new image that MyImage.NewImage builds
                // from it with Color1, and that image replaces it.
                dstImg = MyImage.NewImage(rotated, info.Color1);
                g = Graphics.FromImage(dstImg);
                g.DrawImage(rotated, new Rectangle(0, 0, dstImg.Width, dstImg.Height), 0, 0, rotated.Width, rotated.Height, GraphicsUnit.Pixel);
                g.Dispose(); g = null;
                Utility.DisposeImage(ref rotated);
                rotated = dstImg;
            }

            return ApplyBrush(srcImg, rotated);
        }
    }
}
