/*
 * Paints concentric circles or squares of random palette colours over a grid laid across the
 * image. Each shape covers a free block of one to four cells, with random inner rings. The shapes
 * go either onto the photo, onto a plain background, or onto a layered background built by several
 * passes of different sizes. A fresh done-grid is made on every pass, so later passes paint over
 * earlier ones. Info's Color1 is the background and Color2 to Color6 are the shape palette.
 */
using FotoviewLibrary;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ColorSpace;
using System.Drawing.Drawing2D;

namespace PopArtLibrary
{
    public class ColoredCircles : Filter
    {
        #region Init
        public override void Init()
        {
            effectType = EffectType.COLORED_CIRCLES;
            info.Initialize(effectType, true, true, true,
                 new IntParameter(LanguageItem.SIZE, 100, 10, 1000, LanguageItem.PARAM_PIXELS, "px"),
                 (IntParameter)null,
                 (IntParameter)null,
                 (IntParameter)null,
                 new BoolParameter(LanguageItem.PSEUDO, false, LanguageItem.PARAM_TOGGLE_PSEUDOCIRCLES),
                 new BoolParameter(LanguageItem.SQUARE, false, LanguageItem.PARAM_TOGGLE_SQUARE),
                 new BoolParameter(LanguageItem.INCLUDE_BACKGROUND, false, LanguageItem.PARAM_TOGGLE_INCLUDE_BACKGROUND),
                 (BoolParameter)null,
                 new ColorParameter(LanguageItem.BACKGROUND, Color.White, LanguageItem.PARAM_COLOR_BACKGROUND),
                 new ColorParameter(Color.FromArgb(0, 114, 153), LanguageItem.PARAM_COLOR1),
                 new ColorParameter(Color.FromArgb(186, 216, 10), LanguageItem.PARAM_COLOR2),
                 new ColorParameter(Color.FromArgb(255, 128, 0), LanguageItem.PARAM_COLOR3),
                 new ColorParameter(Color.FromArgb(153, 0, 0), LanguageItem.PARAM_COLOR4),
                 new ColorParameter(Color.FromArgb(255, 255, 128), LanguageItem.PARAM_COLOR5),
                 (ColorParameter)null);
        }
        #endregion

        #region RandomValues
        /// <summary>
        /// Draws new base values first, then overrides size and the three toggles. The square and
        /// background toggles come on more often than the solid-on-photo toggle.
        /// </summary>
        public override void RandomValues()
        {
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 50, 151);
            info.Bool1 = Utility.Rand(rand, 100) > 90;
            info.Bool2 = Utility.Rand(rand, 100) > 75;
            info.Bool3 = Utility.Rand(rand, 100) > 50;
            RandomColors();
        }
        #endregion

        #region Clone
        public override IFilter Clone()
        {
            return base.Clone(new ColoredCircles());
        }
        #endregion

        #region GetParamCount
        public override int GetParamCount()
        {
            // Thirty presets: three groups of ten sizes, selected by SetParam.
            return 30;
        }
        #endregion

        #region GetParamMainIndex
        public override int GetParamMainIndex()
        {
            return 5;
        }
        #endregion

        #region SetParam
        /// <summary>
        /// Each group of ten steps the size by 5 from 50 up to 95. Indices 0 to 9 draw circles on a
        /// plain background, 10 to 19 use the layered background, and 20 to 29 use squares. For
        /// index 23 the result is size 65 drawn as squares. Colours are re-randomized each time.
        /// </summary>
        public override void SetParam(int index)
        {
            if (index < 10)
            {
                info.Int1 = 50 + 5 * index;
                info.Bool2 = false;
                info.Bool3 = false;
            }
            else if (index < 20)
            {
                info.Int1 = 50 + 5 * (index - 10);
                info.Bool2 = false;
                info.Bool3 = true;
            }
            else
            {
                info.Int1 = 50 + 5 * (index - 20);
                info.Bool2 = true;
                info.Bool3 = false;
            }

            info.Bool1 = false;
            RandomColors();

        }
        #endregion

        #region GetParamName
        public override string GetParamName(int language, int index)
        {
            // Calling SetParam here changes info, so fetching a preset's name also applies that
            // preset.
            SetParam(index);
            return info.TextInt1Bool2(language, 1, 2, 3);
        }
        #endregion

        #region ColoredCircles
        public ColoredCircles()
        {
            Init();
        }
        #endregion

