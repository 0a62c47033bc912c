//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ColorSpace;
using FotoviewLibrary;
//===========================================================================================
namespace PopArtLibrary
{
	//===========================================================================================
	public class Tetris : LegoBase
	{
        //===========================================================================================
		public override void Init() 
        {
            effectType = EffectType.POPART_TETRIS;
			this.info.Initialize(effectType, false, false, true, 
                new IntParameter(LanguageItem.BLOCK_SIZE, 20, 5, 200, LanguageItem.PX, "px"),
				null, null, null, 
                new BoolParameter( LanguageItem.RANDOM, true, LanguageItem.TETRIS),
                null, null, null, 
                new ColorParameter(Color.FromArgb(192, 0, 192), LanguageItem.COLOR1), 
				new ColorParameter(Color.FromArgb(0, 192, 0), LanguageItem.COLOR2), 
                new ColorParameter(Color.FromArgb(192, 0, 0), LanguageItem.COLOR3), 
                new ColorParameter(Color.FromArgb(249, 214, 22), LanguageItem.COLOR4), 
                new ColorParameter(Color.FromArgb(0, 0, 192), LanguageItem.COLOR5), 
                new ColorParameter(Color.FromArgb(0, 192, 192), LanguageItem.COLOR6), 
                new ColorParameter(Color.FromArgb(224, 224, 224), LanguageItem.COLOR7));
		}
        //===========================================================================================
        public override void RandomValues()
        {
            // Randomises every parameter, then overrides the block size with Utility.Rand(rand,
            // 10, 21).
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 10, 21);
        }
        //===========================================================================================
        public override IFilter Clone()
        {
			return base.Clone(new Tetris()); 
        }
        //===========================================================================================
		public Tetris()
        {
            Init();
        }
        //===========================================================================================
		public override int GetParamCount() 
        {
            return 20;
		}
        //===========================================================================================
        public override int GetParamMainIndex()
        {
            return 0;
        }
        //===========================================================================================
		public override void SetParam(int index)
        {
            // Twenty presets set the block size to 10 + index, from 10 px at index 0 to 29 px at
            // index 19. GetParamMainIndex picks index 0.
            info.Int1 = 10 + index;
		}
        //===========================================================================================
		public override string GetParamName(int language, int index)
        {
			// SetParam runs first, so reading a name also changes the current block size.
			SetParam(index);
            return info.TextInt1(language);
		}
        //===========================================================================================
        public int Pixelsize
        {
            // Keeps s and info.Int1 equal. DrawRectangle multiplies cell indexes by s to get pixel
            // positions.
            set { s = info.Int1 = value; }
        }
        //===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
            try
            {
                // Init(srcImg) supplies the working bitmap, which is sampled first and then
                // overdrawn.
                Bitmap bitmap = Init(srcImg);
                for (int i = 0; i < cx; i++)
                {
                    for (int j = 0; j < cy; j++)
                    {
                        // Each cell takes its colour from the single pixel at (i * s, j * s),
                        // snapped to the palette by GetTetrisColor. With s = 20, cell (3, 2)
                        // samples pixel (60, 40).
                        colors[i, j] = GetTetrisColor(bitmap.GetPixel(i * s, j * s));
                    }
                }

                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.SmoothingMode = SmoothingMode.None;
                // Anything no block covers stays black, which is also the colour of the gaps
                // sparse mode leaves.
                graphics.Clear(Color.Black);
                SolidBrush br = new SolidBrush(Color.Black);

                //Tetris
                bool sparse = info.Bool1;

                // Rows are scanned top to bottom and cells left to right. A piece grows rightward
                // and downward from the first unclaimed cell, and some shapes reach one column to
                // the left in the rows below.
                for (int j = 0; j < cy; j++)
                {
                    for (int i = 0; i < cx; i++)
                    {
                        // Cells already claimed by an earlier piece are skipped. The current cell
                        // is claimed at once, so it can never start a second piece.
                        if (!done[i, j])
                        {
                            done[i, j] = true;
                            Color color = colors[i, j];

                            if (sparse)
                            {

                                // In sparse mode, cells that snapped to black and cells in the
                                // first five rows start no piece.
                                if (MyColor.IsBlack(color) || j < 5)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Each row from j up to 19 adds one more draw that can leave
                                    // the cell empty. A start in row 15 faces five draws and one
                                    // in row 6 faces fourteen, so upper rows end up emptier. Rows
                                    // 20 and later skip this test.
                                    bool isEmpty = false;
                                    for (int y = j; y < 20; y++)
                                    {
                                        if (Utility.Rand(rand, 10) == 0)
                                        {
                                            isEmpty = true;
                                            break;
                                        }
                                    }
                                    if (isEmpty)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // A requested run length is drawn and passed to GetX with the start
                            // cell. The returned countX picks the shape family below, and that
                            // many cells of row j are claimed.
                            int x = Utility.Rand(rand, 1, 4);
                            int countX = GetX(i, j, x);
                            int countY = 1;
                            int tetris = 0;

                            countY = 1;
                            for (int k = 0; k < countX; k++)
                            {
                                done[i + k, j] = true;
                            }
                            // Four cells in a row make the flat straight piece; no cells below are
                            // checked.
                            if (countX == 4)
                            {
                                //Line
                                countY = 1;
                            }
                            else if (countX == 3)
                            {
                                //.  ..  ..   ...
                                //.   .  .    .
                                //..  .   .
                                //Square
                                countY = 1;
                                // For three across, the first matching cell below the first,
                                // second or third cell is added as shape 1, 2 or 3, giving an L, a
                                // T or a J. With no match, the three cells are drawn as a plain
                                // bar.
                                if (MatchColors(i, j, i, j + 1))
                                {
                                    tetris = 1;
                                }
                                else if (MatchColors(i, j, i + 1, j + 1))
                                {
                                    tetris = 2;
                                    done[i + 1, j + 1] = true;
                                }
                                else if (MatchColors(i, j, i + 2, j + 1))
                                {
                                    tetris = 3;
                                    done[i + 2, j + 1] = true;
                                }
                            }
                            else if (countX == 2) //Tower x3
                            {
                                // For two across, a matching pair below gives the 2 by 2 square,
                                // and a pair shifted right or left gives shape 4 or 5, the two
                                // skewed pieces. Otherwise sparse mode drops the piece.
                                if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i + 1, j + 1))
                                {
                                    countY = 2;
                                    done[i, j + 1] = done[i + 1, j + 1] = true;
                                }
                                else if (MatchColors(i, j, i + 1, j + 1) && MatchColors(i, j, i + 2, j + 1))
                                {
                                    countY = 1;
                                    tetris = 4;
                                    Done(i + 1, j + 1);
                                    Done(i + 2, j + 1);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i - 1, j + 1))
                                {
                                    countY = 1;
                                    tetris = 5;
                                    Done(i, j + 1);
                                    Done(i - 1, j + 1);
                                }
                                else
                                {
                                    countY = sparse ? 0 : 1;
                                }
                            }
                            else if (countX == 1)
                            {
                                // For one across, four matching cells downward make the upright
                                // straight piece. Failing that, the code tries, in this order, a
                                // three-tall column with one side cell (shapes 6 to 9), then a
                                // two-tall column with two cells offset beside it (shapes 10 and
                                // 11). With no match, sparse mode drops the piece.
                                if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i, j + 2) && MatchColors(i, j, i, j + 3))
                                {
                                    countY = 4;
                                    Done(i, j + 1);
                                    Done(i, j + 2);
                                    Done(i, j + 3);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i, j + 2) && MatchColors(i, j, i + 1, j + 1))
                                {
                                    countY = 3;
                                    tetris = 6;
                                    Done(i, j + 1);
                                    Done(i, j + 2);
                                    Done(i + 1, j + 1);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i, j + 2) && MatchColors(i, j, i - 1, j + 1))
                                {
                                    countY = 3;
                                    tetris = 7;
                                    Done(i, j + 1);
                                    Done(i, j + 2);
                                    Done(i - 1, j + 1);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i, j + 2) && MatchColors(i, j, i + 1, j + 2))
                                {
                                    countY = 3;
                                    tetris = 8;
                                    Done(i, j + 1);
                                    Done(i, j + 2);
                                    Done(i + 1, j + 2);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i, j + 2) && MatchColors(i, j, i - 1, j + 2))
                                {
                                    countY = 3;
                                    tetris = 9;
                                    Done(i, j + 1);
                                    Done(i, j + 2);
                                    Done(i - 1, j + 2);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i + 1, j + 1) && MatchColors(i, j, i + 1, j + 2))
                                {
                                    countY = 2;
                                    tetris = 10;
                                    Done(i, j + 1);
                                    Done(i + 1, j + 1);
                                    Done(i + 1, j + 2);
                                }
                                else if (MatchColors(i, j, i, j + 1) && MatchColors(i, j, i - 1, j + 1) && MatchColors(i, j, i - 1, j + 2))
                                {
                                    countY = 2;
                                    tetris = 11;
                                    Done(i, j + 1);
                                    Done(i - 1, j + 1);
                                    Done(i - 1, j + 2);
                                }
                                else
                                {
                                    countY = sparse ? 0 : 1;
                                }
                            }

                            // Sparse mode also drops some surviving pieces at random, with a bound
                            // of 2 * j. Here j is at least 5, so the bound is never below 10; it
                            // reaches 40 at row 20.
                            if (sparse && countY != 0 && Utility.Rand(rand, 2 * j) == 0)
                            {
                                countY = 0;
                            }

                            // Outside sparse mode a piece is never dropped, so every visited cell
                            // is painted.
                            if (!sparse && countY == 0)
                            {
                                countY = 1;
                            }

                            //Draw Tetris
                            if (countY != 0)
                            {
                                // DrawBlock paints the countX by countY rectangle from (i, j),
                                // then any extra cells the shape number adds.
                                DrawBlock(graphics, color, i, j, countX, countY, tetris);
                            }
                        }//if(!done[i, j])
                    }
                }

                //Random tetris
                if (sparse)
                {
                    // One extra piece in a random colour from the seven palette parameters is
                    // added. The negative coordinates tell DrawRandomBlock to choose the position
                    // itself.
                    DrawRandomBlock(graphics, info.colorPar[Utility.Rand(rand, 7)].Value, -1, -1);
                }

                br.Dispose();
                br = null;
                graphics.Dispose();
                graphics = null;
                // The brush is applied between the untouched source and the drawn board.
                return ApplyBrush(srcImg, bitmap);
            }//try
            catch (Exception e)
            {
                // On any failure the error is reported and Apply returns null instead of an image.
                MyMsgBox.ErrorBoxDev(e);
            }
            return null;
        }//Apply
        //===========================================================================================
        public void DrawRandomBlock(Graphics g, Color color, int i, int j)
        {
            int countX = 1;
            int countY = 1;
            int tetrisType = 0;
            int ii;
            int jj;

            // r picks the piece: 0 gives the flat straight piece, 1 the upright one, 2 or 3 the
            // square, and any other value one of the numbered shapes looked up in the tables
            // below.
            int r = Utility.Rand(rand, 12);
            if (r == 0)
            {
                countX = 4;
                countY = 1;
            }
            else if (r == 1)
            {
                countX = 1;
                countY = 4;
            }
            else if (r == 2 || r == 3)
            {
                countX = 2;
                countY = 2;
            }
            else
            {
                tetrisType = Utility.Rand(rand, 1, 11);
                // The tables hold the base width and height of shapes 1 to 11 at index shape - 1,
                // matching the sizes Apply uses. Shape 6, for example, has width cxs[5] = 1 and
                // height cys[5] = 3.
                int[] cxs = { 3, 3, 3, 2, 2, 1, 1, 1, 1, 1, 1 };
                countX = cxs[tetrisType - 1];
                int[] cys = { 1, 1, 1, 1, 1, 3, 3, 3, 3, 2, 2 };
                countY = cys[tetrisType - 1];
            }

            if (i < 0 || j < 0)
            {
                // With a negative coordinate, the piece goes to column (cx - countX) / 2, in row
                // 1, or in row 0 for the four-tall piece.
                ii = (cx - countX) / 2;
                jj = (countY == 4) ? 0 : 1;
            }
            else
            {
                ii = i;
                jj = j;
            }
            DrawBlock(g, color, ii, jj, countX, countY, tetrisType);
        }//DrawRandomBlock
        //===========================================================================================
        private void DrawBlock(Graphics g, Color color, int i, int j, int countx, int county, int tetristype)
        {
            // The base rectangle covers countx by county cells from (i, j). Shape numbers 1 to 11
            // then add one or two cells, and shape 0 adds none.
            for(int ii=0; ii<countx; ii++)
            {
                for(int jj=0; jj<county; jj++)
                {
                    DrawRectangle(g, color, i + ii, j + jj);
                }
            }

            // Shape 2 is a three-wide bar with (i + 1, j + 1) under its middle, forming a T. Shape
            // 10 is a two-tall column with (i + 1, j + 1) and (i + 1, j + 2) beside it, forming a
            // skewed piece.
            if (tetristype == 1)
            {
                //Square+X
                DrawRectangle(g, color, i, j + 1);
            }
            else if (tetristype == 2)
            {
                //Square+
                DrawRectangle(g, color, i + 1, j + 1);
            }
            else if (tetristype == 3)
            {
                //Square+X
                DrawRectangle(g, color, i + 2, j + 1);
            }
            else if (tetristype == 4)
            {
                //Square+X
                DrawRectangle(g, color, i + 1, j + 1);
                DrawRectangle(g, color, i + 2, j + 1);
            }
            else if (tetristype == 5)
            {
                //Square+X
                DrawRectangle(g, color, i , j + 1);
                DrawRectangle(g, color, i - 1, j + 1);
            }
            else if (tetristype == 6)
            {
                //Tower+
                DrawRectangle(g, color, i + 1, j + 1);
            }
            else if (tetristype == 7)
            {
                //Tower+X
                DrawRectangle(g, color, i - 1, j + 1);
            }
            else if (tetristype == 8)
            {
                //Tower+2X
                DrawRectangle(g, color, i + 1, j + 2);
            }
            else if (tetristype == 9)
            {
                //Tower+2X
                DrawRectangle(g, color, i - 1, j + 2);
            }
            else if (tetristype == 10)
            {
                //Tower+X+2X
                DrawRectangle(g, color, i + 1, j + 1);
                DrawRectangle(g, color, i + 1, j + 2);
            }
            else if (tetristype == 11)
            {
                //Tower+X+2X
                DrawRectangle(g, color, i - 1, j + 1);
                DrawRectangle(g, color, i - 1, j + 2);
            }
        }
        //===========================================================================================
        private void DrawRectangle(Graphics g, Color color, int i, int j)
        {
            // Pixel origin of the cell; each layer below is drawn at an offset from it.
            int ii = i * s;
            int jj = j * s;

            //Black border
            int kk = Math.Max(1, s / 20);
            // kk is the border width and ll the bevel inset, both at least 1. With s = 20 they are
            // 1 and 2; with s = 200 they are 10 and 20.
            int ll = Math.Max(1, s / 10);

            SolidBrush br = new SolidBrush(Color.Black);
            // The black square is s + kk wide, one border width larger than the cell, so a black
            // edge stays around the coloured fill that starts kk pixels in.
            g.FillRectangle(br, ii, jj, s + kk, s + kk);

            //Block
            br.Color = MyColor.MultiplyColor(color, 255, 192);
            // The body uses MultiplyColor with 255 and 192. The triangle below uses 128 and 192
            // over the lower-right half. The top face, in the unmodified colour, is inset by ll on
            // each side, leaving a bevel around it.
            g.FillRectangle(br, ii + kk, jj + kk, s - kk, s - kk);

            //Right-bottom Background
            br.Color = MyColor.MultiplyColor(color, 128, 192);
            g.FillPolygon(br, new Point[] { 
                new Point(ii+s, jj+kk), 
                new Point(ii+s, jj+s),
                new Point(ii+kk, jj+s)});

            //Block top
            br.Color = color;
            // With s = 20, kk = 1 and ll = 2, the top face starts 3 pixels in and is 20 - 1 - 4 =
            // 15 pixels square.
            g.FillRectangle(br, ii + kk + ll, jj + kk + ll, s - kk - 2 * ll, s - kk - 2 * ll);

            br.Dispose();
            br = null;
        }//DrawRectangle
        //===========================================================================================
        //===========================================================================================
        private Color GetTetrisColor(Color color)
        {
            // The palette is rebuilt on every call from the seven colour parameters. Sparse mode
            // adds black, so dark cells can snap to it and then be left empty by Apply.
            Color[] colors = new Color[info.Bool1 ? 8 : 7];
            colors[0] = info.Color1;
            colors[1] = info.Color2;
            colors[2] = info.Color3;
            colors[3] = info.Color4;
            colors[4] = info.Color5;
            colors[5] = info.Color6;
            colors[6] = info.Color7;
            if (info.Bool1)
            {
                colors[7] = Color.Black;
            }
            return MyColor.GetNearestColor(colors, color);
        }
        //===========================================================================================
    }
}
