/*
 * Turns a photo into a grid of round lights. The first pass locks the source and averages each
 * square block into a colours array, and can raise the saturation to full. The second pass draws
 * one filled circle per block on a new image cleared to the background colour. The result is
 * passed through ApplyBrush with the source.
 */
using System;
using System.Drawing;
using ColorSpace;
using FotoviewLibrary;

namespace PopArtLibrary;

public class DiscoLights : Filter
{
    public override void Init()
    {
        effectType = EffectType.PopArtDiscoLights;

        info.Initialize(effectType, false, false, true,
            new IntParameter(LanguageItem.BlockSize, 20, 10, 100, LanguageItem.BlockSizeHint, "px"),
            new BoolParameter(LanguageItem.Colorful, true, LanguageItem.ColorfulHint),
            null /* bool */,
            new ColorParameter(LanguageItem.BackgroundColor, Color.Black, LanguageItem.TheColorToBeFilledInTheBlank),
            null /* ColorParameter */
        );
    }

    public override void RandomValues()
    {
        info.Int1 = Utility.Rand(rand, 1, 50);
        info.Color1 = PMS.GetDarkColor(rand);
    }

    public override IFilter Clone()
    {
        return Clone(new DiscoLights());
    }

    public DiscoLights()
    {
        Init();
    }

    public override int GetParamCount()
    {
        return 40;
    }

    public override int GetParamMainIndex()
    {
        return 0;
    }

    /// <summary>
    /// Indexes 0 to 19 give colourful blocks of 10 to 29 px. Indexes 20 to 39 give the same sizes
    /// with the original saturation. Each preset uses a black background.
    /// </summary>
    public override void SetParam(int index)
    {
        if (index < 20)
        {
            info.Int1 = 10 + index;
            info.Bool1 = true;
        }
        else
        {
            info.Int1 = 10 + index - 20;
            info.Bool1 = false;
        }

        info.Color1 = Color.Black;
    }

    public override string GetParamName(int language, int index)
    {
        SetParam(index);
        return info.TextInt1Bool1(language, 1, 1);
    }

    public override Bitmap Apply(Bitmap srcImg)
    {
        var w = srcImg.Width;
        var h = srcImg.Height;

        var data = Utility.LockBits(srcImg, w, h, System.Drawing.Imaging.ImageLockMode.ReadOnly);

        var d = info.Int1;

        // The block counts round up so partial edge blocks are kept. For example, w = 105 and d =
        // 20 give w2 = 6, and the last column covers only 5 px.
        var w2 = w / d;
        var h2 = h / d;

        if (w % d > 0) w2++;
        if (h % d > 0) h2++;

        var colors = new byte[w2, h2, 3];

        unsafe
        {
            var ptr = (byte*)data.Scan0.ToPointer();

            for (var i = 0; i < w2; i++)
            for (var j = 0; j < h2; j++)
            {
                double r = 0, g = 0, b = 0;
                var n = 0;

                for (var y = 0; y < d; y++)
                for (var x = 0; x < d; x++)
                    if (i * d + x < w && j * d + y < h)
                    {
                        // Four bytes per pixel are assumed. Blue is stored at offset 0 and red at
                        // offset 2, in the GDI+ BGRA order.
                        var p = ptr + (long)(j * d + y) * data.Stride + (i * d + x) * 4;
                        r += p[2];
                        g += p[1];
                        b += p[0];
                        n++;
                    }

                if (n <= 0)
                    continue;

                var c = new RGB(Utility.Byte(r / n), Utility.Byte(g / n), Utility.Byte(b / n));

                if (info.Bool1)
                {
                    var hsl = ColorSpaceConverter.RGB2HSL(c);
                    // Setting saturation to 1 keeps the block's hue and lightness but makes its
                    // colour as strong as it can be.
                    hsl.S = 1d;
                    ColorSpaceConverter.HSL2RGB(hsl, c);
                }

                colors[i, j, 0] = c.Red;
                colors[i, j, 1] = c.Green;
                colors[i, j, 2] = c.Blue;
            }
        }

        Utility.UnlockBits(srcImg, data);

        var img = MyImage.NewImage(srcImg, info.Color1);
        var g2 = Graphics.FromImage(img);
        g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        var brush = new SolidBrush(info.Color1);

        // The inset is one tenth of the block size, with a minimum of 1. With d = 20, m = 2, so
        // each circle is 16 px across with a 2 px gap on every side.
        var m = Math.Max(1, d / 10);

        for (var i = 0; i < w2; i++)
        for (var j = 0; j < h2; j++)
        {
            brush.Color = Color.FromArgb(colors[i, j, 0], colors[i, j, 1], colors[i, j, 2]);
            g2.FillEllipse(brush, i * d + m, j * d + m, d - 2 * m, d - 2 * m);
        }

        g2.Dispose();
        g2 = null;

        return ApplyBrush(srcImg, img);
    }
}
