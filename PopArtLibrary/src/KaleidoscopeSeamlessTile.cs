using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Class to set the left and right image edijE near to each other
    /// with big kaleidoscopes
    /// </summary>
    public class KaleidoscopeSeamlessTile : Filter
    {
        /// <summary>
        /// Initialize filter
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.KaleidoscopeSeamlessTile;
            info.Initialize(
                effectType,
                false, // apply image
                false,
                true,
                new IntParameter(LanguageItem.PARAM_RESIZE, 50, 0, 100, LanguageItem.UNIT_RESIZE, "%"),
                null,
                null,
                null,
                new BoolParameter(LanguageItem.UTILS_VERTICAL, false, LanguageItem.UTILS_UL),
                new BoolParameter(LanguageItem.PARAM_KALEIDOSCOPE_120, false, LanguageItem.PARAM_60),
                null,
                null,
                null,
                null,
                null,
                null);
        }
        
        /// <summary>
        /// Rebuilt Kaleidoscope60 for access
        /// </summary>
        private Kaleidoscope60 kaleidoscope60 = new Kaleidoscope60();
        /// <summary>
        /// Rebuilt KaleidoscopeDouble for access
        /// </summary>
        private KaleidoscopeDouble kaleidoscopeDouble = new KaleidoscopeDouble();

        
        /// <summary>
        /// Constructor
        /// </summary>
        public KaleidoscopeSeamlessTile()
        {
            Init();
        }

        /// <summary>
        /// Clones the filter parameters
        /// </summary>
        /// <returns>Cloned filter</returns>
        public override IFilter Clone()
        {
            return base.Clone(new KaleidoscopeSeamlessTile());
        }

        /// <summary>
        /// Gets the parameter number
        /// </summary>
        /// <returns></returns>
        public override int GetParamCount()
        {
            // Indices 0 to 19 use Bool1 = false and indices 20 to 39 use Bool1 = true, with the
            // resize value stepping by 5 from 0 to 95.
            return 40;
        }
        /// <summary>
        /// Sets parameter
        /// </summary>
        /// <param name="index">Index</param>
        public override void SetParam(int index)
        {
            if (index < 20)
            {
                info.Int1 = 5 * index;
                info.Bool1 = false;
            }
            else
            {
                info.Int1 = 5 * (index - 20);
                info.Bool1 = true;
            }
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
            return info.TextInt1Bool1(language, 1, 1);
        }

        

        /// <summary>
        /// Apply the filter to a bitmap
        /// </summary>
        /// <param name="srcImg">Original image</param>
        /// <returns>Processed image</returns>
        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap kaleidoscope;
            // Bool2 chooses the 120 degree (double) kaleidoscope; otherwise the 60 degree one is
            // used. Both are forced to the seamless-tile setting with Bool3 = true.
            if (info.Bool2)
            {
                kaleidoscopeDouble.info.Int1 = info.Int1;
                kaleidoscopeDouble.info.Int2 = info.Int1;
                kaleidoscopeDouble.info.Bool1 = info.Bool1;
                kaleidoscopeDouble.info.Bool2 = false;
                kaleidoscopeDouble.info.Bool3 = true;
                kaleidoscope = kaleidoscopeDouble.ApplySeamlessTile(srcImg);
            }
            else
            {
                kaleidoscope60.info.Int1 = info.Int1;
                kaleidoscope60.info.Bool1 = info.Bool1;
                kaleidoscope60.info.Bool2 = false;
                kaleidoscope60.info.Bool3 = true;
                kaleidoscope = kaleidoscope60.ApplySeamlessTile(srcImg);
            }

            // Two pixels are trimmed from each dimension so that the edge rows do not repeat at
            // the joins. Math.Max keeps the size at least 1 for very small results.
            int w = Math.Max(1, kaleidoscope.Width - 2);
            int h = Math.Max(1, kaleidoscope.Height - 2);

            // The canvas is 1.5 times the trimmed width. It is filled with a colour taken from
            // inside the kaleidoscope so any gaps are not left empty.
            Bitmap img = MyImage.NewImage(srcImg, w + (w / 2), h, kaleidoscope.GetPixel(w / 4, h / 4));

            Graphics g = Graphics.FromImage(img);

            // set high speed
            g.SmoothingMode = SmoothingMode.None;

            // Four copies shifted by half a tile cover the corners, and the fifth copy, offset by
            // a quarter width, is drawn last on top. The drawing order decides which copy shows
            // where they overlap.
            g.DrawImage(kaleidoscope, -w / 2, -h / 2);
            g.DrawImage(kaleidoscope, w, -h / 2);
            g.DrawImage(kaleidoscope, -w / 2, h / 2);
            g.DrawImage(kaleidoscope, w, h / 2);
            g.DrawImage(kaleidoscope, w / 4, 0);

            g.Dispose();
            g = null;
            Utility.DisposeImage(ref kaleidoscope);

            return ApplyBrush(srcImg, img);
        }
    }
}
