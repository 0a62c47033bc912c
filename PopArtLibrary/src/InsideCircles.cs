/*
 * Surrounds the photo with rings of two alternating colours. In the "even" mode, concentric
 * circles are drawn over the photo itself. Otherwise nested rectangles form a frame on a canvas
 * enlarged on every side, and the photo is redrawn in the middle. The variant is fixed by the
 * effect type given at construction, which decides the default of Bool1. Apply uses Bool1 to pick
 * the mode.
 */
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ColorSpace;

namespace PopArtLibrary
{
    public class InsideCircles : Filter
    {
        #region Init
        public override void Init()
        {
            // Reads effectType without setting it, so a constructor must assign effectType before
            // calling Init. Int1 is the ring count, Int2 the ring width in pixels, and Color1 and
            // Color2 the alternating colours.
            info.Initialize(effectType, true, true, true,
                 new IntParameter(LanguageItem.CIRCLES, 8, 1, 100, LanguageItem.PARAM_PIECES),
                 new IntParameter(LanguageItem.LINE_WIDTH, 10, 1, 200, LanguageItem.PARAM_HORIZONTAL_PIXELS, "px"),
                 new BoolParameter(LanguageItem.EVEN, (effectType == EffectType.INSIDE_CIRCLES_EVEN), LanguageItem.PARAM_TOGGLE_ROUNDED),
                 (BoolParameter)null,
                 new ColorParameter(Color.Black, LanguageItem.PARAM_COLOR1),
                 new ColorParameter(Color.White, LanguageItem.PARAM_COLOR2));
        }
        #endregion

        #region RandomValues
        public override void RandomValues()
        {
            info.Int1 = Utility.Rand(rand, 4, 7);//hyper sensitive to num of circles
            info.Int2 = Utility.Rand(rand, 2, 39);
            info.Color1 = PMS.RandomColor(rand, false);
            info.Color2 = PMS.GetLightColor(rand);
        }
        #endregion

        #region Clone
        public override IFilter Clone()
        {
            // Passes the current effectType so the clone keeps the same variant.
            return base.Clone(new InsideCircles(effectType));
        }
        #endregion

        #region GetParamCount
        public override int GetParamCount()
        {
            return 15;
        }
        #endregion

        #region SetParam
        public override void SetParam(int index)
        {
            // Ring counts run from 4 to 18, with width 5 for indices 0 to 4, 4 for 5 to 9 and 3
            // for 10 to 14. For index 7 that gives 11 rings of 4 px.
            info.Int1 = 4 + index;
            if (index < 5) { info.Int2 = 5; }
            else if (index < 10) { info.Int2 = 4; }
            else { info.Int2 = 3; }

            info.Color1 = PMS.RandomColor(rand, false);
            info.Color2 = PMS.GetLightColor(rand);
        }
        #endregion

        #region GetParamName
        public override string GetParamName(int language, int index)
        {
            // SetParam changes info, so asking for a preset's name also applies it.
            SetParam(index);
            return info.TextInt12(language);

        }
        #endregion

        /// <summary>
        /// effectType is set before Init because Init uses it for the default of Bool1.
        /// </summary>
        public InsideCircles(EffectType effectType) { this.effectType = effectType; Init(); }

