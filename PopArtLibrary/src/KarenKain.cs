/*
 * Produces a poster-style image: a copy of the source is cleared to the background colour, covered
 * with fixed upright and tilted colour blocks laid out on a 320×400 design grid and scaled to the
 * image, then overlaid with a Threshold rendering of the original photo. The constructor runs Init
 * so info holds the size, bold and seven colour parameters before Apply reads them. SetParam and
 * GetParamName map preset indexes onto Int1, the value handed to Threshold.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
    public class KarenKain : Filter
    {
        public override void Init()
        {
            effectType = EffectType.KarenKain;
            info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.Size, LanguageItem.Pixels),
                    null, null, null,
                    new BoolParameter(LanguageItem.Bold, false, LanguageItem.Basic),
                    null, null, null,
                    new ColorParameter(Color.FromArgb(204, 72, 120), LanguageItem.Background_Fill),
                    new ColorParameter(Color.FromArgb(244, 146, 118), LanguageItem.Fill_1),
                    new ColorParameter(Color.FromArgb(242, 118, 18), LanguageItem.Fill_2),
                    new ColorParameter(Color.FromArgb(228, 226, 164, 10), LanguageItem.Fill_3),
                    new ColorParameter(Color.FromArgb(176, 182, 122), LanguageItem.Fill_4),
                    new ColorParameter(Color.FromArgb(154, 180, 212), LanguageItem.Fill_5),
                    new ColorParameter(LanguageItem.Text, Color.FromArgb(0, 0, 0), LanguageItem.Fill_6));
        }

        public override void RandomValues()
        {
            // After the generic randomization, Color7 (the colour passed to Threshold in Apply) is
            // replaced with a colour from PMS.GetDarkColor.
            info.RandomValues(rand);
            info.Color7 = PMS.GetDarkColor(rand);
        }

        public override IFilter Clone()
        {
            return base.Clone(new KarenKain());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override void SetParam(int index)
        {
            // Linear preset mapping: index 0 gives 50, 10 gives 100, 19 gives 145.
            info.Int1 = 50 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is written into info before formatting, so asking for a name changes the
            // current Int1.
            SetParam(index);
            return info.TextInt1(language);
        }

        public KarenKain()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;
            Color color1 = info.Color1; //背景
            Color color2 = info.Color2;
            Color color3 = info.Color3;
            Color color4 = info.Color4;
            Color color5 = info.Color2;
            Color color6 = info.Color5;
            Color color7 = info.Color6;

            // The clone only supplies a bitmap of the same size; it is cleared at once, so no
            // source pixels remain in drawImg before the overlay is drawn.
            Bitmap drawImg = (Bitmap)srcImg.Clone();
            Graphics g = Graphics.FromImage(drawImg);
            g.Clear(color1);
            SolidBrush brush = new SolidBrush(color3);

            // Every coordinate is scaled from the 320×400 design with integer division; for
            // example, a 640×800 image makes this first block 360×320 pixels.
            int x1 = 320;
            int y1 = 400;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            g.FillRectangle(brush, 0, 0, width * 180 / x1, height * 160 / y1);
            brush.Color = color5;
            // Using the smaller scaled side keeps this top-right block square when the aspect
            // differs from 320:400: at 640×400, min(240, 120) gives 120.
            int side = Math.Min(width * 120 / x1, height * 120 / y1);
            g.FillRectangle(brush, width - side, 0, side, side);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Translating, rotating, then filling from the origin makes each block pivot on its
            // own top-left anchor. ResetTransform after each block keeps the next translation
            // absolute instead of stacking onto this one.
            g.TranslateTransform(width * 8 / x1, height * 124 / y1);
            g.RotateTransform(330f);
            brush.Color = color2;
            g.FillRectangle(brush, 0, 0, width * 146 / x1, height * 240 / y1);
            g.ResetTransform();

            g.TranslateTransform(width * 18 / x1, height * 220 / y1);
            g.RotateTransform(344f);
            brush.Color = color7;
            g.FillRectangle(brush, 0, 0, width * 62 / x1, height * 186 / y1);
            g.ResetTransform();

            g.TranslateTransform(width * 178 / x1, height * 40 / y1);
            g.RotateTransform(344f);
            brush.Color = color6;
            g.FillRectangle(brush, 0, 0, width * 124 / x1, height * 186 / y1);
            g.ResetTransform();

            g.TranslateTransform(width * 52 / x1, height * 290 / y1);
            g.RotateTransform(30f);
            brush.Color = color4;
            g.FillRectangle(brush, 0, 0, width * 92 / x1, height * 80 / y1);
            g.ResetTransform();

            g.TranslateTransform(width * 270 / x1, height * 8 / y1);
            g.RotateTransform(37f);
            brush.Color = color4;
            g.FillRectangle(brush, 0, 0, width * 122 / x1, height * 94 / y1);
            g.ResetTransform();

            brush.Dispose();

            // Threshold reads the untouched srcImg, so the blocks drawn above do not affect the
            // overlay.
            Filter t = new Threshold(info.Int1, info.Color7, Color.White, true, true, info.Bool1, false);
            Bitmap paintImage = t.Apply(srcImg);
            ImageAttributes att = MyGraphics.GetImageAttributes(80);
            g.DrawImage(paintImage, new Rectangle(0, 0, drawImg.Width, drawImg.Height), 0, 0, paintImage.Width, paintImage.Height, GraphicsUnit.Pixel, att);
            att.Dispose(); att = null;

            g.Dispose();
            g = null;

            Utility.DisposeImage(ref paintImage);
            return base.ApplyBrush(srcImg, drawImg);
        }
    }
}
