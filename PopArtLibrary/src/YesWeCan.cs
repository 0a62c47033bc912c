/*
 * Posterizes a photo into four flat color layers and can add a text band below and a frame around
 * it. The source is optionally smoothed with an edge-preserving blur and gamma-corrected by Int1.
 * Each pixel is then classified by Darker against rising limits of 80, 120, 160 and 200 and
 * written into a clone of the source as Color1 to Color4, with the 160 to 200 range striped. When
 * Bool3 is set and the text is not empty, a taller image gets a Color1 band carrying the text in
 * Color3. Bool1 adds a Color4 outside frame before ApplyBrush.
 */
using System;
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PopArtLibrary
{
    public class YesWeCan : Filter
    {
        public override void Init()
        {
            effectType = EffectType.YesWeCan;

            // Int2 is a dummy placeholder. The trailing arguments give the default text, font
            // family, size and style used for the text band.
            info.Initialize(effectType,
                false, false, true,
                new IntParameter(LanguageItem.Contrast, 100, 10, 500, LanguageItem.ContrastClipLimit, ""), //Int1
                IntParameter.Dummy(), // Int2
                null, null, null,
                new BoolParameter(LanguageItem.OutsideFrame, true, LanguageItem.DrawFrame), // Bool1
                new BoolParameter(LanguageItem.GaussianBlur, true, LanguageItem.GaussianBlurSigma), // Bool2
                new BoolParameter(LanguageItem.TextOption, true, LanguageItem.DrawText), // Bool3
                null, null,
                new ColorParameter(LanguageItem.DarkestLayer, Color.FromArgb(0, 50, 77), LanguageItem.DarkestLayerColor1), // Color1
                new ColorParameter(LanguageItem.SecondLayer, Color.FromArgb(215, 26, 33), LanguageItem.Color4), // Color2
                new ColorParameter(LanguageItem.ThirdLayer, Color.FromArgb(124, 164, 174), LanguageItem.Color3), // Color3
                new ColorParameter(LanguageItem.LightestLayer, Color.FromArgb(252, 228, 168), LanguageItem.Color2), // Color4
                null,
                null, null, null,
                new StringParameter(LanguageItem.Text, "HOPE", LanguageItem.DrawText),
                "Arial Black",
                10, FontStyle.Bold);
        }


        public override void RandomValues()
        {
            info.RandomValues(rand);

            // Contrast stays near its default of 100, the value at which Apply skips gamma.
            info.Int1 = 80 + Utility.Rand(rand, 41);

            // Taking Color1 from the dark range and Color4 from the light range keeps the layers
            // ordered from darkest to lightest.
            info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
            info.Color2 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color3 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color4 = ColorSpace.PMS.GetLightColor(rand);
        }


        public override IFilter Clone()
        {
            return base.Clone(new YesWeCan());
        }


        /// <summary>
        /// Helpers reused across calls; gammaCorrection's Int1 is copied from info before each use.
        /// </summary>
        EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();

        GammaCorrection gammaCorrection = new GammaCorrection(100);

        public YesWeCan()
        {
            Init();
        }


        public override int GetParamCount()
        {
            return 20;
        }


        public override void SetParam(int index)
        {
            // Presets step the contrast by 10: index 0 gives 50 and index 19 gives 240.
            info.Int1 = 50 + 10 * index;
        }


        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1(language);
        }


        /// <summary>
        /// True when at least two of the three channels are below val. For example, with val 80,
        /// (70, 90, 60) has r and b below and returns true, while (70, 90, 85) has only r below and
        /// returns false.
        /// </summary>
        private bool Darker(int val, int r, int g, int b)
        {
            if ((r < val && g < val) ||
                (r < val && b < val) ||
                (g < val && b < val))
                return true;
            else
                return false;
        }


        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            Bitmap toned = null;

            // toned is only read for classification; the colors are written into poster, a clone
            // of the source.
            if (info.Bool2)
                toned = edgePreservingBlur.Apply(srcImg);
            else
                toned = (Bitmap)srcImg.Clone();

            // Gamma runs only when Int1 differs from its default of 100.
            if (info.Int1 != 100)
            {
                gammaCorrection.info.Int1 = info.Int1;
                gammaCorrection.Apply(ref toned);
            }

            Bitmap poster = (Bitmap)srcImg.Clone();

            // Reads come from toned and writes go to poster, with bytes ordered blue, green, red,
            // alpha.
            BitmapData srcData = Utility.LockBits(poster, width, height);
            BitmapData tonedData = Utility.LockBits(toned, width,height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int offset = tonedData.Stride - width * 4;

            byte* src = (byte*)tonedData.Scan0.ToPointer();
            byte* dst = (byte*)srcData.Scan0.ToPointer();

            // Stripe height in rows for the 160 to 200 layer: a height of 500 gives 1 and 1200
            // gives 3.
            int band = height / 600 + 1;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // Tests run from the darkest limit up and the first match wins, so a pixel
                    // with two channels below 80 becomes Color1 even though it would also pass the
                    // later tests.
                    if (Darker(80, src[2], src[1], src[0]))
                    {
                        dst[2] = info.Color1.R;
                        dst[1] = info.Color1.G;
                        dst[0] = info.Color1.B;
                    }
                    else if (Darker(120, src[2], src[1], src[0]))
                    {
                        dst[2] = info.Color2.R;
                        dst[1] = info.Color2.G;
                        dst[0] = info.Color2.B;
                    }
                    else
                    if (Darker(160, src[2], src[1], src[0]))
                    {
                        dst[2] = info.Color3.R;
                        dst[1] = info.Color3.G;
                        dst[0] = info.Color3.B;
                    }
                    else
                    if (Darker(200, src[2], src[1], src[0]))
                    {
                        // Alternates bands of band rows between Color3 and Color4, giving a
                        // striped step between the two lightest layers.
                        if ((y / band) % 2 == 0)
                        {
                            dst[2] = info.Color3.R;
                            dst[1] = info.Color3.G;
                            dst[0] = info.Color3.B;
                        }
                        else
                        {
                            dst[2] = info.Color4.R;
                            dst[1] = info.Color4.G;
                            dst[0] = info.Color4.B;
                        }
                    }
                    else
                    {
                        dst[2] = info.Color4.R;
                        dst[1] = info.Color4.G;
                        dst[0] = info.Color4.B;
                    }

                    ++src;
                    src += 3;
                    // dst[3] is never written, so poster keeps the source's alpha.
                    dst += 4;
                }
                src += offset;
                dst += offset;
            }

            Utility.UnlockBits(poster, srcData);
            Utility.UnlockBits(toned, tonedData);

            // toned is no longer needed after classification.
            Utility.DisposeImage(ref toned);

            Bitmap srcOut = null;

            if (info.Bool3 && info.String1.Length > 0)
            {
                try
                {
                    // The band starts at 22.8% of the poster height, for example 228 pixels for a
                    // poster 1000 pixels high.
                    float bandHeight = poster.Height * 228f / 1000f;

                    Font font = Fonts.GetFont(info.FamilyName, (FontStyle)info.fontStyle, poster.Width, 0, bandHeight, info.String1);

                    if (font != null)
                    {
                        Size size = Fonts.MeasureString(font, info.String1);
                        // The measured height is scaled up by 20/19, so a measured 100 gives about
                        // 105.3.
                        float ysize = (float)size.Height * 20f / 19f;

                        // Text no taller than half the band is replaced by a font a third of the
                        // band high, about 76 px for a 228 band. Taller text instead grows the
                        // band to fit it.
                        if (ysize <= bandHeight / 2f)
                            font = Fonts.GetFont(info.FamilyName, bandHeight / 3f, (FontStyle)info.fontStyle, GraphicsUnit.Pixel);
                        else
                            bandHeight = ysize;
                    }

                    // A taller canvas with the poster on top and the band below it.
                    srcOut = MyImage.NewImage(srcImg, poster.Width, poster.Height + (int)bandHeight);

                    Graphics g = Graphics.FromImage(srcOut);

                    RectangleF rc = new RectangleF(0, poster.Height, poster.Width, bandHeight);
                    SolidBrush brush = new SolidBrush(info.Color1);
                    g.SmoothingMode = SmoothingMode.None;

                    // The band is filled with smoothing off; antialiasing is then turned on for
                    // the poster and the text.
                    g.FillRectangle(brush, rc);

                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    
                    g.DrawImage(poster, new Rectangle(0, 0, poster.Width, poster.Height), 0, 0, poster.Width - 1, poster.Height, GraphicsUnit.Pixel);

                    if (font != null)
                    {
                        brush.Color = info.Color3;
                        StringFormat format = Fonts.GetStringFormat(StringAlignment.Center, StringAlignment.Center);
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        // The text is centered both ways within the band, in Color3.
                        g.DrawString(info.String1, font, brush, rc, format);
                        brush.Dispose(); brush = null;
                        format.Dispose(); format = null;
                        font.Dispose(); font = null;
                    }

                    g.Dispose();
                    g = null;
                }
                catch (Exception e)
                {
                    // Errors are reported instead of thrown.
                    MyMsgBox.ErrorBoxDev(e);
                }
            }
            else
            {
                // Without text, the output keeps the poster's size.
                srcOut = (Bitmap)(poster.Clone());
                Graphics g = Graphics.FromImage(srcOut);
                g.DrawImage(poster, new Rectangle(0, 0, poster.Width, poster.Height), 0, 0, poster.Width - 1, poster.Height, GraphicsUnit.Pixel);
                g.Dispose();
                g = null;
            }

            // poster is disposed here; the variable is reused below for the framed image.
            Utility.DisposeImage(ref poster);

            if (info.Bool1)
            {
                // Image : outside framing

                int lineWidth = Math.Min(srcOut.Width, srcOut.Height) * 46 / 1348;
                // The frame width scales with the shorter side at 46/1348, so 1348 px gives 46 and
                // 674 px gives 23.
                OutsideFrame outside = new OutsideFrame(lineWidth, lineWidth, info.Color4);

                poster = outside.Apply(srcOut);
                outside.Dispose();
                outside = null;
                // srcOut has been replaced by the framed copy, so it is disposed before
                // ApplyBrush.
                Utility.DisposeImage(ref srcOut);

                return ApplyBrush(srcImg, poster);
            }
            else
            {
                return ApplyBrush(srcImg, srcOut);
            }
        }
    }
}
