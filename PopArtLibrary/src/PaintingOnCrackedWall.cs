/*
 * Makes the picture look painted on a cracked surface. The source runs through RedGreenBlue,
 * BrightnessContrast and HSLCorrection with fixed settings. One of three crack textures, stretched
 * to full size, is then drawn over it, and the result is sharpened and passed to ApplyBrush. Each
 * texture is loaded from a file on first use, processed by TransparencyFromColor, and cached per
 * instance together with a turned copy for portrait images.
 */
using FotoviewLibrary;
using System.Drawing;

namespace PopArtLibrary
{
    public class PaintingOnCrackedWall : Filter
    {
        public override void Init()
        {
            effectType = EffectType.PaintingOnCrackedWall;
            // Only List1 is exposed: the crack style, with values 0 to 2.
            info.Initialize(effectType, true, false, false,
                null,
                null,
                null,
                new ListParameter(LanguageItem.Crack, 0, 0, 2, LanguageItem.Style, "")
                );
        }


        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            return Clone(new PaintingOnCrackedWall());
        }

        /// <summary>
        /// Caches indexed by List1 that hold textures for the lifetime of the filter instance.
        /// There are four slots, but only 0 to 2 are ever loaded.
        /// </summary>
        private Bitmap[] crackImg = new Bitmap[4];
        private Bitmap[] crackImg_rotated = new Bitmap[4];
        /// <summary>
        /// The helper filters are reused between calls and reconfigured before each use.
        /// </summary>
        private TransparencyFromColor transparencyFromColor = new TransparencyFromColor();
        private RedGreenBlue redGreenBlue = new RedGreenBlue();
        private BrightnessContrast brightnessContrast = new BrightnessContrast();
        private HSLCorrection hslCorrection = new HSLCorrection();
        private UnsharpMask unsharpMask = new UnsharpMask(EffectType.UnsharpMask);

        public PaintingOnCrackedWall()
        {
            Init();
        }


        public override int GetParamCount()
        {
            return 3;
        }
        public override int GetParamMainIndex()
        {
            return 1;
        }
        public override void SetParam(int index)
        {
            // Presets simply select crack style 0, 1 or 2.
            info.List1 = index;
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index); return info.TextList1(language);
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            int ix = info.List1;
            //get crack picture
            if (crackImg[ix] == null)
            {
                // Loaded once per style; later calls reuse the cached bitmap.
                if (ix == 0) //cracked_mud_1.jpg
                    crackImg[ix] = MyImage.FromFile(FullPath("\\Resources\\Cracks\\cracked_mud_1.jpg"));
                else if (ix == 1)//cracked_mud_2.jpg
                    crackImg[ix] = MyImage.FromFile(FullPath("\\Resources\\Cracks\\cracked_mud_2.jpg"));
                else if (ix == 2)//cracked_mud_3.jpg
                    crackImg[ix] = MyImage.FromFile(FullPath("\\Resources\\Cracks\\cracked_mud_3.jpg"));

                if (crackImg[ix] != null)
                {
                    // The texture is processed in place before caching, so the cached copy is
                    // already the processed one.
                    transparencyFromColor.info.Bool2 = true; // predictive
                    transparencyFromColor.Apply(ref crackImg[ix]);
                }
            }
            // When the slot stays empty, as for List1 3, an unchanged copy is returned.
            if (crackImg[ix] == null)
                return (Bitmap)srcImg.Clone();

            redGreenBlue.info.Int1 = 5;
            redGreenBlue.info.Int2 = 0;
            redGreenBlue.info.Int3 = -20;
            // redGreenBlue returns a new bitmap, so srcImg is not modified; the next two filters
            // adjust that bitmap in place.
            Bitmap dstImg = redGreenBlue.Apply(srcImg);
            brightnessContrast.info.Int1 = 5;
            brightnessContrast.info.Int2 = 140;
            brightnessContrast.Apply(ref dstImg);
            hslCorrection.info.Int1 = 0;
            hslCorrection.info.Int2 = 10;
            hslCorrection.info.Int3 = 0;
            hslCorrection.Apply(ref dstImg);

            Graphics g = Graphics.FromImage(dstImg);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // A landscape crack texture on a portrait image is turned 90 degrees before
            // stretching, and the turned copy is cached per style as well.
            if (crackImg[ix].Width > crackImg[ix].Height && dstImg.Width < dstImg.Height)
            {
                if (crackImg_rotated[ix] == null)
                {
                    crackImg_rotated[ix] = (Bitmap)crackImg[ix].Clone();
                    crackImg_rotated[ix].RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                g.DrawImage(crackImg_rotated[ix], new Rectangle(0, 0, dstImg.Width, dstImg.Height), 0, 0, crackImg_rotated[ix].Width, crackImg_rotated[ix].Height, GraphicsUnit.Pixel);
            }
            else
                g.DrawImage(crackImg[ix], new Rectangle(0, 0, dstImg.Width, dstImg.Height), 0, 0, crackImg[ix].Width, crackImg[ix].Height, GraphicsUnit.Pixel);
            g.Dispose(); g = null;

            unsharpMask.info.Int1 = 5;
            unsharpMask.info.Int2 = 5;
            unsharpMask.info.Int3 = 0;
            unsharpMask.info.Bool1 = false;
            // Fixed sharpening is applied in place before ApplyBrush combines the result with the
            // source.
            unsharpMask.Apply(ref dstImg);
            return ApplyBrush(srcImg, dstImg);
        }
    }
}