        /// <summary>
        /// The values passed here replace the defaults and are not clamped to the parameter ranges,
        /// so a count or width of 0 can reach Apply.
        /// </summary>
        public InsideCircles(EffectType effectType, int count, int width, Color color1, Color color2)
        {
            this.effectType = effectType;
            Init();
            info.Int1 = count;
            info.Int2 = width;
            info.Color1 = color1;
            info.Color2 = color2;
        }

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
        {
            int numOfCircles = info.Int1;
            int lineWidth = info.Int2;

            //making sure image won't get too large
            if (numOfCircles * lineWidth > 2000)
            {
                // Limits the frame thickness to 2000 px per side. Above that, the photo comes back
                // as an unchanged copy.
                return (Bitmap)srcImg.Clone();
            }

            Bitmap dstImg = null;

            //nothing to draw, just use srcImg
            if (lineWidth == 0 || numOfCircles == 0)
            {
                // A zero count or width, possible only through the second constructor, also
                // returns an unchanged copy.
                return (Bitmap)srcImg.Clone();
            }

            //make new image based on expanded size

            if (info.Bool1)
            {
                // The ring mode keeps the photo's size and draws over a copy of it. The frame mode
                // grows the canvas by count times width on every side.
                dstImg = (Bitmap)srcImg.Clone();
            }
            else
            {
                dstImg = MyImage.NewImage(srcImg, srcImg.Width + 2 * (numOfCircles * lineWidth), srcImg.Height + 2 * (numOfCircles * lineWidth));
            }

            //prepare for drawing
            Graphics whiteGraphics = Graphics.FromImage(dstImg);

            if (info.Bool1)
            {
                Pen p = new Pen(info.Color1, lineWidth);

                //calculate distance from edges
                double rad = MyMath.Pythagoras(dstImg.Width, dstImg.Height);
                // distX and distY go negative whenever rad exceeds the side. Each ellipse's box is
                // then rad - 2 * moveInPixels in both directions, ignoring integer rounding, so
                // every ring is a circle centred on the image that may reach past its edges.
                int distX = (int)(dstImg.Width - rad) / 2;
                int distY = (int)(dstImg.Height - rad) / 2;

                //draw circles
                whiteGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                // The same rings are drawn twice, first without and then with anti-aliasing, so
                // the smoothed pass lies over hard-edged fills.
                for (int c = 0; c < numOfCircles; c++)
                {
                    // The pen is centred half a width inside each ring's band, so successive rings
                    // of width lineWidth touch without gaps.
                    int moveInPixels = c * lineWidth + lineWidth / 2;
                    p.Color = ((c % 2) == 0 ? info.Color1 : info.Color2);
                    whiteGraphics.DrawEllipse(p, moveInPixels + distX, moveInPixels + distY, dstImg.Width - (2 * (moveInPixels + distX)), dstImg.Height - (2 * (moveInPixels + distY)));
                }
                whiteGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                for (int c = 0; c < numOfCircles; c++)
                {
                    int moveInPixels = c * lineWidth + lineWidth / 2;
                    p.Color = ((c % 2) == 0 ? info.Color1 : info.Color2);
                    whiteGraphics.DrawEllipse(p, moveInPixels + distX, moveInPixels + distY, dstImg.Width - (2 * (moveInPixels + distX)), dstImg.Height - (2 * (moveInPixels + distY)));
                }

                p.Dispose();
                p = null;
            }
            else
            {
                SolidBrush blackBrush = new SolidBrush(info.Color1);

                //draw circles
                whiteGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                int moveInPixels;
                // Rectangles are filled from the outside in, each inset one width further and
                // alternating colours. For an 800 by 600 photo with 8 rings of 10 px, the canvas
                // is 960 by 760 and the frame is 80 px thick.
                for (int c = 0; c < numOfCircles; c++)
                {
                    moveInPixels = c * lineWidth;
                    blackBrush.Color = ((c % 2) == 0 ? info.Color1 : info.Color2);
                    // The innermost rectangle also covers the photo's area, so that area is
                    // cleared and the photo is drawn back below.
                    whiteGraphics.FillRectangle(blackBrush, moveInPixels, moveInPixels, dstImg.Width - (2 * moveInPixels), dstImg.Height - (2 * moveInPixels));
                }
                // This is the photo's place inside the frame, offset by the full frame thickness.
                Rectangle rect = new Rectangle(numOfCircles * lineWidth, numOfCircles * lineWidth, srcImg.Width, srcImg.Height);
                MyImage.Clear(dstImg, rect);
                whiteGraphics.DrawImage(srcImg, rect);

                blackBrush.Dispose();
                blackBrush = null;
            }

            whiteGraphics.Dispose();
            whiteGraphics = null;

            return ApplyBrush(srcImg, dstImg);
        }
        #endregion
    }
}
