/*
 * Turns the photo into stained glass. The image is pixelated and posterized into a block grid.
 * Runs of same-coloured blocks are then merged into rectangles, and each rectangle is filled with
 * its colour and outlined in black, with an unsharp mask afterwards. Rectangles are grown greedily
 * from the top-left, row by row. Blocks claimed by one rectangle are marked done in the base grid,
 * so no block is painted twice.
 */
using FotoviewLibrary;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PopArtLibrary
{
    public class StainedGlass : LegoBase
    {
        /// <summary>
        /// A separate filter instance whose settings are overwritten on each Apply.
        /// </summary>
        private UnsharpMask unsharpMask = new UnsharpMask(EffectType.UNSHARP_MASK);

        #region Init
        public override void Init()
        {
            effectType = EffectType.STAINED_GLASS;
            // Int1 is the block size in pixels, Int2 the posterize level, and Int3 the strength
            // passed to the unsharp mask.
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.PIECES, 20, 5, 200, LanguageItem.PARAM_PIECE_SIZE, "px"),
                new IntParameter(LanguageItem.POSTERIZE, 220, 1, 255, LanguageItem.PARAM_PERCENT),
                new IntParameter(LanguageItem.EDGE_POSTERIZE, 25, 0, 100, LanguageItem.PARAM_PER_THOUSAND, "%"));
        }
        #endregion

        #region RandomValues
        public override void RandomValues()
        {
            // Randomizes only block size and posterize level. Int3 keeps its value.
            info.Int1 = Utility.Rand(rand, 10, 41);
            info.Int2 = 155 + Utility.Rand(rand, 101);
        }
        #endregion

        #region Clone
        public override IFilter Clone()
        {
            return base.Clone(new StainedGlass());
        }
        #endregion

        #region StainedGlass
        public StainedGlass()
        {
            Init();
        }
        #endregion

        #region GetParamCount
        public override int GetParamCount()
        {
            return 20;
        }
        #endregion

        #region GetParamMainIndex
        public override int GetParamMainIndex()
        {
            return 5;
        }
        #endregion

        #region SetParam
        public override void SetParam(int index)
        {
            // Presets fix the block size at 20 and step Int3 by 5 from 0 to 95. The main preset,
            // index 5, gives 25, the default.
            info.Int1 = 20;
            info.Int3 = 5 * index;
        }
        #endregion

        #region GetParamName
        public override string GetParamName(int language, int index)
        {
            // SetParam changes info, so naming a preset also applies it.
            SetParam(index);
            return info.TextInt1(language, 3);
        }
        #endregion

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap dstImg = Init(srcImg);
            posterize.info.Int1 = info.Int2;
            // Posterize works on the image by reference, so dstImg after this call is the
            // posterized result.
            posterize.Apply(ref dstImg);

            //convert from grid to real colors
            int i;
            int j;
            for (i = 0; i < cx; i++)
            {
                for (j = 0; j < cy; j++)
                {
                    // Samples each block at its top-left pixel. That pixel always lies inside the
                    // image, because the grid starts at 0 and rounds up.
                    Color c = dstImg.GetPixel(i * s, j * s);
                    // Near-black blocks are lifted to (32, 32, 32), which keeps every fill lighter
                    // than the black outline pen.
                    if (c.R < 32 && c.G < 32 && c.B < 32)
                    {
                        colors[i, j] = Color.FromArgb(32, 32, 32);
                    }
                    else
                    {
                        colors[i, j] = c;
                    }
                }
            }

            Graphics g = Graphics.FromImage(dstImg);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The outline scales with the block size: 20 px blocks give a 2 px line, with 1 px as
            // the floor.
            Pen p = new Pen(Color.Black, Math.Max(1f, s / 10f));
            p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;

            SolidBrush brush = new SolidBrush(Color.Black);
            for (int y = 0; y < cy; y++)
            {
                for (int x = 0; x < cx; x++)
                {
                    if (done[x, y])
                    {
                        continue;
                    }

                    // A rectangle may be at most a quarter of the grid wide. GetX still returns 1
                    // when that quarter is 0 or 1.
                    int maxWidth = cx / 4;
                    int maxX = GetX(x, y, maxWidth);
                    int[] maxVert = new int[maxX];
                    // Half the time the height limit equals the run width, which favours square
                    // pieces. Otherwise it is a random value from a quarter to three quarters of
                    // the grid height.
                    int maxHeight = (Utility.Rand(rand, 2) == 0 ? maxX : cy / 4 + Utility.Rand(rand, cy / 2));

                    int u;
                    int f;
                    // For each column in the run, counts how many blocks downward match the
                    // starting block's colour and are not yet done, up to maxHeight.
                    for (u = 0; u < maxX; u++)
                    {
                        maxVert[u] = 1;
                        for (f = y + 1; f < y + maxHeight; f++)
                        {
                            if (!MatchColors(x, y, x + u, f))
                            {
                                break;
                            }
                            maxVert[u]++;
                        }
                    }

                    // The smallest column height makes the largest rectangle in which every block
                    // matches. Every block in it passed the bounds check, so marking it done below
                    // cannot leave the grid.
                    int minCommonHeight = maxVert[0];
                    for (int m = 1; m < maxVert.Length; m++)
                    {
                        if (maxVert[m] < minCommonHeight)
                        {
                            minCommonHeight = maxVert[m];
                        }
                    }

                    for (int a = 0; a < maxX; a++)
                    {
                        for (int b = 0; b < minCommonHeight; b++)
                        {
                            done[x + a, y + b] = true;
                        }
                    }

                    // The rectangle takes the starting block's colour and is outlined in black.
                    brush.Color = colors[x, y];
                    Rectangle r = new Rectangle(x * s, y * s, maxX * s, minCommonHeight * s);
                    g.FillRectangle(brush, r);
                    g.DrawRectangle(p, r);
                }
            }

            // Frames the whole image, inset by half the pen width so the full line stays inside.
            g.DrawRectangle(p, p.Width / 2, p.Width / 2, dstImg.Width - p.Width, dstImg.Height - p.Width);

            if (info.Int1 > 0)
            {
                // Int3 drives both unsharp mask settings, with the second capped at 200. For the
                // default 25 they are 12 and 60.
                unsharpMask.info.Int1 = info.Int3 / 2;
                unsharpMask.info.Int2 = Math.Min(200, info.Int3 * 12 / 5);
                unsharpMask.Apply(ref dstImg);
            }

            p.Dispose();
            p = null;

            brush.Dispose();
            brush = null;

            g.Dispose();
            g = null;

            // ApplyBrush receives both the original and the result.
            return ApplyBrush(srcImg, dstImg);
        }
        #endregion
    }
}