        #region RandomColors
        /// <summary>
        /// Color1 and Color2 are always one dark and one light, in random order. This keeps the
        /// background and the first palette entry apart in brightness.
        /// </summary>
        public override void RandomColors()
        {
            if (Utility.Rand(rand, 100) > 50)
            {
                info.Color1 = PMS.GetDarkColor(rand);
                info.Color2 = PMS.GetLightColor(rand);
            }
            else
            {
                info.Color1 = PMS.GetLightColor(rand);
                info.Color2 = PMS.GetDarkColor(rand);
            }

            info.Color3 = PMS.RandomColor(rand, false);
            info.Color4 = PMS.GetDarkColor(rand);
            info.Color5 = PMS.GetLightColor(rand);
            info.Color6 = PMS.RandomColor(rand, false);
        }
        #endregion

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap dstImg;

            //backround
            if (info.Bool3)
            {
                // The layered mode runs five passes. Three run on the rotated image, with sizes
                // half, two thirds and the full size, the smaller ones floored at 20. Two more run
                // after rotating back, with skipping on, so only scattered shapes land on top.
                // Rotating makes each pass's grid fill start from the opposite corner.
                dstImg = MyImage.NewImage(srcImg, info.Color1);

                //rotate 180 degree so bottom row and right column can have more circles
                dstImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                //then bottom row circles will have smaller sizes
                Apply(dstImg, Math.Max(20, info.Int1 / 2));
                //jumble up bottom circles
                Apply(dstImg, Math.Max(20, info.Int1 * 2 / 3));
                //fill the rest of image
                Apply(dstImg, info.Int1);
                //rotate 180 again to set it back
                dstImg.RotateFlip(RotateFlipType.Rotate180FlipNone);

                Apply(dstImg, Math.Max(20, info.Int1 * 2 / 3), true);
                //jumble up left column circles
                Apply(dstImg, info.Int1, true);
            }            //solid colored circles
            else if (info.Bool1)
            {
                // Draws directly on a copy of the photo, so the photo shows between the shapes.
                dstImg = (Bitmap)srcImg.Clone();
                Apply(dstImg, info.Int1);
            }
            //alternating colored circles
            else
            {
                dstImg = MyImage.NewImage(srcImg, info.Color1);
                Apply(dstImg, info.Int1);
            }

