using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// This class is used to horizontally shift the pixels of an image 
    /// according to given parameters.
    /// </summary>
    public class Shift : Filter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Shift() { Init(); }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="horizontal">horizontal shift amount</param>
        /// <param name="vertical">vertical shift amount</param>
        public Shift(int horizontal, int vertical)
        {
            Init();
            info.Int1 = horizontal;
            info.Int2 = vertical;
        }
        /// <summary>
        /// Inits the class
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.Shift;
            info.Initialize(
                effectType,
                false,
                false,
                true,
                new IntParameter(LanguageItem.PARAM_SHIFT, 20, 0, 500, LanguageItem.UNIT_SPACE, "px"),
                new IntParameter(LanguageItem.PARAM_FREQUENCY, 4, 1, 100, LanguageItem.UNIT_HIGH, "px"));
        }
        /// <summary>
        /// Clones the filter parameters
        /// </summary>
        /// <returns>Cloned filter</returns>
        public override IFilter Clone()
        {
            return base.Clone(new Shift());
        }
        /// <summary>
        /// Gets the parameter number
        /// </summary>
        /// <returns></returns>
        public override int GetParamCount()
        {
            // Preset index i gives a shift of 2+2i pixels and a band height of 1+i rows.
            return 16;
        }
        /// <summary>
        /// Sets parameter
        /// </summary>
        /// <param name="index">Index</param>
        public override void SetParam(int index)
        {
            info.Int1 = 2 + 2 * index;
            info.Int2 = 1 + index;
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
            int horizontal = info.Int1;
            int vertical = info.Int2;

            // Speed
            if (horizontal == 0)
                return (Bitmap)srcImg.Clone();

            int Width = srcImg.Width;
            int Height = srcImg.Height;

            #region Built points array

            Point[,] mask = new Point[Width, Height];
            
            int tx;
            for (int y = 0; y < Height; y++)
            {
                // set direction
                int h = ((y / vertical) % 2 == 0) ? horizontal : -horizontal;
                
                // build points
                for (int x = 0; x < Width; x++)
                {
                    tx = (x + h) % Width;
                    
                    // The shift wraps around the row. The remainder above keeps tx within one
                    // image width, so the corrections below bring it into range.
                    if (tx < 0)
                        tx = Width + tx;
                    if (tx > Width - 1)
                        tx = tx - Width;

                    mask[x, y].X = tx;
                    mask[x, y].Y = y;
                }
            }

            #endregion

            // Apply mask
            return ApplyBrush(srcImg, Deform.OffsetFilterAbs(srcImg, mask));
        }
    }
}
