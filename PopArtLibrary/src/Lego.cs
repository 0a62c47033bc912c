/*
 * Renders an image as a mosaic of building pieces in variants chosen by effectType:
 * EffectType.Lego with studs, legoMinisteck with bevelled straight and L-shaped pieces, and
 * fotoviewLego. Apply posterizes the working image, samples one colour per cell into colors, and
 * paints a flat cell grid. It then walks the cells row by row, grouping matching neighbours into
 * pieces and marking them in done so later cells skip them, and outlines or bevels each piece. The
 * Lego variant then adds studs, while legoMinisteck finishes with a brightness/contrast pass. The
 * filter fields are kept between calls and partly reconfigured on each Apply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
    public class Lego : LegoBase
    {
        /// <summary>
        /// Kept for the life of the filter and reconfigured inside Apply before use rather than
        /// recreated each run.
        /// </summary>
        private GaussianBlur gaussianBlur = new GaussianBlur(8);
        private Sharpen sharpen = new Sharpen();

        private DropShadow dropShadow = new DropShadow();

        /// <summary>
        /// Applied with these constructor settings, only in the legoMinisteck variant, at the end
        /// of Apply.
        /// </summary>
        private BrightnessContrast brightnessContrast = new BrightnessContrast(0, 105);

        /// <summary>
        /// effectType is stored before Init because Init picks parameter defaults and labels from
        /// it; Clone passes it on so copies keep the same variant.
        /// </summary>
        public Lego(EffectType effectType)
        {
            this.effectType = effectType;
            Init();
        }

        public override void Init()
        {
            // Defaults depend on the variant: EffectType.Lego starts with 20 and 220, the others
            // with 15 and 255. The fourth parameter gets a different label for Lego than for the
            // other variants.
            info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.Brick_size, effectType == EffectType.Lego ? 20 : 15, 8, 200, LanguageItem.Size_of_one_brick, "px"),
                    new IntParameter(LanguageItem.Edges, effectType == EffectType.Lego ? 220 : 255, 1, 255, LanguageItem.Edge_strength, ""),
                    new BoolParameter(LanguageItem.Black_and_white_, false, LanguageItem.Draw_using_only_black_and_white_colors),
                    effectType == EffectType.Lego ?
                    new BoolParameter(LanguageItem.Remove_brick_borders, true, LanguageItem.Remove_borders_between_bricks) :
                    new BoolParameter(LanguageItem.Hide_borders, true, LanguageItem.Hide_borders_between_pieces));
        }

        public override void RandomValues()
        {
            // Int1 and Int2 are then overwritten with values drawn from Utility.Rand, replacing
            // whatever info.RandomValues chose for them.
            info.RandomValues(rand);
            info.Int1 = Utility.Rand(rand, 10, 41);
            info.Int2 = 155 + Utility.Rand(rand, 101);
        }

        public override IFilter Clone()
        {
            return base.Clone(new Lego(effectType));
        }

        public override int GetParamCount()
        {
            return 20;
        }

        /// <summary>
        /// Index 3 is the preset that SetParam turns into Int1 = 16 and Int2 = 190.
        /// </summary>
        public override int GetParamMainIndex()
        {
            return 3;
        }

        public override void SetParam(int index)
        {
            // Both branches compute the same values from the index modulo 10, so presets 10–19
            // repeat 0–9: index 3 or 13 gives Int1 = 16 and Int2 = 190, and index 9 gives 28 and
            // 220.
            if (index < 10)
            {
                info.Int1 = 10 + 2 * index;
                info.Int2 = 175 + 5 * index;
            }
            else
            {
                info.Int1 = 10 + 2 * (index - 10);
                info.Int2 = 175 + 5 * (index - 10);
            }
        }

        public override string GetParamName(int language, int index)
        {
            // Like SetParam, this leaves the chosen preset in info as a side effect.
            SetParam(index);
            return info.TextInt12(language);
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            try
            {
                // The second integer parameter drives the posterize pass, which runs in place on
                // the working image before any cell is sampled.
                Bitmap drawImage = Init(srcImg);
                posterize.info.Int1 = info.Int2;
                posterize.Apply(ref drawImage);

                for (int x = 0; x < cx; x++)
                {
                    for (int y = 0; y < cy; y++)
                    {
                        // Each cell takes the colour of its single top-left pixel, not an average
                        // over the cell.
                        Color color = drawImage.GetPixel(x * s, y * s);

                        // Palette snapping is entered when info.Bool2 is set or for fotoviewLego;
                        // for fotoviewLego neither inner branch matches, so the sampled colour is
                        // kept.
                        if (info.Bool2 || effectType == EffectType.fotoviewLego)
                        {
                            if (effectType == EffectType.Lego)
                            {
                                color = GetLegoColor(color);
                            }
                            else if (effectType == EffectType.legoMinisteck)
                            {
                                color = GetMinisteckColor(color);
                            }
                        }

                        // Outside black-and-white mode, near-black becomes (16,16,16). Values up
                        // to 32 per channel become black in black-and-white mode or go through
                        // MultiplyColor(color, 2, 1) otherwise, and all channels above 224 become
                        // white. In black-and-white mode a colour below 16 skips the first test
                        // and lands in the second, so it becomes black.
                        if (color.R < 16 && color.G < 16 && color.B < 16 && !info.Bool1)
                            colors[x, y] = Color.FromArgb(16, 16, 16);
                        else if (color.R <= 32 && color.G <= 32 && color.B <= 32)
                            colors[x, y] = info.Bool1 ? Color.Black : MyColor.MultiplyColor(color, 2, 1);
                        else if (color.R > 224 && color.G > 224 && color.B > 224)
                            colors[x, y] = Color.White;
                        else
                            colors[x, y] = color;
                        // done is reset here so the grouping pass below starts with every cell
                        // unclaimed.
                        done[x, y] = false;
                    }
                }

                Graphics g = Graphics.FromImage(drawImage);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                SolidBrush brush = new SolidBrush(Color.Black);
                // Flat fill: every cell is painted as an s×s square, and where later drawing is
                // inset this colour stays visible between pieces. Variants other than Lego paint
                // MultiplyColor(color, 6, 12) instead of the raw colour unless in black-and-white
                // mode.
                for (int x = 0; x < cx; x++)
                {
                    for (int y = 0; y < cy; y++)
                    {
                        if (!info.Bool1 && effectType != EffectType.Lego)
                            brush.Color = MyColor.MultiplyColor(colors[x, y], 6, 12);
                        else
                            brush.Color = colors[x, y];
                        g.FillRectangle(brush, x * s, y * s, s, s);
                    }
                }

                if (info.Bool1 || effectType == EffectType.fotoviewLego)
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                else
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The conditional binds after ||, so the divisor is 30 when black-and-white or
                // Lego and 20 otherwise, floored at 1 pixel. For example, s = 60 gives 2 for Lego
                // and 3 for legoMinisteck.
                float pt = Math.Max(1, info.Bool1 || effectType == EffectType.Lego ? (float)s / 30 : (float)s / 20);
                Pen pen = new Pen(Color.FromArgb(info.Bool1 ? 128 : 64, 0, 0, 0), pt);
                // pen2 is a faint outline used only for the random extra Lego outlines further
                // down.
                Pen pen2 = new Pen(Color.FromArgb(32, 0, 0, 0), pt);

                brush.Color = Color.FromArgb(48, 0, 0, 0);

                // Rows are walked outer and columns inner, so a piece anchored at (x, y) only
                // claims cells to its right or below, and cells already marked done by an earlier
                // piece are skipped.
                for (int y = 0; y < cy; y++)
                {
                    for (int x = 0; x < cx; x++)
                    {
                        if (!done[x, y])
                        {
                            Color color = colors[x, y];

                            int h = 2;
                            if (effectType == EffectType.Lego)
                            {
                                // Random height hint for Lego: draws below 3 map to 2, 3–4 to 3,
                                // 5–6 to 6 and anything higher to 4. The hint only feeds GetX,
                                // because h is chosen again once l is known.
                                h = Utility.Rand(rand, 10);
                                if (h < 3)
                                    h = 2;
                                else if (h < 5)
                                    h = 3;
                                else if (h < 7)
                                    h = 6;
                                else
                                    h = 4;
                            }
                            else if (effectType == EffectType.legoMinisteck)
                            {
                                // For legoMinisteck a result of 3 is drawn once more; this value
                                // also only feeds GetX.
                                h = Utility.Rand(rand, 2, 2);
                                if (h == 3)
                                    h = Utility.Rand(rand, 2, 2);
                            }

                            // l is the piece width in cells; it sizes ll, the done marking and
                            // rect below.
                            int l = GetX(x, y, h);

                            int[] ll = new int[l];


                            int a = 1;
                            int shape = 0;

                            if (effectType == EffectType.Lego)
                            {
                                // Narrow pieces (l ≤ 2) get a random height from 2 +
                                // Utility.Rand(rand, 5), with 5 folded to 4; wider pieces are
                                // capped at 2 rows.
                                h = l <= 2 ? 2 + Utility.Rand(rand, 5) : 2;
                                if (h == 5)
                                    h = 4;
                                // ll[k] counts how many rows from y keep matching the anchor
                                // colour in column x + k, stopping at the first mismatch and never
                                // exceeding h.
                                for (int k = 0; k < l; k++)
                                {
                                    ll[k] = 1;
                                    for (int y2 = y + 1; y2 < y + h; y2++)
                                    {
                                        if (!MatchColors(x, y, x + k, y2))
                                            break;

                                        ll[k]++;
                                    }
                                }

                                // The piece height a is the shortest column run, so the brick
                                // stays rectangular: with l = 2, h = 4 and ll = {3, 2}, a = 2 and
                                // a 2×2 block is marked done.
                                a = ll[0];
                                for (int k = 1; k < ll.Length; k++)
                                {
                                    if (ll[k] < a)
                                        a = ll[k];
                                }

                                if (a == 5)
                                    a = 4;

                                for (int x2 = 0; x2 < l; x2++)
                                {
                                    for (int y2 = 0; y2 < a; y2++)
                                    {
                                        done[x + x2, y + y2] = true;
                                    }
                                }
                            }
                            else if (effectType == EffectType.legoMinisteck)
                            {
                                // legoMinisteck pieces start as a one-row run of l cells; a run of
                                // 3 stays straight, and shorter runs try to grow downward.
                                a = 1;
                                for (int x2 = 0; x2 < l; x2++)
                                {
                                    done[x + x2, y] = true;
                                }

                                if (l != 3)
                                {
                                    // For a two-cell run, matches under both cells make a 2×2
                                    // square. Otherwise a single match under the left or right
                                    // cell makes an L (shape 4 or 3) and marks that one extra
                                    // cell.
                                    if (l == 2)
                                    {
                                        if (MatchColors(x, y, x, y + 1) && MatchColors(x, y, x + 1, y + 1))
                                        {
                                            a = 2;
                                            done[x, y + 1] = done[x + 1, y + 1] = true;
                                        }
                                        else if (MatchColors(x, y, x, y + 1))
                                        {
                                            shape = 4;
                                            done[x, y + 1] = true;
                                        }
                                        else if (MatchColors(x, y, x + 1, y + 1))
                                        {
                                            shape = 3;
                                            done[x + 1, y + 1] = true;
                                        }
                                    }
                                    else if (l == 1)
                                    {
                                        // For a single cell, a three-high column is tried first.
                                        // Then come L shapes reaching down-left (shape 1) or
                                        // down-right (shape 2), then a two-high column, and
                                        // finally a lone cell.
                                        if (MatchColors(x, y, x, y + 1) && MatchColors(x, y, x, y + 2))
                                        {
                                            a = 3;
                                            done[x, y + 1] = done[x, y + 2] = true;
                                        }
                                        else if (MatchColors(x, y, x, y + 1) && MatchColors(x, y, x - 1, y + 1))
                                        {
                                            shape = 1;
                                            done[x, y + 1] = done[x - 1, y + 1] = true;
                                        }
                                        else if (MatchColors(x, y, x, y + 1) && MatchColors(x, y, x + 1, y + 1))
                                        {
                                            shape = 2;
                                            done[x, y + 1] = done[x + 1, y + 1] = true;
                                        }
                                        else if (MatchColors(x, y, x, y + 1))
                                        {
                                            a = 2;
                                            done[x, y + 1] = true;
                                        }
                                        else
                                            a = 1;
                                    }
                                }
                            }

                            if (!info.Bool1 && effectType == EffectType.legoMinisteck)
                            {
                                pen.Color = Color.FromArgb(160 + Utility.Rand(rand, 65), 0, 0, 0);
                            }

                            // rect bounds the piece in pixels, l cells wide and a cells tall. For
                            // L shapes a stays 1, so rect covers only the top row and serves just
                            // to size the inset t.
                            Rectangle rect = new Rectangle(x * s, y * s, l * s, a * s);
                            Point[] points1 = null, points2 = null, points3 = null, points4 = null, points5 = null;
                            if (shape != 0)
                            {
                                // Each L shape is a six-vertex outline. x1 and x2 give vertex
                                // offsets in cells from (x, y), and x3 and x4 give the sign in
                                // which each vertex moves to step toward the inside of the
                                // outline.
                                int[] x1 = null, x2 = null, x3 = null, x4 = null;

                                if (shape == 1)
                                {
                                    x1 = new int[] { 0, 1, 1, -1, -1, 0 };
                                    x2 = new int[] { 0, 0, 2, 2, 1, 1 };
                                    x3 = new int[] { 1, -1, -1, 1, 1, 1 };
                                    x4 = new int[] { 1, 1, -1, -1, 1, 1 };
                                }
                                else if (shape == 2)
                                {
                                    x1 = new int[] { 0, 1, 1, 2, 2, 0 };
                                    x2 = new int[] { 0, 0, 1, 1, 2, 2 };
                                    x3 = new int[] { 1, -1, -1, -1, -1, 1 };
                                    x4 = new int[] { 1, 1, 1, 1, -1, -1 };
                                }
                                else if (shape == 3)
                                {
                                    x1 = new int[] { 0, 2, 2, 1, 1, 0 };
                                    x2 = new int[] { 0, 0, 2, 2, 1, 1 };
                                    x3 = new int[] { 1, -1, -1, 1, 1, 1 };
                                    x4 = new int[] { 1, 1, -1, -1, -1, -1 };
                                }
                                else if (shape == 4)
                                {
                                    x1 = new int[] { 0, 2, 2, 1, 1, 0 };
                                    x2 = new int[] { 0, 0, 1, 1, 2, 2 };
                                    x3 = new int[] { 1, -1, -1, -1, -1, 1 };
                                    x4 = new int[] { 1, 1, -1, -1, -1, -1 };
                                }


                                points1 = new Point[6];
                                points2 = new Point[6];
                                points3 = new Point[6];
                                points4 = new Point[6];
                                points5 = new Point[6];
                                // points1 lies on cell corners, and points2 to points5 are copies
                                // moved t+1 to t+4 pixels inward. For example, s = 15 with shape 3
                                // gives a 30×15 rect, t = 2 and insets of 3 to 6 pixels. The inset
                                // copies are only filled in colour mode, since black-and-white
                                // draws points1 alone.
                                for (int k = 0; k < 6; k++)
                                {
                                    points1[k] = new Point((x + x1[k]) * s, (y + x2[k]) * s);
                                    int t = Math.Max(1, (rect.Width + rect.Height) / 18);
                                    if (!info.Bool1)
                                    {
                                        points2[k] = new Point(((x + x1[k]) * s + x3[k] * (t + 1)), ((y + x2[k]) * s + x4[k] * (t + 1)));
                                        points3[k] = new Point(((x + x1[k]) * s + x3[k] * (t + 2)), ((y + x2[k]) * s + x4[k] * (t + 2)));
                                        points4[k] = new Point(((x + x1[k]) * s + x3[k] * (t + 3)), ((y + x2[k]) * s + x4[k] * (t + 3)));
                                        points5[k] = new Point(((x + x1[k]) * s + x3[k] * (t + 4)), ((y + x2[k]) * s + x4[k] * (t + 4)));
                                    }
                                }
                            }

                            // Black-and-white mode draws only outlines over the flat fill: grey
                            // (48,48,48) on dark pieces and black on the rest.
                            if (info.Bool1)
                            {
                                if (color.R <= 32 && color.G <= 32 && color.B <= 32)
                                    pen.Color = Color.FromArgb(48, 48, 48);
                                else
                                    pen.Color = Color.Black;

                                if (points1 == null)
                                {
                                    g.DrawRectangle(pen, rect);
                                }
                                else
                                    g.DrawPolygon(pen, points1);
                            }
                            else
                            {
                                if (color.R <= 32 && color.G <= 32 && color.B <= 32)
                                    pen.Color = Color.FromArgb(16, 16, 16);
                                else
                                    pen.Color = Color.FromArgb(64, 0, 0, 0);

                                // DrawRectangle only outlines for Lego and paints a bevel for the
                                // other variants. L shapes pass points2–points5, which that method
                                // receives as its points1–points4, so the outermost bevel ring
                                // sits t+1 pixels inside the cell edges.
                                if (points1 == null)
                                {
                                    DrawRectangle(g, pen, color, rect.X, rect.Y, rect.Width, rect.Height);
                                    if (effectType == EffectType.Lego)
                                    {
                                        // At most one extra faint outline is added, one pixel
                                        // wider or narrower in each direction. The
                                        // Utility.Rand(rand, 15) checks run in order and stop at
                                        // the first that returns 0.
                                        int rr = 15;
                                        if (Utility.Rand(rand, rr) == 0)
                                        {
                                            DrawRectangle(g, pen2, color, x * s, y * s, l * s + 1, a * s + 1);
                                        }
                                        else if (Utility.Rand(rand, rr) == 0)
                                        {
                                            DrawRectangle(g, pen2, color, x * s, y * s, l * s + 1, a * s - 1);
                                        }
                                        else if (Utility.Rand(rand, rr) == 0)
                                        {
                                            DrawRectangle(g, pen2, color, x * s, y * s, l * s - 1, a * s + 1);
                                        }
                                        else if (Utility.Rand(rand, rr) == 0)
                                        {
                                            DrawRectangle(g, pen2, color, x * s, y * s, l * s - 1, a * s - 1);
                                        }
                                    }
                                }
                                else
                                    DrawRectangle(g, pen, color, rect.X, rect.Y, rect.Width, rect.Height, points2, points3, points4, points5);
                            }
                        }
                    }
                }


                if (effectType == EffectType.Lego)
                {
                    // The stud circle is inset 9/42 of s and spans 24/42 of s, which centres it in
                    // the cell because 9 + 24 + 9 = 42. At s = 42 it is a 24-pixel circle at
                    // offset (9, 9).
                    RectangleF rect = new RectangleF((float)s * 9 / 42, (float)s * 9 / 42, (float)s * 24 / 42, (float)s * 24 / 42);

                    if (info.Bool1)
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        // Pen width scales with the circle: at s = 42, (24 + 24) / 40 = 1.2
                        // pixels, floored at 1.
                        Pen circlePen = new Pen(Color.Black, Math.Max(1, (rect.Width + rect.Height) / 40));
                        for (int y = 0; y < cy; y++)
                        {
                            for (int x = 0; x < cx; x++)
                            {
                                Color c = colors[x, y];
                                // Stud outlines are tinted from the cell: fixed greys for very
                                // dark or very light cells, otherwise each channel times 8/7
                                // capped at 255 (210 becomes 240).
                                if (c.R <= 32 && c.G <= 32 && c.B <= 32)
                                    circlePen.Color = Color.FromArgb(48, 48, 48);
                                else if (c.R >= 224 && c.G >= 224 && c.B >= 224)
                                    circlePen.Color = Color.FromArgb(208, 208, 208);
                                else
                                    circlePen.Color = Color.FromArgb(Math.Min(255, c.R * 8 / 7), Math.Min(255, c.G * 8 / 7), Math.Min(255, c.B * 8 / 7));
                                g.DrawEllipse(circlePen, x * s + rect.X, y * s + rect.Y, rect.Width, rect.Height);
                            }
                        }
                        
                         circlePen.Dispose();circlePen = null;
                    }
                    else
                    {
                        // The blur's Int1 is set to 6 on every run, then the in-place blur and
                        // sharpen passes rework the brick grid before studs are drawn.
                        gaussianBlur.info.Int1 = 6;
                        gaussianBlur.Apply(ref drawImage);

                        sharpen.Apply(ref drawImage);
                        
                        // The blur and sharpen passes take drawImage by ref, so the Graphics is
                        // rebuilt here to draw on whatever bitmap drawImage now holds.
                        g.Dispose();
                        g = Graphics.FromImage(drawImage);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        // image is an s×s scratch bitmap shared by every stud colour;
                        // MakeTransparent clears it before each new colour is drawn onto it.
                        Bitmap image = MyImage.NewImage(srcImg, s, s);
                        Graphics tempG = Graphics.FromImage(image);
                        tempG.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        // Shadow offsets grow with s: s = 20 gives side = 2 and s = 60 gives 4.
                        // Int3 and Int4 are both 5 + s/4.
                        int side = 1 + Math.Max(1, s / 20);
                        dropShadow.info.Int1 = -side;
                        dropShadow.info.Int2 = side;
                        dropShadow.info.Int3 = 5 + s / 4;
                        dropShadow.info.Int4 = 5 + s / 4;
                        // Cache of shadowed stud bitmaps, keyed by the colour's hex string and
                        // searched linearly, so each distinct cell colour runs the drop-shadow
                        // filter once.
                        List<KeyValuePair<string, Bitmap>> keys = new List<KeyValuePair<string, Bitmap>>();

                        for (int y = 0; y < cy; y++)
                        {
                            for (int x = 0; x < cx; x++)
                            {
                                string key = ColorSpace.ColorSpaceConverter.Color2HEX(colors[x, y]);

                                Bitmap image2 = null;
                                foreach (KeyValuePair<string, Bitmap> pair in keys)
                                {
                                    if (pair.Key == key)
                                    {
                                        image2 = pair.Value;
                                        break;
                                    }
                                }

                                if (image2 == null)
                                {
                                    MyImage.MakeTransparent(image);
                                    Color c = colors[x, y];
                                    // The stud fill is derived from the cell colour, with
                                    // MultiplyColor ratios that fall as the colour brightens
                                    // (15/10, 11/10, 21/20) and near-black forced to (16,16,16).
                                    if (c.R < 8 && c.G < 8 && c.B < 8)
                                        brush.Color = Color.FromArgb(16, 16, 16);
                                    else if (c.R < 32 && c.G < 32 && c.B < 32)
                                        brush.Color = MyColor.MultiplyColor(c, 15, 10);
                                    else if (c.R < 64 && c.G < 64 && c.B < 64)
                                        brush.Color = MyColor.MultiplyColor(c, 11, 10);
                                    else
                                        brush.Color = MyColor.MultiplyColor(c, 21, 20);

                                    tempG.FillEllipse(brush, rect);
                                    // dropShadow.Apply returns a separate bitmap, possibly larger
                                    // than s×s, and that bitmap is what gets cached and drawn.
                                    image2 = dropShadow.Apply(image);

                                    keys.Add(new KeyValuePair<string, Bitmap>(key, image2));
                                }

                                if (image2 != null)
                                    g.DrawImage(image2, x * s - (image2.Width - s) / 2 - 1, y * s - (image2.Height - s) / 2);
                            }
                        }

                        // Cached bitmaps are disposed only after every cell has been drawn, since
                        // cells of the same colour share them.
                        foreach (KeyValuePair<string, Bitmap> pair in keys)
                        {
                            Bitmap image3 = pair.Value;
                            Utility.DisposeImage(ref image3);
                        }
                    }

                }
                else if (effectType == EffectType.legoMinisteck)
                {
                    // legoMinisteck ends with the brightness/contrast filter configured in the
                    // field initializer.
                    brightnessContrast.Apply(ref drawImage);
                }


                pen.Dispose(); pen = null;
                pen2.Dispose(); pen2 = null;
                brush.Dispose(); brush = null;
                g.Dispose(); g = null;

                // ApplyBrush combines the source with the finished mosaic to produce the returned
                // image.
                return ApplyBrush(srcImg, drawImage);
            }
            catch (Exception ex)
            {
                // Any exception is reported through MyMsgBox.ErrorBoxDev, and Apply then returns
                // null, so callers must handle a null result.
                MyMsgBox.ErrorBoxDev(ex);
            }

            return null;
        }

        private void DrawRectangle(Graphics g, Pen pen, Color color, int x, int y, int width, int height)
        {
            DrawRectangle(g, pen, color, x, y, width, height, null, null, null, null);
        }
        /// <summary>
        /// EffectType.Lego gets only a plain outline with the given pen. Other variants get four
        /// nested layers, either rectangles or the four inset polygons the caller passes.
        /// </summary>
        private void DrawRectangle(Graphics g, Pen pen, Color color, int x, int y, int width, int height, Point[] points1, Point[] points2, Point[] points3, Point[] points4)
        {
            if (effectType == EffectType.Lego)
            {
                g.DrawRectangle(pen, x, y, width, height);
                return;
            }
            // Bevel depth scales with the piece: range = max(1, (width + height) / 18), and the
            // layer pen is twice that wide with round joins, so layer corners are rounded.
            int range = Math.Max(1, (width + height) / 18);

            SolidBrush brush = new SolidBrush(color);
            Pen pen2 = new Pen(brush.Color, Math.Max(1, 2 * range));
            pen2.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            if (points1 == null)
            {
                // Layers are inset range + 1, with each next layer one pixel further in. For x =
                // 0, y = 0, 30×15, range goes from 2 to 3, giving layers (3,3,24,9), (4,4,22,7),
                // (5,5,20,5) and (6,6,18,3) drawn with a 4-pixel pen.
                range++;
                Rectangle r1 = new Rectangle(x + range, y + range, width - 2 * range, height - 2 * range);
                Rectangle r2 = new Rectangle(x + range + 1, y + range + 1, width - 2 * range - 2, height - 2 * range - 2);
                Rectangle r3 = new Rectangle(x + range + 2, y + range + 2, width - 2 * range - 4, height - 2 * range - 4);
                Rectangle r4 = new Rectangle(x + range + 3, y + range + 3, width - 2 * range - 6, height - 2 * range - 6);


                // Layers go from outside in with MultiplyColor ratios 20/17, 20/18, 20/19 and then
                // the plain colour. Each layer is stroked and filled, so the thick round-joined
                // stroke softens its edge.
                brush.Color = MyColor.MultiplyColor(color, 20, 17);
                pen2.Color = brush.Color;
                g.DrawRectangle(pen2, r1);
                g.FillRectangle(brush, r1);

                brush.Color = MyColor.MultiplyColor(color, 20, 18);
                pen2.Color = brush.Color;
                g.DrawRectangle(pen2, r2);
                g.FillRectangle(brush, r2);

                brush.Color = MyColor.MultiplyColor(color, 20, 19);
                pen2.Color = brush.Color;
                g.DrawRectangle(pen2, r3);
                g.FillRectangle(brush, r3);


                brush.Color = color;
                pen2.Color = brush.Color;
                g.DrawRectangle(pen2, r4);
                g.FillRectangle(brush, r4);
            }
            else
            {
                // Polygon layers use the same colour steps over the caller's inset outlines,
                // outermost first.
                brush.Color = MyColor.MultiplyColor(color, 20, 17);
                pen2.Color = brush.Color;
                g.DrawPolygon(pen2, points1);
                g.FillPolygon(brush, points1);

                brush.Color = MyColor.MultiplyColor(color, 20, 18);
                pen2.Color = brush.Color;

                g.DrawPolygon(pen2, points2);
                g.FillPolygon(brush, points2);

                brush.Color = MyColor.MultiplyColor(color, 20, 19);
                pen2.Color = brush.Color;
                g.DrawPolygon(pen2, points3);
                g.FillPolygon(brush, points3);

                brush.Color = color;
                pen2.Color = brush.Color;
                g.DrawPolygon(pen2, points4);
                g.FillPolygon(brush, points4);
            }
            pen2.Dispose();
            pen2 = null;
        }

        /// <summary>
        /// Palette colours are copied from ColorSpace.Lego.colors on first use and reused;
        /// MyColor.GetNearestColor then picks the palette entry closest to the sample.
        /// </summary>
        private Color[] legoColors;
        private Color GetLegoColor(Color color)
        {
            if (legoColors == null)
            {
                LegoColor[] lc = ColorSpace.Lego.colors;
                legoColors = new Color[lc.Length];
                for (int i = 0; i < lc.Length; i++)
                {
                    legoColors[i] = lc[i].color;
                }
            }

            return MyColor.GetNearestColor(legoColors, color);
        }

        /// <summary>
        /// Same lazy cache as legoColors, built from Ministeck.colors.
        /// </summary>
        private Color[] ministeckColors;
        private Color GetMinisteckColor(Color color)
        {
            if (ministeckColors == null)
            {
                MinisteckColor[] lc = Ministeck.colors;
                ministeckColors = new Color[lc.Length];
                for (int i = 0; i < lc.Length; i++)
                {
                    ministeckColors[i] = lc[i].color;
                }
            }

            return MyColor.GetNearestColor(ministeckColors, color);
        }
    }
}
