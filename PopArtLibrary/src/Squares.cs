/*
 * Frames the image with a border one cell thick and paints that border as a checkerboard of Color1
 * and Color2 squares. The cell size is the image width divided by Int1 minus 2. The picture is
 * placed unscaled inside the frame, so any rows or columns that do not fill a whole cell are
 * dropped.
 */
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
    public class Squares : Filter
    {
        public override void Init()
        {
            effectType = EffectType.Squares;
            // Int1 is the number of cells across the output, counting both border cells; its
            // minimum of 3 leaves at least one cell for the image.
            info.Initialize(effectType, true, true, true,
                new IntParameter(LanguageItem.OuterWidth, 5, 3, 100, LanguageItem.Pixel, ""),
                null,
                null,
                null,
                null,
                null,
                null,
                new ColorParameter(Color.Black, LanguageItem.Color1),
                new ColorParameter(Color.White, LanguageItem.Color2),
                null,
                null,
                null
                );
        }


        public override void RandomValues()
        {
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 3, 10);
            info.Color1 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color2 = ColorSpace.PMS.GetLightColor(rand);
        }

        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            return Clone(new Squares());
        }


        public override int GetParamCount()
        {
            return 20;
        }
        public override void SetParam(int index)
        {
            info.Int1 = 3 + index;
            // Each preset also draws fresh random colours, so calling GetParamName changes both
            // colours as well as Int1.
            info.Color1 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color2 = ColorSpace.PMS.GetLightColor(rand);
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1(language);
        }

        public Squares()
        {
            Init();
        }

        /// <summary>
        /// Fills a frame frameWidth/frameHeight wide along the edges of a width×height image.
        /// </summary>
        private void DrawFrame(Graphics g, Color color, int width, int height, int frameWidth, int frameHeight)
        {
            // Drawn as four overlapping strips: full-width top and bottom, full-height left and
            // right.
            using (SolidBrush brush = new SolidBrush(color))
                g.FillRectangles(brush, new Rectangle[] { new Rectangle(0, 0, width, frameHeight), new Rectangle(0, height - frameHeight, width, frameHeight),
                    new Rectangle(0, 0, frameWidth, height), new Rectangle(width - frameWidth, 0, frameWidth, height) });
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // rows is the cell count across the image itself, without the border: Int1 5 gives 3.
            int rows = info.Int1 - 2;
            int edgeSize = srcImg.Width / rows;
            // cols is the vertical cell count of the image, from integer division. For example,
            // 900x600 with rows 3 gives edgeSize 300, cols 2 and a 1500x1200 output.
            int cols = srcImg.Height / edgeSize;
            Bitmap dstImg = MyImage.NewImage(srcImg, (rows + 2) * edgeSize, (cols + 2) * edgeSize);
            Graphics g = Graphics.FromImage(dstImg);
            DrawFrame(g, info.Color1, dstImg.Width, dstImg.Height, edgeSize, edgeSize);
            // Source and destination rectangles have the same size, so the image is copied
            // unscaled. A 1000-wide source at rows 3 gives edgeSize 333 and drops the last column.
            g.DrawImage(srcImg, new Rectangle(edgeSize, edgeSize, dstImg.Width - 2 * edgeSize, dstImg.Height - 2 * edgeSize), 0, 0, dstImg.Width - 2 * edgeSize, dstImg.Height - 2 * edgeSize, GraphicsUnit.Pixel);
            SolidBrush sb = new SolidBrush(info.Color2);
            // Paints the even cells of the top row; with rows 4, the rows / 2 + 2 passes reach
            // cell 6, one past the last cell 5.
            for (int i = 0; i < rows / 2 + 2; i++)
            {
                //top
                g.FillRectangle(sb, 2 * i * edgeSize, 0, edgeSize, edgeSize);
                //bottom
                if (cols % 2 == 1)
                    g.FillRectangle(sb, 2 * i * edgeSize, dstImg.Height - edgeSize, edgeSize, edgeSize);
                else
                    g.FillRectangle(sb, (2 * i + 1) * edgeSize, dstImg.Height - edgeSize, edgeSize, edgeSize);
            }
            for (int i = 0; i < cols / 2 + 2; i++)
            {
                //left
                g.FillRectangle(sb, 0, 2 * i * edgeSize, edgeSize, edgeSize);
                //right
                if (rows % 2 == 1)
                    g.FillRectangle(sb, dstImg.Width - edgeSize, 2 * i * edgeSize, edgeSize, edgeSize);
                else
                    g.FillRectangle(sb, dstImg.Width - edgeSize, (2 * i + 1) * edgeSize, edgeSize, edgeSize);
            }

            // The brush and graphics are released before ApplyBrush combines the source with the
            // framed image.
            sb.Dispose(); sb = null;
            g.Dispose(); g = null;
            return ApplyBrush(srcImg, dstImg);
        }
    }
}
