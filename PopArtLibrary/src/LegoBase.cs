/*
 * Shared grid machinery for block-based effects. Init(Bitmap) pixelates the image into s-pixel
 * blocks and sizes the colour and done grids to cover it. Subclasses fill colours per block, then
 * use GetX and MatchColors to find runs of equal, unclaimed blocks, and mark claimed blocks done.
 * Init(Bitmap) must run before the other helpers, because it sets cx, cy, s and both grids.
 */
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PopArtLibrary
{
    public class LegoBase : Filter
    {
        protected Pixelate pixelate = new Pixelate();
        protected Posterize posterize = new Posterize();

        /// <summary>
        /// Grid width and height in blocks, counting a partial block at the right and bottom edges.
        /// </summary>
        protected int cx;
        protected int cy;
        protected int s;
        /// <summary>
        /// One colour per block, filled by the subclass after Init(Bitmap).
        /// </summary>
        protected Color[,] colors;
        /// <summary>
        /// Marks blocks already claimed by a shape. MatchColors treats them as non-matching.
        /// </summary>
        protected bool[,] done;

        #region Init
        public override void Init()
        {
        }
        #endregion

        #region Clone
        public override IFilter Clone()
        {
            return base.Clone(new LegoBase());
        }
        #endregion

        /// <summary>
        /// Returns the pixelated image, which the caller then owns. Block size and grid come from
        /// info.Int1.
        /// </summary>
        protected Bitmap Init(Bitmap srcImg)
        {
            s = info.Int1;
            pixelate.info.Int1 = s;

            Bitmap dstImg = pixelate.Apply(srcImg);
            int width = dstImg.Width;
            int height = dstImg.Height;

            cx = width / s;
            cy = height / s;
            // Rounds up so edge remainders get their own block. A 1000 px width with s = 30 gives
            // 34 columns.
            if (width % s > 0) { cx++; }
            if (height % s > 0) { cy++; }

            colors = new Color[cx, cy];
            done = new bool[cx, cy];
            for (int i = 0; i < cx; i++)
            {
                for (int j = 0; j < cy; j++)
                {
                    done[i, j] = false;
                }
            }
            return dstImg;
        }

        /// <summary>
        /// Ignores coordinates outside the grid.
        /// </summary>
        protected void Done(int i, int j)
        {
            if (i >= 0 && i < cx && j >= 0 && j < cy)
            {
                done[i, j] = true;
            }
        }

        /// <summary>
        /// Counts how many blocks from i to the right in row j share the colour of (i, j) and are
        /// not done, stopping at the first mismatch or after max blocks. The start counts as 1, so
        /// the result is at least 1 even when max is 1 or less. If max is 5 and blocks i+1 and i+2
        /// match but i+3 does not, the result is 3.
        /// </summary>
        protected int GetX(int i, int j, int max)
        {
            int count = 1;
            for (int k = i + 1; k < i + max; k++)
            {
                if (!MatchColors(i, j, k, j))
                {
                    break;
                }
                count++;
            }

            return count;
        }

        /// <summary>
        /// Returns false when either block lies outside the grid or the second block is already
        /// done. Otherwise the two blocks' colours are compared.
        /// </summary>
        protected bool MatchColors(int x1, int y1, int x2, int y2)
        {
            if (x1 >= 0 && y1 >= 0 && x2 >= 0 && y2 >= 0 && x1 < cx && y1 < cy && x2 < cx && y2 < cy)
            {
                if (done[x2, y2])
                {
                    return false;
                }
                return ColorSpace.MyColor.IsEqual(colors[x1, y1], colors[x2, y2]);
            }

            return false;
        }
    }
}
