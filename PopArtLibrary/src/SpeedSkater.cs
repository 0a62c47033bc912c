/*
 * Implements three poster styles, chosen by the effectType given to the constructor. Init builds a
 * parameter set for each style, and Apply dispatches to Apply1, Apply2 or Apply3, each of which
 * ends in ApplyBrush. Apply1 paints skewed colored shapes on an enlarged canvas and recolors them
 * by source luminance. Apply2 thresholds the source into two colors under a translucent notched
 * band. Apply3 lays a thresholded silhouette over a gradient with stripes; Apply2 and Apply3 can
 * also add a Color4 contour.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class SpeedSkater : Filter
    {
        // параметры инициализации фильтра
        public override void Init()
        {
            // Only the three known effect types reach info.Initialize; any other type skips it.
            if (effectType == EffectType.SpeedSkater1)
            {
              info.Initialize(effectType, false, false, true,
               new IntParameter(LanguageItem.L_darkness, LanguageItem.L_darknessdescription), null, null, null,
               new BoolParameter(LanguageItem.L_brighten, false, LanguageItem.L_brightendescription),
               new BoolParameter(LanguageItem.L_blur, false, LanguageItem.L_blurdescription), null,
               new ColorParameter(Color.FromArgb(24, 14, 40), LanguageItem.L_color1),
               new ColorParameter(Color.FromArgb(240, 90, 66), LanguageItem.L_color2),
               new ColorParameter(Color.FromArgb(0, 40, 160), LanguageItem.L_color3),
               new ColorParameter(Color.FromArgb(255, 228, 64), LanguageItem.L_color4), null);
            }
            else if (effectType == EffectType.SpeedSkater2)
            {
                // The second and third styles add a highlight integer (default 25, range 0 to 80),
                // which Apply2 and Apply3 use as the contour setting.
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.L_darkness, LanguageItem.L_darknessdescription),
                    new IntParameter(LanguageItem.L_highlight, 25, 0, 80, LanguageItem.L_highlightdescription, ""), null, null,
                    new BoolParameter(LanguageItem.L_brighten, false, LanguageItem.L_brightendescription),
                    new BoolParameter(LanguageItem.L_blur, false, LanguageItem.L_blurdescription), null,
                    new ColorParameter(Color.FromArgb(255, 128, 255), LanguageItem.L_color1),
                    new ColorParameter(Color.FromArgb(255, 0, 128), LanguageItem.L_color2),
                    new ColorParameter(Color.FromArgb(0, 0, 128), LanguageItem.L_color3),
                    new ColorParameter(Color.Yellow, LanguageItem.L_color4), null);
            }
            else if (effectType == EffectType.SpeedSkater3)
            {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.L_darkness, LanguageItem.L_darknessdescription),
                    new IntParameter(LanguageItem.L_highlight, 25, 0, 80, LanguageItem.L_highlightdescription, ""), null, null,
                    new BoolParameter(LanguageItem.L_brighten, false, LanguageItem.L_brightendescription),
                    new BoolParameter(LanguageItem.L_blur, false, LanguageItem.L_blurdescription), null,
                    new ColorParameter(Color.FromArgb(0, 96, 192), LanguageItem.L_color1),
                    new ColorParameter(Color.FromArgb(0, 0, 96), LanguageItem.L_color2),
                    new ColorParameter(Color.FromArgb(255, 80, 0), LanguageItem.L_color3),
                    new ColorParameter(Color.Yellow, LanguageItem.L_color4), null);
            }
        }

        public override void RandomValues()
        {
            info.RandomValues(rand);
        }

        public override IFilter Clone()
        {
            return base.Clone(new SpeedSkater(effectType));
        }

        public override int GetParamCount()
        {
            return 20;
        }

        /// <summary>
        /// Presets 0 to 19 set the threshold Int1 to 50 through 145 in steps of 5. Calling
        /// GetParamName therefore changes the current threshold.
        /// </summary>
        public override void SetParam(int index)
        {
            info.Int1 = 50 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt1(language);
        }

        public SpeedSkater(EffectType effectType)
        {
            // effectType must be assigned before Init, because Init branches on it.
            this.effectType = effectType;
            Init();
        }
        public override System.Drawing.Bitmap Apply(System.Drawing.Bitmap srcImg)
        {
            // An unknown type returns an unprocessed copy of the source.
            if (effectType == EffectType.SpeedSkater1) return Apply1(srcImg);
            else if (effectType == EffectType.SpeedSkater2) return Apply2(srcImg);
            else if (effectType == EffectType.SpeedSkater3) return Apply3(srcImg);
            else return (Bitmap)srcImg.Clone();
        }

        private unsafe Bitmap Apply1(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;
            // посчитать контуры
            int dX1 = (int)(width * 10f / 215f);
            int dX2 = dX1;
            int angle = 30;
            int dY = (int)(width * angle / 255f);
            // создаем графику - заполненный контур. Пригодится в будущем, будем закрашивать дырки
            Bitmap img = MyImage.NewImage(srcImg, width + dX1 + dX2, height + dY / 2 + dY / 2, Color.White);
            Graphics g = Graphics.FromImage(img);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Point[] points = new Point[4];
            points[0] = new Point(dY, dY / 2); points[1] = new Point(img.Width - dX2, dY);
            points[2] = new Point(img.Width - dX2, img.Height - dY / 2 - dX2); points[3] = new Point(2 * dX1, img.Height - dY + dX1);
            SolidBrush sb = new SolidBrush(Color.White);
            sb.Color = info.Color4;
            g.FillPolygon(sb, points);// это задний цвет - будет видно слева и снизу
            points[0] = new Point(dX1, dY); points[1] = new Point(img.Width - dX2, dY / 2);
            points[2] = new Point(img.Width - dX2, img.Height - dY - dY / 2); points[3] = new Point(dX1, img.Height - dY);
            // The front shape is Color3 at alpha 200, so the Color4 shape behind it shows through
            // where they overlap.
            sb.Color = Color.FromArgb(200, info.Color3.R, info.Color3.G, info.Color3.B); g.FillPolygon(sb, points);
            // The anchor sits 2/5 of the way along the back shape's bottom edge, measured from its
            // lower-left corner.
            points[3] = new Point(2 * dX1 + (img.Width - dX2 - 2 * dX1) * 2 / 5, img.Height - dY + dX1 +
                (img.Height - dY / 2 - dX2 - (img.Height - dY + dX1)) * 2 / 5); // основной фигуры
            // The translate and the -12 degree rotation tilt the Color1 rectangle about that
            // anchor. The rectangle extends upward, in negative y, by two thirds of the canvas
            // height and spans the full canvas width.
            g.TranslateTransform(points[3].X, points[3].Y);
            g.RotateTransform(-12);
            sb.Color = info.Color1; g.FillRectangle(sb, 0, -img.Height * 2 / 3, img.Width, img.Height * 2 / 3);
            sb.Dispose(); g.Dispose(); g = null;
            g = Graphics.FromImage(img);
            g.SmoothingMode = SmoothingMode.None;
            // A fresh Graphics with no transform or antialiasing paints the side margins white,
            // one pixel wider than dX1 and dX2.
            g.FillRectangle(System.Drawing.Brushes.White, 0, 0, dX1 + 1, img.Height);
            g.FillRectangle(System.Drawing.Brushes.White, img.Width - dX2, 0, dX2 + 1, img.Height);
            g.Dispose(); g = null;
            // img2 is a white canvas the same size as img. It receives the source, optionally
            // blurred, at offset (dX1, dY/2) and at original size, so its pixels line up with img
            // in canvas coordinates.
            Bitmap img2 = (Bitmap)img.Clone();
            g = Graphics.FromImage(img2);
            g.Clear(Color.White);
            // подготовить картинку к наложению
            if (info.Bool2)
            {
                EdgePreservingBlur ep = new EdgePreservingBlur();
                Bitmap img3 = ep.Apply(srcImg);
                g.DrawImage(img3, new Rectangle(dX1, dY / 2, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
                Utility.DisposeImage(ref img3);
            }
            else
                g.DrawImage(srcImg, new Rectangle(dX1, dY / 2, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
            g.Dispose(); g = null;
            // Both canvases are locked with the source width and height and walked using one
            // offset taken from img2's stride. img2 is 32bpp ARGB, so its bytes run B, G, R, A.
            BitmapData bitmapData = Utility.LockBits(img, width, height);
            BitmapData bitmapData2 = Utility.LockBits(img2, width, height, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            int offset = bitmapData2.Stride - width * 4;
            byte* src = (byte*)bitmapData2.Scan0.ToPointer();
            byte* dst = (byte*)bitmapData.Scan0.ToPointer();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // This is luminance with Rec. 709 weights; the weights sum to 1, so the result
                    // stays within 0 to 255.
                    int value = (int)(0.2125F * *(src + 2) + 0.7154F * *(src + 1) + 0.0721F * *src);
                    bool ok = false;
                    // Bool1 flips which side of Int1 applies. With Bool1 false, value >= Int1
                    // tries the Color2 rule and value <= Int1 the Color4 rule. A value equal to
                    // Int1 meets both, and ok lets the first rule win.
                    if (!info.Bool1 && value >= info.Int1 || info.Bool1 && value <= info.Int1)
                    {
                        // For Color2, the canvas pixel must fail the test R>=55, G>=80, B<=139 and
                        // must also have R<=128, G<=128, B<=138. Example: the default Color1
                        // (24,14,40) qualifies, so with Int1 100 and luminance 150 it becomes
                        // Color2.
                        if (*(dst + 2) < 55 || *(dst + 1) < 80 || *dst > 139)
                        {
                            if (*(dst + 2) <= 128 && *(dst + 1) <= 128 && *dst <= 138)
                            {
                                *(dst + 2) = info.Color2.R; *(dst + 1) = info.Color2.G; *(dst + 0) = info.Color2.B;
                                ok = true;
                            }
                        }
                    }
                    if (!ok)
                    {
                        if (info.Bool1 && value >= info.Int1 || !info.Bool1 && value <= info.Int1)
                        {
                            // Pixels that match neither rule keep their canvas color, and alpha is
                            // never written.
                            if (*(dst + 2) >= 55 && *(dst + 1) >= 80 && *dst <= 139)
                            {
                              *(dst + 2) = info.Color4.R; *(dst + 1) = info.Color4.G; *(dst + 0) = info.Color4.B;
                            }
                        }
                    }
                    dst += 4; src += 4;
                }
                dst += offset; src += offset;
            }
            Utility.UnlockBits(img, bitmapData);
            Utility.UnlockBits(img2, bitmapData2);
            Utility.DisposeImage(ref img2);
            // сгладим края
            GaussianBlur blur = new GaussianBlur(5);
            blur.Apply(ref img);
            return ApplyBrush(srcImg, img);
        }

        private Bitmap Apply2(Bitmap srcImg)
        {
            Bitmap result;
            // Bool1 swaps the two threshold colors, and Bool2 thresholds an edge-preserving blur
            // of the source instead of the source itself.
            Threshold threshold = new Threshold(info.Int1, info.Color1, info.Color2, false, false);
            if (info.Bool1)
            {
                threshold.info.Color1 = info.Color2;
                threshold.info.Color2 = info.Color1;
            }
            if (info.Bool2)
            {
                EdgePreservingBlur ep = new EdgePreservingBlur();
                result = ep.Apply(srcImg);
                threshold.Apply(ref result);
            }
            else
                result = threshold.Apply(srcImg);
            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int width = result.Width;
            int height = result.Height;
            // The band ends at y1 on the right edge and y2 on the left, with its tip at x1 = 45%
            // of the width. Landscape images halve both heights.
            int x1 = width * 9 / 20;
            int y1 = height / 4;
            int y2 = height * 4 / 10;
            if (width > height)
            {
                y1 = height / 8;
                y2 = height * 2 / 10;
            }
            // Worked for 800x600: y1 = 75, y2 = 120, x1 = 360 and r = 642025. The bracket gives
            // 298800, halved to 149400, plus 38025/4 = 9506 makes 158906. Its square root
            // truncates to 398, and adding 97 gives h = 495.
            int r = width * width + (y2 - y1) * (y2 - y1);
            int h = (int)Math.Sqrt((double)((r - x1 * x1 - (width - x1) * (width - x1) -
                y1 * y1 - y2 * y2) / 2 + (y1 + y2) * (y1 + y2) / 4)) + (y1 + y2) / 2;
            Point[] points = new Point[5];
            points[0] = new Point(-1, -1); points[1] = new Point(result.Width + 1, -1);
            points[2] = new Point(result.Width + 1, y1); points[3] = new Point(x1, h); points[4] = new Point(-1, y2);
            SolidBrush sb = new SolidBrush(Color.FromArgb(200, info.Color3.R, info.Color3.G, info.Color3.B));
            g.FillPolygon(sb, points);
            sb.Dispose();
            // The contour image has a black background, which is keyed out so only the Color4
            // outline lands on the result. Trimming max(1, width/800) source pixels on the right
            // stretches the outline slightly in width.
            if (info.Int2 > 0)
            {
                Contour contour = new Contour(4, info.Int2, Color.Black, info.Color4);
                Bitmap img = contour.Apply(srcImg);
                ImageAttributes att = new ImageAttributes();
                att.SetColorKey(Color.Black, Color.Black);
                g.DrawImage(img, new Rectangle(0, 0, result.Width, result.Height), 0, 0, result.Width - Math.Max(1, result.Width / 800), result.Height,
                    GraphicsUnit.Pixel, att);
                att.Dispose();
                Utility.DisposeImage(ref img);
            }
            g.Dispose();
            return ApplyBrush(srcImg, result);
        }

        private Bitmap Apply3(Bitmap srcImg)
        {
            // Gradient6 with Int1 90 forms the background, with Color1 and Color2 passed in
            // swapped slots.
            Gradient gd = new Gradient(EffectType.Gradient6);
            gd.info.Int1 = 90;
            gd.info.Color2 = info.Color1;// меняем местами цвета
            gd.info.Color1 = info.Color2;
            Bitmap result = gd.Apply(srcImg);
            gd.Dispose();
            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = SmoothingMode.None;
            SolidBrush sb = new SolidBrush(info.Color3);
            // k = height/20, so a 600-pixel image gets Color3 stripes of 31 rows at the top and
            // bottom.
            int k = result.Height / 20;
            g.FillRectangle(sb, 0, 0, result.Width, k + 1); g.FillRectangle(sb, 0, result.Height - k, result.Width, k + 1);
            sb.Dispose();
            // The source is thresholded into Color3 and black, and black is keyed out when
            // drawing, so only the Color3 part covers the gradient.
            Threshold th = new Threshold(info.Int1, info.Color3, Color.Black, false, false, info.Bool2, info.Bool1);
            Bitmap img = th.Apply(srcImg);
            ImageAttributes att = new ImageAttributes();
            att.SetColorKey(Color.Black, Color.Black);
            g.DrawImage(img, new Rectangle(0, 0, result.Width, result.Height), 0, 0, img.Width, img.Height,
                GraphicsUnit.Pixel, att);
            Utility.DisposeImage(ref img);
            // если надо - рисуем контур вокруг картинки
            if (info.Int2 > 0)
            {
                Contour contour = new Contour(4, info.Int2, Color.Black, info.Color4);
                Bitmap img2 = contour.Apply(srcImg);
                g.DrawImage(img2, new Rectangle(0, 0, result.Width, result.Height), 0, 0, result.Width - Math.Max(1, result.Width / 800), result.Height,
                    GraphicsUnit.Pixel, att);
                Utility.DisposeImage(ref img2);
            }
            att.Dispose();
            g.Dispose();
            return ApplyBrush(srcImg, result);
        }

    } // end of SpeedSkater
}
