/*
 * Five image filters built on Filter: a radial ripple distortion, retro outlined squares or rings,
 * packed dots of random sizes, a black pencil sketch, and an offset two-tone print. Each
 * constructor calls Init, which sets the effect type and the parameter slots that Apply later
 * reads through info. Clone passes a fresh instance to the base Clone. GetParamCount and SetParam
 * define numbered preview presets. Each Apply renders a new bitmap and passes it, together with
 * the untouched source, to ApplyBrush for the returned result. The two grid filters keep a bool
 * occupancy grid so that shapes do not claim the same cells twice.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Pulls each pixel's sample point toward the image centre by a sine-modulated fraction of its
    /// distance, so the image shows concentric rings.
    /// </summary>
    public class Ripple : Filter
    {
        public override void Init()
        {
            effectType = EffectType.Ripple;
            // The amplitude is stored as Int1 in the range 1..100, and Apply divides it by 10, so
            // the effective amplitude runs from 0.1 to 10.
            info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.Amplitude, 20, 1, 100, LanguageItem.Pixels));
        }
        public override IFilter Clone()
        {
            return base.Clone(new Ripple());
        }

        /// <summary>
        /// There are 20 presets, and SetParam maps preset i to Int1 = i + 1, which gives amplitudes
        /// from 0.1 to 2.0.
        /// </summary>
        public override int GetParamCount()
        {
            return 20;
        }
        public override void SetParam(int index)
        {
            info.Int1 = 1 + index;
        }
        public override string GetParamName(int language, int index)
        {
            // SetParam changes info before the label is built, so asking for a name also leaves
            // the filter set to that preset.
            SetParam(index);
            return info.TextInt1(language);
        }

        public Ripple()
        {
            Init();
        }
        public unsafe override Bitmap Apply(Bitmap srcImg)
        {
            //获得图片的高和宽
            int width = srcImg.Width;
            int height = srcImg.Height;
            //设置圆心坐标
            double xc = width / 2f;
            // The centre is kept fractional, so an odd width such as 101 puts it at 50.5.
            double yc = height / 2f;

            double rx, ry;
            //初始化完毕

            double amplitude = (double)info.Int1 / 10;//振幅

            // The clone gives the output the source's size and format, and the loop below writes
            // every destination pixel.
            Bitmap result = (Bitmap)srcImg.Clone();
            BitmapData dstData = Utility.LockBits(result, width, height);
            BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);

            // width * 4 counts four bytes per pixel, so this is the padding at the end of each
            // row.
            int remainder = srcData.Stride - width * 4;

            byte* src = (byte*)srcData.Scan0.ToPointer();
            byte* srcPixel = src;

            byte* dst = (byte*)dstData.Scan0.ToPointer();

            for (int y = 0; y < height; ++y)
            {
                double h = y - yc;
                for (int x = 0; x < width; ++x)
                {
                    double w = x - xc;

                    // Adding 1 keeps the distance above zero, so the centre pixel never causes a
                    // division by zero in ripple / newY.
                    double newY = 1 + MyMath.Pythagoras(w, h);
                    // Points closer than the amplitude are treated as lying at the amplitude.
                    // Example: amplitude 10 gives ripple = 10 + 10·sin 1 ≈ 18.4, so the ratio is
                    // above 1 and the scale caps at 1, which leaves the core undistorted.
                    if (newY < amplitude) newY = amplitude;
                    double ripple = newY + amplitude * Math.Sin(newY / amplitude);
                    // Capped at 1, so the sample point is only ever pulled toward the centre and
                    // never pushed past the pixel itself. Example: newY = 10 and amplitude = 2
                    // give ripple = 10 + 2·sin 5 ≈ 8.08 and scale ≈ 0.81.
                    double scale = Math.Min(1, Math.Abs(ripple / newY));
                    // The scale is applied to w and h from the centre, so the ripple stays
                    // concentric around the centre where the distance is measured.
                    rx = xc + w * scale;
                    if (rx < 0 || rx >= width) rx = x;
                    ry = yc + h * scale;
                    if (ry < 0 || ry >= height) ry = y;

                    // ClampBicubic receives the fractional sample point, the source base pointer
                    // and stride, and the current destination pointer.
                    ClampBicubic(width, height, rx, ry, dst, src, srcData.Stride);

                    srcPixel += remainder;
                    dst += remainder;

                    // Both pointers step four bytes, which is one pixel.
                    srcPixel += 4;
                    dst += 4;
                }
            }

            // Both bitmaps are unlocked before ApplyBrush reads them.
            Utility.UnlockBits(result, dstData);
            Utility.UnlockBits(srcImg, srcData);

            return ApplyBrush(srcImg, result);
        }
    }
    /// <summary>
    /// Draws outlined squares or circles on a grid of cells over either a flat background or the
    /// source image. Larger shapes get an extra concentric inner outline.
    /// </summary>
    public class RetroPopSquares : Filter
    {
        public override void Init()
        {
            effectType = EffectType.RetroPopSquares;
            // Apply reads these slots in order: the size as Int1; keep-background, round joins and
            // dots as Bool1 to Bool3; and the background as Color1, followed by the five outline
            // colours Color2 to Color6.
            info.Initialize(effectType, true, true, true,
                new IntParameter(LanguageItem.SquareSize, 100, 10, 1000, LanguageItem.SquareSizeDescription, "px"),
                null, null, null,
                new BoolParameter(LanguageItem.KeepBackground, false, LanguageItem.KeepBackgroundDescription),
                new BoolParameter(LanguageItem.RoundSharp, true, LanguageItem.RoundSharpDescription),
                new BoolParameter(LanguageItem.Dot, false, LanguageItem.DotDescription),
                null,
                new ColorParameter(LanguageItem.Background, Color.Black, LanguageItem.BackgroundDescription),
                new ColorParameter(Color.FromArgb(0, 98, 178), LanguageItem.Color1Description),
                new ColorParameter(Color.FromArgb(255, 153, 25), LanguageItem.Color2Description),
                new ColorParameter(Color.FromArgb(232, 17, 45), LanguageItem.Color3Description),
                new ColorParameter(Color.FromArgb(128, 0, 128), LanguageItem.Color4Description),
                new ColorParameter(Color.FromArgb(0, 135, 81), LanguageItem.Color5Description));
        }
        public override void RandomValues()
        {
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 50, 151);
            // Keep-background is set only when the draw is above 90, and round joins only when it
            // is above 25.
            info.Bool1 = Utility.Rand(rand, 100) > 90;
            info.Bool2 = Utility.Rand(rand, 100) > 25;
            RandomColors();
        }
        public override IFilter Clone()
        {
            return base.Clone(new RetroPopSquares());
        }
        public override int GetParamCount()
        {
            return 40;
        }
        public override int GetParamMainIndex()
        {
            return 5;
        }
        /// <summary>
        /// Presets 0–19 draw squares and presets 20–39 draw circles. Both halves use the same
        /// sizes, Int1 = 40, 44, …, 116, which Apply turns into cells of 10 to 29 px.
        /// </summary>
        public override void SetParam(int index)
        {
            if (index < 20)
            {
                info.Int1 = 40 + 4 * index;
                info.Bool3 = false;
            }
            else
            {
                info.Int1 = 40 + 4 * (index - 20);
                info.Bool3 = true;
            }
            info.Bool1 = false;
            info.Bool2 = true;
            RandomColors();
        }

        /// <summary>
        /// Apply and DrawShape share this pen and index. The pen's colour and width are overwritten
        /// before each shape, and index keeps cycling through the palette across shapes and across
        /// calls to Apply.
        /// </summary>
        Pen pen = new Pen(Color.White, 5);
        int index;

        public RetroPopSquares()
        {
            Init();
        }
        /// <summary>
        /// Color1, the background, and Color2 are always one dark and one light colour, in random
        /// order, so the first outline contrasts with the background.
        /// </summary>
        public override void RandomColors()
        {
            if (Utility.Rand(rand, 100) > 50)
            {
                info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
                info.Color2 = ColorSpace.PMS.GetLightColor(rand);
            }
            else
            {
                info.Color1 = ColorSpace.PMS.GetLightColor(rand);
                info.Color2 = ColorSpace.PMS.GetDarkColor(rand);
            }
            info.Color3 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color4 = ColorSpace.PMS.GetDarkColor(rand);
            info.Color5 = ColorSpace.PMS.GetLightColor(rand);
            info.Color6 = ColorSpace.PMS.RandomColor(rand, false);
        }
        public override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // A quarter of Int1 gives the cell size. Example: 800×600 with Int1 = 100 gives 25 px
            // cells, a grid of 32×24 cells, a half cell of 12.5 px and gap2 of 6.25 px.
            int squareSize = Math.Max(1, info.Int1 / 4);
            float squareSize2 = squareSize / 2f;
            int sizeX = Math.Max(1, width / squareSize);
            // The row count is derived from the column count and the aspect ratio, so the cells
            // stay roughly square.
            int sizeY = Math.Max(1, sizeX * height / width);

            Bitmap img;
            if (info.Bool1)
            {
                img = (Bitmap)srcImg.Clone();
            }
            else
            {
                // Without keep-background, the shapes are drawn on a new image filled with Color1.
                img = MyImage.NewImage(srcImg, info.Color1);
            }
            Graphics g = Graphics.FromImage(img);
            float gap2 = squareSize2 / 2;

            Color[] colors = new Color[5];
            colors[0] = info.Color2;
            colors[1] = info.Color3;
            colors[2] = info.Color4;
            colors[3] = info.Color5;
            colors[4] = info.Color6;

            // Each true entry marks a cell that a shape has already claimed.
            bool[,] bound = new bool[sizeX, sizeY];

            for (int j = 0; j < sizeX; j++)
            {
                for (int k = 0; k < sizeY; k++)
                {
                    // Claimed cells are skipped, and only draws of 25 or below start a shape, so
                    // most free cells stay empty.
                    if (bound[j, k] || Utility.Rand(rand, 100) > 25)
                    {
                        continue;
                    }

                    int size = Utility.Rand(rand, 2, 3);
                    // The block origin is moved up and left by a random number of cells below
                    // size. The block can therefore start before the current cell, or off the
                    // grid, which is why the marking loop checks bounds.
                    int x = j - Utility.Rand(rand, size);
                    int y = k - Utility.Rand(rand, size);

                    float x2 = x * squareSize + gap2;//方形的绘制位置
                    float y2 = y * squareSize + gap2;
                    // A block of size cells is shrunk by half a cell and offset by a quarter cell,
                    // which centres it. Example: with 25 px cells and size 2, the side is 37.5 px
                    // and starts 6.25 px in.
                    float size2 = size * squareSize - squareSize2;//方形的大小

                    DrawShape(g, colors, x2, y2, size2);

                    if (size > 2)//绘制正方形
                    {
                        int size0 = size - 2;//外圈正方形的大小不能太大
                        // The inner outline spans size − 2 cells and is centred inside the outer
                        // shape by half of the difference in size.
                        float tempDia = size0 * squareSize;
                        index = ++index % colors.Length;
                        pen.Color = colors[index];
                        pen.Width = Math.Max(1, tempDia / 20);
                        if (Utility.Rand(rand, 100) > 75)
                        {
                            pen.Width *= (2 + Utility.Rand(rand, 3));
                        }
                        if (info.Bool3)
                        {
                            g.DrawEllipse(pen, x2 + (size2 - tempDia) / 2, y2 + (size2 - tempDia) / 2, tempDia, tempDia);
                        }
                        else
                        {
                            g.DrawRectangle(pen, x2 + (size2 - tempDia) / 2, y2 + (size2 - tempDia) / 2, tempDia, tempDia);
                        }
                    }

                    // All cells of the block that lie inside the grid are marked, including cells
                    // before (j, k) that the loop has already passed.
                    for (int p = x; p < x + size; p++)
                        for (int q = y; q < y + size; q++)
                        {
                            if (p >= 0 && p < sizeX && q >= 0 && q < sizeY)
                            {
                                bound[p, q] = true;
                            }
                        }
                }
            }

            g.Dispose();
            g = null;

            //根据当前的画刷类型，生成最终的结果
            return ApplyBrush(srcImg, img);
        }
        /// <summary>
        /// Draws a single square or circle outline. It cycles index to pick the next palette colour
        /// and sets the pen width to one twentieth of the side, with a minimum of 1 px. Example: a
        /// 37.5 px side gives about 1.9 px.
        /// </summary>
        public void DrawShape(Graphics g, Color[] colors, float x, float y, float dia)
        {
            // Any exception thrown while drawing is caught and ignored, so the failed shape is
            // skipped.
            try
            {
                // A null palette is rebuilt from Color2 to Color6, so callers outside Apply can
                // pass null.
                if (colors == null)
                {
                    colors = new Color[5];
                    colors[0] = info.Color2;
                    colors[1] = info.Color3;
                    colors[2] = info.Color4;
                    colors[3] = info.Color5;
                    colors[4] = info.Color6;
                }
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (info.Bool2)
                {
                    // The shared pen keeps the Round join for later shapes as well, because
                    // nothing here resets it.
                    pen.LineJoin = LineJoin.Round;
                }
                index = ++index % colors.Length;
                pen.Color = colors[index];
                pen.Width = Math.Max(1, dia / 20);
                if (Utility.Rand(rand, 100) > 75)
                {
                    pen.Width *= (2 + Utility.Rand(rand, 2));
                }

                if (info.Bool3)
                {
                    g.DrawEllipse(pen, x, y, dia, dia);
                }
                else
                {
                    g.DrawRectangle(pen, x, y, dia, dia);
                }
            }
            catch
            { }
        }
    }
    /// <summary>
    /// Covers a grid of Int1 columns with filled dots or squares whose sizes are random. Larger
    /// blocks are placed first where they fit, and each still-free cell then gets a single-cell
    /// dot.
    /// </summary>
    public class RandomSizedDots : Filter
    {
        public override void Init()
        {
            effectType = EffectType.RandomSizedDots;
            // Int1 sets the column count, and Int2 sets the largest dot size in cells. Bool1 keeps
            // the source as the background. Bool2 switches Apply to squares without anti-aliasing.
            info.Initialize(effectType, true, true, true,
                new IntParameter(LanguageItem.Columns, 50, 1, 200, LanguageItem.Horizontal),
                new IntParameter(LanguageItem.DotSize, 5, 1, 20, LanguageItem.DotSizeDescription),
                null, null,
                new BoolParameter(LanguageItem.KeepBackground, false, LanguageItem.KeepBackgroundDescription),
                new BoolParameter(LanguageItem.SmoothEdges, false, LanguageItem.SmoothEdgesDescription),
                null,
                null,
                new ColorParameter(LanguageItem.Background, Color.FromArgb(107, 48, 33), LanguageItem.BackgroundDescription),
                new ColorParameter(Color.FromArgb(0, 178, 160), LanguageItem.Color1Description),
                new ColorParameter(Color.FromArgb(252, 7, 79), LanguageItem.Color2Description),
                new ColorParameter(Color.FromArgb(249, 224, 140), LanguageItem.Color3Description),
                new ColorParameter(Color.FromArgb(0, 128, 128), LanguageItem.Color4Description),
                new ColorParameter(Color.FromArgb(0, 0, 0), LanguageItem.Color5Description));
        }
        public override void RandomValues()
        {
            info.RandomValues(rand);
            info.Int1 = 11 + Utility.Rand(rand, 90);
            // The largest dot size never exceeds 10 cells or the column count.
            info.Int2 = Utility.Rand(rand, 1, Math.Min(10, info.Int1));
            info.Bool1 = Utility.Rand(rand, 100) > 90;
            info.Bool2 = Utility.Rand(rand, 100) > 75;
            RandomColors();
        }
        public override IFilter Clone()
        {
            return base.Clone(new RandomSizedDots());
        }
        public override int GetParamCount()
        {
            return 40;
        }
        public override int GetParamMainIndex()
        {
            return 7;
        }
        /// <summary>
        /// Presets give 4 to 42 columns, with Bool2 false for presets 0–19 and true for presets
        /// 20–39. The largest dot size is fixed at 4 cells.
        /// </summary>
        public override void SetParam(int index)
        {
            if (index < 20)
            {
                info.Int1 = 4 + 2 * index;
                info.Bool2 = false;
            }
            else
            {
                info.Int1 = 4 + 2 * (index - 20);
                info.Bool2 = true;
            }
            info.Int2 = 4;
            info.Bool1 = false;
            RandomColors();
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1Bool1(language, 1, 3);
        }

        public RandomSizedDots()
        {
            Init();
        }
        public override void RandomColors()
        {
            if (Utility.Rand(rand, 100) > 50)
            {
                info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
                info.Color2 = ColorSpace.PMS.GetLightColor(rand);
            }
            else
            {
                info.Color1 = ColorSpace.PMS.GetLightColor(rand);
                info.Color2 = ColorSpace.PMS.GetDarkColor(rand);
            }
            info.Color3 = ColorSpace.PMS.RandomColor(rand, true);
            info.Color4 = ColorSpace.PMS.GetDarkColor(rand);
            info.Color5 = ColorSpace.PMS.GetLightColor(rand);
            info.Color6 = ColorSpace.PMS.RandomColor(rand, true);
        }
        public override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // The cell width is the image width divided by the column count, with a minimum of 1
            // px. Example: 1000×500 with 50 columns gives 20 px cells and 25 rows.
            float squareSize = Math.Max(1, (float)width / info.Int1);
            float squareSize2 = squareSize / 4;
            int sizeX = info.Int1;
            int sizeY = Math.Max(1, sizeX * height / width);

            Bitmap img;
            if (info.Bool1)
            {
                img = (Bitmap)srcImg.Clone();
            }
            else
            {
                img = MyImage.NewImage(srcImg, info.Color1);
            }
            Graphics g = Graphics.FromImage(img);
            // Squares lose half a cell, so they sit 5 px apart when cells are 20 px. Circles lose
            // a quarter of a cell, 2.5 px apart, so neighbouring circles come closer.
            if (info.Bool2)
            {
                g.SmoothingMode = SmoothingMode.None;
                squareSize2 = (float)squareSize / 2;
            }
            else
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
            }
            float gap2 = squareSize2 / 2;
            SolidBrush brush = new SolidBrush(info.Color2);
            Color[] colors = new Color[5];
            colors[0] = info.Color2;
            colors[1] = info.Color3;
            colors[2] = info.Color4;
            colors[3] = info.Color5;
            colors[4] = info.Color6;

            // Each true entry marks a cell that a dot already covers.
            bool[,] bound = new bool[sizeX, sizeY];

            for (int j = 0; j < sizeX; j++)
            {
                for (int k = 0; k < sizeY; k++)
                {
                    if (bound[j, k])
                    {
                        continue;
                    }

                    int maxSize = info.Int2;
                    float size;

                    // When the draw is above 75, the size is biased upward to at least half of the
                    // maximum. Example: a maximum of 5 gives 2.5 plus a random extra below 3.
                    // Sizes can be fractional.
                    if (maxSize > 1 && Utility.Rand(rand, 100) > 75)
                    {
                        size = maxSize / 2f + Utility.Rand(rand, 1 + maxSize / 2);
                    }
                    else
                    {
                        size = Utility.Rand(rand, 1, maxSize);
                    }

                    // The size is clipped so that the block stays inside the grid, which keeps the
                    // bound indexing below in range.
                    if (j + size > sizeX)
                    {
                        size = sizeX - j;
                    }
                    if (k + size > sizeY)
                    {
                        size = sizeY - k;
                    }

                    bool tryAgain = true;

                    // The block shrinks one cell at a time until none of its cells is claimed. A
                    // size of 1 needs no check, because (j, k) itself is free.
                    while (size > 1 && tryAgain != false)
                    {
                        tryAgain = false;
                        for (int m = j; m < j + size; m++)
                        {
                            for (int n = k; n < k + size; n++)
                            {
                                if (bound[m, n])
                                {
                                    tryAgain = true;
                                    break;
                                }
                            }
                        }
                        if (tryAgain)
                        {
                            size--;
                        }
                    }

                    // Each dot gets a random colour from Color2 to Color6.
                    brush.Color = colors[Utility.Rand(rand, colors.Length)];

                    if (info.Bool2)
                    {
                        g.FillRectangle(brush, j * squareSize + gap2, k * squareSize + gap2, size * squareSize - squareSize2, size * squareSize - squareSize2);
                    }
                    else
                    {
                        //使用半径给点缩放，这样每个点之间的距离以最大点的直径为准，最大点会重叠或出现白边，所以减掉一个直径。
                        g.FillEllipse(brush, j * squareSize + gap2, k * squareSize + gap2, size * squareSize - squareSize2, size * squareSize - squareSize2);
                    }

                    //设置边界
                    for (int p = j; p < j + size; p++)
                        for (int q = k; q < k + size; q++)
                        {
                            // A fractional size still marks whole cells. Example: 2.5 marks the
                            // three rows and columns from j to j + 2.
                            if (p >= 0 && p < sizeX && q >= 0 && q < sizeY)
                            {
                                bound[p, q] = true;
                            }
                        }
                }
            }

            //最小尺寸的点随机颜色
            for (int j = 0; j < sizeX; j++)
            {
                for (int k = 0; k < sizeY; k++)
                {
                    // Cells left unclaimed after the first pass get a dot of a single cell.
                    if (bound[j, k])
                    {
                        continue;
                    }
                    //此时应该是最小尺寸了
                    brush.Color = colors[Utility.Rand(rand, colors.Length)];

                    if (info.Bool2)
                    {
                        g.FillRectangle(brush, j * squareSize + gap2, k * squareSize + gap2, squareSize - squareSize2, squareSize - squareSize2);
                    }
                    else
                    {
                        g.FillEllipse(brush, j * squareSize + gap2, k * squareSize + gap2, squareSize - squareSize2, squareSize - squareSize2);
                    }
                }
            }

            // The brush and the Graphics are disposed before ApplyBrush uses img.
            brush.Dispose();
            brush = null;
            g.Dispose();
            g = null;

            //根据当前的画刷类型，生成最终的结果
            return ApplyBrush(srcImg, img);
        }
    }
    /// <summary>
    /// Renders a white-based Sketch, converts it to grey and restores the source's transparency.
    /// </summary>
    public class BlackPencil : Filter
    {
        public override void Init()
        {
            effectType = EffectType.BlackPencil;
            info.Initialize(effectType, false, false, true);
        }
        public BlackPencil()
        {
            Init();
        }
        public override IFilter Clone()
        {
            return base.Clone(new BlackPencil());
        }
        public override Bitmap Apply(Bitmap srcImg)
        {
            Sketch s = new Sketch();
            s.Color1 = Color.White;

            Bitmap img = s.Apply(srcImg);
            (new Grayscale() as Filter).Apply(ref img);
            // The source's alpha is copied back onto the greyscale result.
            MyImage.CopyAlpha(srcImg, img);

            return ApplyBrush(srcImg, img);
        }
    }
    /// <summary>
    /// Prints the image twice as flat threshold silhouettes, one light and one dark, with the dark
    /// layer offset down and to the right over a background colour.
    /// </summary>
    public class Guns : Filter
    {
        public override void Init()
        {
            effectType = EffectType.Guns;
            // Int1, the offset rate, runs from 0 to 100. Int2 is the threshold level, and Bool1
            // and Bool2 pass reverse and exact-value to Threshold. Color1 is the dark layer,
            // Color2 the light layer and Color3 the background.
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.OffsetRate, 40, 0, 100, LanguageItem.Percentage),
                new IntParameter(LanguageItem.Gray, LanguageItem.GrayDescription),
                null, null,
                new BoolParameter(LanguageItem.ReverseColors, false, LanguageItem.ReverseColorsDescription),
                new BoolParameter(LanguageItem.RegardAsExactValue, false, LanguageItem.RegardAsExactValueDescription),
                null,
                new ColorParameter(Color.FromArgb(28, 22, 18), LanguageItem.Color1Description),
                new ColorParameter(Color.FromArgb(218, 218, 232), LanguageItem.Color2Description),
                new ColorParameter(LanguageItem.Background, Color.FromArgb(160, 44, 48), LanguageItem.BackgroundColorDescription));
        }
        public override void RandomValues()
        {
            info.RandomValues(rand);
            // Only the two layer colours are re-drawn, as one dark and one light, and the
            // background is left as it is.
            info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
            info.Color2 = ColorSpace.PMS.GetLightColor(rand);
        }
        public override IFilter Clone()
        {
            return base.Clone(new Guns());
        }
        public override int GetParamCount()
        {
            return 20;
        }
        public override void SetParam(int index)
        {
            // The 20 presets step the threshold from 50 to 145 in steps of 5.
            info.Int2 = 50 + 5 * index;
        }
        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1(language, 2);
        }

        public Guns()
        {
            Init();
        }
        public override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // Both layers use the same threshold settings and differ only in colour.
            Bitmap firstImg = (new Threshold(info.Int2, info.Color1, info.Color1, true, true, info.Bool1, info.Bool2) as Filter).Apply(srcImg);
            Bitmap transparentImg = (new Threshold(info.Int2, info.Color2, info.Color2, true, true, info.Bool1, info.Bool2) as Filter).Apply(srcImg);

            // The offset grows with Int1. Example: 800×600 with Int1 = 40 gives 600 / 61 = 9 px.
            // Because Int1 is at most 100, the divisor is at least 1, and Int1 = 100 makes the
            // offset equal to the shorter side.
            int gap = Math.Min(width, height) / (101 - info.Int1);

            // The canvas is larger by the offset in both directions, so the shifted layer is not
            // cut off.
            Bitmap img = MyImage.NewImage(srcImg, width + gap, height + gap);
            Graphics g = Graphics.FromImage(img);

            g.Clear(info.Color3);

            g.DrawImage(transparentImg, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
            // The Color1 layer is drawn second, so it lies on top of the Color2 layer wherever the
            // two overlap.
            g.DrawImage(firstImg, new Rectangle(gap, gap, width, height), 0, 0, width, height, GraphicsUnit.Pixel);

            g.Dispose();
            g = null;

            // The intermediate threshold images are released, because only img is passed on.
            Utility.DisposeImage(ref firstImg);
            Utility.DisposeImage(ref transparentImg);

            return ApplyBrush(srcImg, img);
        }
    }
}