            // ApplyBrush receives both the original and the result.
            return ApplyBrush(srcImg, dstImg);
        }
        #endregion

        public void Apply(Bitmap dstImg, int Int1)
        {
            Apply(dstImg, Int1, false);
        }

        public void Apply(Bitmap dstImg, int Int1, bool skip)
        {
            int width = dstImg.Width;
            int height = dstImg.Height;
            // The grid cell is a sixth of the size value, at least 1 pixel, and the gap between
            // shapes is a third of a cell. For a 600 by 400 image with size 100, the cell is 16
            // px, numX is 37, numY is 24 and the gap is about 5.3 px.
            int size = Math.Max(1, Int1 / 6);
            float lineWidth = size / 3f;

            //can't support larger circle than given image
            int numX = Math.Max(1, width / size);
            // numY comes from numX scaled by the aspect ratio, not from height / size, so the rows
            // may not reach the bottom edge exactly.
            int numY = Math.Max(1, numX * height / width);
            Graphics g = Graphics.FromImage(dstImg);

            float halfLineWidth = (lineWidth / 2);

            Color[] colors = new Color[5];
            colors[0] = info.Color2;
            colors[1] = info.Color3;
            colors[2] = info.Color4;
            colors[3] = info.Color5;
            colors[4] = info.Color6;

            // Records which cells are already covered during this pass only.
            bool[,] done = new bool[numX, numY];

            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numY; j++)
                {
                    if (!done[i, j])
                    {
                        // In skip mode, only cells with a roll of 25 or less get a shape. The
                        // earlier pass shows through elsewhere.
                        if (skip && Utility.Rand(rand, 100) > 25)
                        {
                            continue;
                        }

                        // The block edge starts at the size Utility.Rand gives for 3 to 4 and is
                        // clipped to the grid edge. The loop below shrinks it until the square
                        // block has no covered cell. At 1 the block is the current cell, which is
                        // known to be free.
                        int max = Utility.Rand(rand, 3, 4);
                        if (i + max > numX) { max = numX - i; }
                        if (j + max > numY) { max = numY - j; }

                        bool skipped = true;
                        while (max > 1 && skipped != false)
                        {
                            skipped = false;
                            for (int m = i; m < i + max; m++)
                            {
                                for (int n = j; n < j + max; n++)
                                {
                                    if (done[m, n])
                                    {
                                        skipped = true;
                                        break;
                                    }
                                }
                            }
                            if (skipped)
                            {
                                max--;
                            }
                        }
                        if (skipped && max > 1)
                        {
                            continue;
                        }

                        // The shape is inset by half the gap on each side, so neighbouring shapes
                        // keep one full gap between them.
                        DrawShape(g, colors, i * size + halfLineWidth, j * size + halfLineWidth, max * size - lineWidth);

                        // Marks every cell of the block so later cells in this pass skip it.
                        for (int m = i; m < i + max; m++)
                        {
                            for (int n = j; n < j + max; n++)
                            {
                                if (m >= 0 && m < numX && n >= 0 && n < numY)
                                {
                                    done[m, n] = true;
                                }
                            }
                        }
                    }
                }
            }

            g.Dispose();
            g = null;
        }

        /// <summary>
        /// Draws one shape whose bounding square starts at x, y with side dia: an outer fill plus
        /// six concentric inner fills.
        /// </summary>
        public void DrawShape(Graphics g, Color[] colors, float x, float y, float dia)
        {
            // Any exception inside the drawing ends this shape silently, and the method returns
            // normally.
            try
            {
                if (colors == null)
                {
                    colors = new Color[5];
                    colors[0] = info.Color2;
                    colors[1] = info.Color3;
                    colors[2] = info.Color4;
                    colors[3] = info.Color5;
                    colors[4] = info.Color6;
                }

                // brush1 carries the palette colours. brush2 carries Color1, so
                // background-coloured rings punch holes in the shape.
                SolidBrush brush1 = new SolidBrush(info.Color2);
                SolidBrush brush2 = new SolidBrush(info.Color1);

                // Squares are drawn without anti-aliasing, which keeps their edges crisp.
                g.SmoothingMode = (info.Bool2 ? SmoothingMode.None : SmoothingMode.AntiAlias);

                //draw outer circle
                int j = Utility.Rand(rand, colors.Length);
                // j is the palette index of the outer fill. Inner rings may step on from it
                // cyclically.
                brush1.Color = colors[j];
                float newDia;

                newDia = dia / 2;

                RectangleF rect = new RectangleF(x, y, dia, dia);
                if (info.Bool2)
                {
                    g.FillRectangle(brush1, rect);
                }
                else
                {
                    g.FillEllipse(brush1, rect);
                }


                //draw inner circles
                float centerX = rect.X + newDia;
                // newDia is half the diameter, so this is the centre of the outer shape.
                float centerY = rect.Y + newDia;

                int ringCount = 6;
                // A single extra palette colour is chosen once per shape for rings that do not
                // step the index.
                Color color = colors[Utility.Rand(rand, colors.Length)];
                for (int i = 0; i < ringCount; i++)
                {
                    // Each ring shrinks by a seventh of the diameter. For dia 48 the diameters are
                    // about 41.1, 34.3, 27.4, 20.6, 13.7 and 6.9.
                    float factor = (i + 1f) / (ringCount + 1);
                    rect = Utility.RectangleFromCenter(centerX, centerY, dia - dia * factor);
                    // A roll above 80 draws the ring in the background colour.
                    if (Utility.Rand(rand, 100) > 80)
                    {
                        if (info.Bool2)
                        {
                            g.FillRectangle(brush2, rect);
                        }
                        else
                        {
                            g.FillEllipse(brush2, rect);
                        }
                    }
                    else
                    {
                        //change hue
                        if (Utility.Rand(rand, 100) > 50)
                        {
                            // Wraps the index back to 0 after the last palette colour.
                            j++;
                            if (j == colors.Length) { j = 0; }
                            brush1.Color = colors[j];
                        }
                        else
                        {
                            brush1.Color = color;
                        }
                        if (info.Bool2)
                        {
                            g.FillRectangle(brush1, rect);
                        }
                        else
                        {
                            g.FillEllipse(brush1, rect);
                        }
                    }
                }

                brush1.Dispose();
                brush1 = null;

                brush2.Dispose();
                brush2 = null;
            }
            catch { }
            return;
        }
    }
}
