/*
 * Redraws the image as square tiles. Each tile takes the colour of one sampled pixel and can be
 * jittered by the variety setting. It is inset by the grid width over a grid-coloured background.
 * Three darker outlines stepping inward and three lighter edge lines on the left and bottom sides
 * give each tile a raised look. Sample pixels that are almost transparent leave their tile
 * undrawn.
 */
using System.Drawing;
using ColorSpace;
using FotoviewLibrary;

namespace PopArtLibrary;

public class MosaicTiles : Filter
{
    public override void Init()
    {
        effectType = EffectType.PopArtMosaicTiles;

        info.Initialize(effectType, false, false, true,
            new IntParameter(LanguageItem.Size, 20, 5, 100, LanguageItem.SizeHint, "px"),
            new IntParameter(LanguageItem.Variety, 0, 0, 100, LanguageItem.VarietyHint, "%"),
            new IntParameter(LanguageItem.GridWidth, 0, 0, 200, LanguageItem.GridWidthHint, "px"),
            null /* int */,
            null /* bool */,
            null /* bool */,
            null /* bool */,
            new ColorParameter(LanguageItem.GridColor, Color.LightGray, LanguageItem.GridColorHint),
            null /* ColorParameter */,
            null /* ColorParameter */,
            null /* ColorParameter */,
            null /* ColorParameter */
        );
    }

    public override void RandomValues()
    {
        info.Int1 = Utility.Rand(rand, 5, 96);
        // Variety is zero about half the time, so some random looks have flat, unjittered tiles.
        info.Int2 = Utility.Rand(rand, 2) == 0 ? 0 : Utility.Rand(rand, 256);
        // About a quarter of random draws get a visible grid, and the rest have none.
        info.Int3 = Utility.Rand(rand, 100) < 25 ? Utility.Rand(rand, 5) : 0;
        info.Color1 = PMS.RandomColor(rand, false);
    }

    public override IFilter Clone()
    {
        return Clone(new MosaicTiles());
    }

    public override int GetParamCount()
    {
        return 20;
    }

    public override void SetParam(int index)
    {
        // The presets cover tile sizes 5 to 24 px, with fixed variety 20 and no grid.
        info.Int1 = 5 + index;
        info.Int2 = 20;
        info.Int3 = 0;
    }

    public override string GetParamName(int language, int index)
    {
        SetParam(index);
        return info.TextInt12(language);
    }

    public MosaicTiles()
    {
        Init();
    }

    public override Bitmap Apply(Bitmap srcImg)
    {
        var w = srcImg.Width;
        var h = srcImg.Height;

        var img = MyImage.NewImage(srcImg);

        var d = info.Int1;
        var dw = d;
        var dh = dw;

        var nx = w / dw;
        var ny = h / dh;

        var g = Graphics.FromImage(img);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        // The background is filled with the grid colour only when there is a gap to show it. With
        // a grid width of 0, the tiles touch.
        if (info.Int3 != 0)
            g.Clear(info.Color1);

        var brush = new SolidBrush(info.Color1);
        var pen = new Pen(Color.Black, 1);

        const int lightness = 10;
        var l = info.Int3;
        var v = info.Int2;

        int w2, h2;

        // The loops run one step past the whole-tile count so that a partial tile at the right and
        // bottom edges is also filled.
        for (var i = 0; i < nx + 1; i++)
        for (var j = 0; j < ny + 1; j++)
        {
            // The colour comes from the tile's top-left pixel, not from an average over the tile.
            var c0 = Utility.GetPixel(srcImg, i * dw, j * dh);

            // A nearly transparent sample (alpha below 16) leaves the tile's area as the
            // background.
            if (c0.A < 16)
                continue;

            // Each channel is moved by a random offset based on variety v and clamped to 0–255, so
            // tiles from even areas still vary in shade.
            brush.Color = Color.FromArgb(
                Utility.ClampToByte(c0.R - v + Utility.Rand(rand, 2 * v + 1)),
                Utility.ClampToByte(c0.G - v + Utility.Rand(rand, 2 * v + 1)),
                Utility.ClampToByte(c0.B - v + Utility.Rand(rand, 2 * v + 1))
            );

            // The tile is shrunk by the grid width plus one pixel. For example, d = 20 and l = 2
            // give a 17 × 17 tile placed 2 px into its cell.
            w2 = d - l - 1;
            h2 = d - l - 1;

            // Main
            g.FillRectangle(brush, i * dw + l, j * dh + l, w2, h2);

            // Outline
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R - 3 * lightness),
                Utility.ClampToByte(brush.Color.G - 3 * lightness),
                Utility.ClampToByte(brush.Color.B - 3 * lightness)
            );
            // The darker rings go from -30 at the outer edge to -10 two pixels in. Each ring is
            // inset one pixel and made two pixels smaller than the one before.
            g.DrawRectangle(pen, i * dw + l, j * dh + l, w2, h2);

            // Outline 2
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R - 2 * lightness),
                Utility.ClampToByte(brush.Color.G - 2 * lightness),
                Utility.ClampToByte(brush.Color.B - 2 * lightness)
            );
            g.DrawRectangle(pen, i * dw + l + 1, j * dh + l + 1, w2 - 2, h2 - 2);

            // Outline 3
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R - lightness),
                Utility.ClampToByte(brush.Color.G - lightness),
                Utility.ClampToByte(brush.Color.B - lightness)
            );
            g.DrawRectangle(pen, i * dw + l + 2, j * dh + l + 2, w2 - 4, h2 - 4);


            // Highlights
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R + 3 * lightness),
                Utility.ClampToByte(brush.Color.G + 3 * lightness),
                Utility.ClampToByte(brush.Color.B + 3 * lightness)
            );
            // The lighter lines cover only the left and bottom edges, in steps of +30, +20 and +10
            // moving inward, opposite the shaded outline.
            g.DrawLine(pen, i * dw + l, j * dh + l, i * dw + l, j * dh + l + h2);
            g.DrawLine(pen, i * dw + l, j * dh + l + h2, i * dw + l + w2, j * dh + l + h2);

            // Highlights 2
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R + 2 * lightness),
                Utility.ClampToByte(brush.Color.G + 2 * lightness),
                Utility.ClampToByte(brush.Color.B + 2 * lightness)
            );
            g.DrawLine(pen, i * dw + l + 1, j * dh + l + 1, i * dw + l + 1, j * dh + l + h2 - 1);
            g.DrawLine(pen, i * dw + l + 1, j * dh + l + h2 - 1, i * dw + l + w2 - 1, j * dh + l + h2 - 1);

            // Highlights 3
            pen.Color = Color.FromArgb(
                Utility.ClampToByte(brush.Color.R + lightness),
                Utility.ClampToByte(brush.Color.G + lightness),
                Utility.ClampToByte(brush.Color.B + lightness)
            );
            g.DrawLine(pen, i * dw + l + 2, j * dh + l + 2, i * dw + l + 2, j * dh + l + h2 - 2);
            g.DrawLine(pen, i * dw + l + 2, j * dh + l + h2 - 2, i * dw + l + w2 - 2, j * dh + l + h2 - 2);
        }

        g.Dispose();
        g = null;

        brush.Dispose();
        brush = null;

        pen.Dispose();
        pen = null;

        return ApplyBrush(srcImg, img);
    }
}
