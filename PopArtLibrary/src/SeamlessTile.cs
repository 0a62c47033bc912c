using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Set the left and right image edijE near to each other
    /// </summary>
    public class SeamlessTile : Filter
    {
        /// <summary>
        /// Rebuilt offset for access
        /// </summary>
        private Offset offset = new Offset();

        /// <summary>
        /// Initialize filter
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.SeamlessTile;
            info.Initialize(
                effectType,
                false, // apply image
                false,
                true,
                new IntParameter(LanguageItem.PARAM_HORIZONTAL_MATCH, 20, 0, 50, LanguageItem.UNIT_SPACE, "%"),
                new IntParameter(LanguageItem.PARAM_VERTICAL_MATCH, 20, 0, 50, LanguageItem.UNIT_HIGH, "%"));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SeamlessTile()
        {
            Init();
        }

        /// <summary>
        /// Clones the filter parameters
        /// </summary>
        /// <returns>Cloned filter</returns>
        public override IFilter Clone()
        {
            return base.Clone(new SeamlessTile());
        }

        /// <summary>
        /// Gets the parameter number
        /// </summary>
        /// <returns></returns>
        public override int GetParamCount()
        {
            // This is the number of preset steps offered through SetParam.
            return 20;
        }
        /// <summary>
        /// Sets parameter
        /// </summary>
        /// <param name="index">Index</param>
        public override void SetParam(int index)
        {
            // Both match widths are set to the same value. Preset index 0 gives 10% and index 19
            // gives 48%, which stays inside the 0 to 50 range.
            info.Int1 = info.Int2 = 10 + 2 * index;
        }
        /// <summary>
        /// Gets the parameter name
        /// </summary>
        /// <param name="language"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt12(language);
        }

        /// <summary>
        /// Apply the filter to a bitmap
        /// </summary>
        /// <param name="srcImg">Original image</param>
        /// <returns>Processed image</returns>
        public override Bitmap Apply(Bitmap srcImg)
        {
            // The horizontal pass runs first. The image is then turned by 270 degrees so the same
            // routine blends the top and bottom edges, and it is turned back by 90 degrees
            // afterwards.
            Bitmap img = ApplyHorizontal(srcImg, info.Int1);
            img.RotateFlip(RotateFlipType.Rotate270FlipNone);
            Bitmap result = ApplyHorizontal(img, info.Int2);
            result.RotateFlip(RotateFlipType.Rotate90FlipNone);
            Utility.DisposeImage(ref img);

            // Returns the blended result; srcImg itself is not changed.
            return ApplyBrush(srcImg, result);
        }

        /// <summary>
        /// Apply fadeout transition on horizontal axis
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="slice"></param>
        /// <returns></returns>
        public unsafe Bitmap ApplyHorizontal(Bitmap srcImg, int slice)
        {
            // no edges
            if (slice == 0)
                return (Bitmap)srcImg.Clone();

            int width = srcImg.Width;
            int height = srcImg.Height;

            // w is the width of the right-hand strip that gets blended onto the left edge.
            // Example: width 400 at 20% gives w = 80 and w2 = 320, so the result is 80 pixels
            // narrower than the source.
            int w = width * slice / 100;
            int w2 = width - w;

            Bitmap img = MyImage.Clone(srcImg, new Rectangle(0, 0, w2, height));
            Bitmap bl = MyImage.Clone(srcImg, new Rectangle(w2, 0, w, height));

            // Access image bytes
            BitmapData srcBL = img.LockBits(new Rectangle(0, 0, w2, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            BitmapData srcTL = bl.LockBits(new Rectangle(0, 0, w, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            unsafe
            {
                byte* ptTL = (byte*)srcTL.Scan0.ToPointer();
                byte* ptBL = (byte*)srcBL.Scan0.ToPointer();

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        // Both images are read as 32bpp ARGB, 4 bytes per pixel. Row offsets use
                        // each image's own stride because the two widths differ.
                        byte* p1 = ptTL + y * srcTL.Stride + 4 * x;
                        byte* p2 = ptBL + y * srcBL.Stride + 4 * x;

                        // RGB values
                        p2[3] = (byte)((x * p2[3] + (w - x) * p1[3]) / w);
                        p2[2] = (byte)((x * p2[2] + (w - x) * p1[2]) / w);
                        p2[1] = (byte)((x * p2[1] + (w - x) * p1[1]) / w);
                        p2[0] = (byte)((x * p2[0] + (w - x) * p1[0]) / w);
                    }
                }
            }

            Utility.UnlockBits(img, srcBL);
            bl.UnlockBits(srcTL);
            Utility.DisposeImage(ref bl);

            // Shifts the image sideways so the blended seam moves away from the border. For
            // example, slice 20 sets the offset value to 90.
            offset.info.Int1 = 100 - (slice / 2);
            offset.Apply(ref img);

            return img;
        }
    }
}
