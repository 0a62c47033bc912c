/*
 * Produces a poster-like graffiti look. The source, optionally converted to gray first, is
 * posterized, and a blurred copy of that posterized image is made. Each pixel of a clone of the
 * source then gets its RGB by pushing the posterized value away from the blurred one. Int1 sets
 * the posterize levels, Int2 the strength of that push and Int3 the blur; Bool1 keeps the
 * posterized hue and saturation and takes only the new lightness, and Bool2 converts to gray
 * first. SetParam and GetParamName map a preset index onto Int1 alone.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Simple parallel graffiti style
    /// </summary>
    public class Graffiti : Filter
    {
        /// <summary>
        /// Initialize filter
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.Graffiti;
            info.Initialize(
                effectType,
                false, // apply image
                false,
                true,
                new IntParameter(LanguageItem.UTILS_LEVELS, 80, 1, 128, LanguageItem.PARAM, ""),
                new IntParameter(LanguageItem.UTILS_EXPOSED, 60, 0, 100, LanguageItem.SATURATION_LEVEL, ""),
                new IntParameter(LanguageItem.PARAM_BLUR, 140, 5, 200, LanguageItem.BLUR_LEVEL, ""),
                null,
                new BoolParameter(LanguageItem.UTILS_COLOR, false, LanguageItem.UTILS_COLORFUL),
                new BoolParameter(LanguageItem.PARAM_GRAY_SCALE, false, LanguageItem.PARAM_CONVERT_TO),
                null,
                null,
                null,
                null,
                null,
                null);
        }
        /// <summary>
        /// Init random values
        /// </summary>
        public override void RandomValues()
        {
            info.Int1 = Utility.Rand(rand, 1, 128);
            info.Int2 = Utility.Rand(rand, 101);
            info.Int3 = Utility.Rand(rand, 5, 196);
            info.Bool1 = Utility.Rand(rand, 2) == 0;
            info.Bool2 = Utility.Rand(rand, 100) < 25;
        }
        /// <summary>
        /// Clones the filter parameters
        /// </summary>
        /// <returns>Cloned filter</returns>
        public override IFilter Clone()
        {
            return base.Clone(new Graffiti());
        }
        /// <summary>
        /// Gets the parameter number
        /// </summary>
        /// <returns></returns>
        public override int GetParamCount()
        {
            return 20;
        }
        /// <summary>
        /// Sets parameter
        /// </summary>
        /// <param name="index">Index</param>
        public override void SetParam(int index)
        {
            // Index 0 gives 5 levels and index 19, the last of the twenty presets, gives 100,
            // which is inside the 1..128 range of Int1.
            info.Int1 = 5 + 5 * index;
        }
        /// <summary>
        /// Gets the parameter name
        /// </summary>
        /// <param name="language"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public override string GetParamName(int language, int index)
        {
            // The name is produced by writing the preset into info first, so asking for a name
            // also changes this filter's Int1.
            SetParam(index);
            return info.TextInt1(language);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public Graffiti() { Init(); }

        /// <summary>
        /// Apply the filter to a bitmap
        /// </summary>
        /// <param name="srcImg">Original image</param>
        /// <returns>Processed image</returns>
        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            Posterize posterize = new Posterize(info.Int1);
            Bitmap img;

            // With Bool2 set, the gray image is posterized and then disposed right away; only the
            // posterized result is kept.
            if (info.Bool2)
            {
                Grayscale grayscale = new Grayscale();

                Bitmap img2 = grayscale.Apply(srcImg);
                img = posterize.Apply(img2);
                Utility.DisposeImage(ref img2);
            }
            else
                img = posterize.Apply(srcImg);

            // The blur runs on the posterized image, so the difference computed below is largest
            // along its hard color boundaries.
            GaussianBlur blur = new GaussianBlur(info.Int3);
            Bitmap img2Blur = blur.Apply(img);

            // All three bitmaps are locked with the source size, which requires posterize,
            // grayscale and blur to return images of that size.
            int Width = srcImg.Width;
            int Height = srcImg.Height;

            // Work on a copy - Is not working the same source:(
            Bitmap orgImg = (Bitmap)srcImg.Clone();

            // Access new image bytes
            BitmapData destImgData = Utility.LockBits(orgImg, Width, Height);

            // Prepare access to the bitmap data
            BitmapData src1ImgData = img2Blur.LockBits(new Rectangle(0, 0, Width, Height), 
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData src2ImgData = img.LockBits(new Rectangle(0, 0, Width, Height), 
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // This is the row padding after Width*4 bytes. It is taken from the posterized
            // bitmap's stride and added to all three pointers, which relies on the three 32-bit
            // buffers sharing one stride.
            int offset = (src2ImgData.Stride - Width * 4);
            byte r, g, b;
            int exposure = info.Int2;

            unsafe
            {
                byte* blurred = (byte*)src1ImgData.Scan0.ToPointer();
                byte* posterized = (byte*)src2ImgData.Scan0.ToPointer();
                byte* pDest = (byte*)destImgData.Scan0.ToPointer();

                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        // The result is p + exposure/10 * (p - b). Example: exposure 60,
                        // posterized 200 and blurred 150 give (70*200 - 60*150)/10 = 500, which is
                        // clamped to 255; exposure 0 leaves the posterized value unchanged.
                        r = Utility.ClampToByte((((exposure + 10) * posterized[R]) - (exposure * blurred[R])) / 10);
                        g = Utility.ClampToByte((((exposure + 10) * posterized[G]) - (exposure * blurred[G])) / 10);
                        b = Utility.ClampToByte((((exposure + 10) * posterized[B]) - (exposure * blurred[B])) / 10);
                        if (info.Bool1)
                        {
                            // Color mode keeps the hue and saturation of the posterized pixel and
                            // takes only the lightness of the boosted r, g, b.
                            ColorSpace.HSL hsl = ColorSpace.ColorSpaceConverter.RGB2HSL(posterized[R], posterized[G], posterized[B]);
                            hsl.L = ColorSpace.ColorSpaceConverter.RGB2HSL(r, g, b).L;
                            RGB rgb = ColorSpace.ColorSpaceConverter.HSL2RGB(hsl);

                            pDest[R] = rgb.Red;
                            pDest[G] = rgb.Green;
                            pDest[B] = rgb.Blue;
                        }
                        else
                        {
                            // Only the R, G and B bytes are written in either branch, so each
                            // pixel keeps the alpha of the source clone.
                            pDest[R] = r;
                            pDest[G] = g;
                            pDest[B] = b;
                        }

                        // increment pointers
                        posterized += 4;
                        blurred += 4;
                        pDest += 4;
                    }
                    posterized += offset;
                    blurred += offset;
                    pDest += offset;
                }
            }

            // Unlock bitmap
            img2Blur.UnlockBits(src1ImgData);
            Utility.UnlockBits(orgImg, destImgData);
            img.UnlockBits(src2ImgData);

            Utility.DisposeImage(ref img2Blur);
            Utility.DisposeImage(ref img);


            // The blurred and posterized intermediates are already disposed, and the filled clone
            // goes to ApplyBrush together with the source.
            return ApplyBrush(srcImg, orgImg);
        }
    }
}
