/*
 * Builds a decorated poster around a grayscale copy of the photo, on a canvas half again as large
 * in each direction. Apply paints a gradient background with alternating mirrored stripes, then
 * centres the grayscale photo inside black and green bands. It draws a red and green border with a
 * shape in each corner, and wraps the result in a white outside frame before handing it to
 * ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using FotoviewLibrary;

namespace PopArtLibrary
    {
    public class Whisky2 : Filter
        {
        public override void Init()
            {
            effectType = EffectType.Whisky2;

            info.Initialize(effectType, false, false, true);
            }

        #region Clone
        public override IFilter Clone()
            {
            return base.Clone(new Whisky2());
            }
        #endregion

        public Whisky2()
            {
            Init();
            }

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
            {
            // The canvas is 1.5 times the source in each direction, for example 900x600 for a
            // 600x400 photo.
            Bitmap bmp = MyImage.NewImage(srcImg, srcImg.Width * 3 / 2, srcImg.Height * 3 / 2);
            Graphics g = Graphics.FromImage(bmp);

            g.Clear(Color.White);

            MCGradient f0 = new MCGradient();

            f0.OpenCSV(1);
            f0.Draw(g, new System.Drawing.RectangleF(0, 0, bmp.Width, bmp.Height));

            // tmp2 is a vertically mirrored copy of the gradient. Black stripes are painted over
            // columns 1, 3, 5 and 7 of nine on bmp, and bmp is then drawn onto tmp2 with black
            // keyed out. Those four stripes therefore show the mirrored gradient and the rest show
            // the original; on a 900 wide canvas the stripes start at 100, 300, 500 and 700.
            Bitmap tmp2 = (Bitmap)bmp.Clone();
            tmp2.RotateFlip(RotateFlipType.Rotate180FlipX);

            int w = tmp2.Width / 9;

            for (int i = 0; i < 4; i++)
                {
                g.FillRectangle(Brushes.Black, (2 * i + 1) * w, 0, w, tmp2.Height);
                }

            g.Dispose();
            g = null;

            g = Graphics.FromImage(tmp2);

            ImageAttributes ia = new ImageAttributes();
            ia.SetColorKey(Color.Black, Color.Black);

            g.DrawImage(bmp, new Rectangle(0, 0, tmp2.Width, tmp2.Height), 0, 0, tmp2.Width, tmp2.Height, GraphicsUnit.Pixel, ia);
            
            Utility.DisposeImage(ref bmp);

            ia.Dispose();
            ia = null;

            Grayscale f1 = new Grayscale();
            Bitmap tmp1 = f1.Apply(srcImg);

            f1.Dispose();
            f1 = null;

            // The line width is one pixel per 150 of the smaller source side, at least 1, which
            // gives 2 for a 600x400 photo.
            w = Math.Max(1, Math.Min(srcImg.Width, srcImg.Height) / 150);

            // An offset of 3/18 of the canvas centres the photo, because the canvas margin is a
            // quarter of the source size on each side: (150,100) on a 900x600 canvas. The three
            // nested fills leave bands of width w: black outside, green in the middle and black
            // next to the photo.
            int x = tmp2.Width * 3 / 18, y = tmp2.Height * 3 / 18;
            int width = tmp1.Width, height = tmp1.Height;

            SolidBrush brush = new SolidBrush(Color.FromArgb(26, 168, 66));

            g.FillRectangle(Brushes.Black, x - 3 * w, y - 3 * w, width + 6 * w, height + 6 * w);
            g.FillRectangle(brush, x - 2 * w, y - 2 * w, width + 4 * w, height + 4 * w);
            g.FillRectangle(Brushes.Black, x - w, y - w, width + 2 * w, height + 2 * w);
            brush.Dispose();

            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(x, y, width, height);
            MyImage.Clear(tmp2, rect);

            g.DrawImage(tmp1, rect, 0, 0, width - 1, height, GraphicsUnit.Pixel);

            // The border sits 1/36 of the canvas width in from every edge, 25 pixels on a 900 wide
            // canvas. It is made of three rectangles, red, green and red, each w wide and w
            // further in.
            x = tmp2.Width / 36; y = x;
            width = tmp2.Width - 2 * x; height = tmp2.Height - 2 * y;

            Pen pen1 = new Pen(Color.Red, w);
            Pen pen2 = new Pen(Color.FromArgb(26, 168, 66), w);

            g.DrawRectangle(pen1, x, y, width, height);
            g.DrawRectangle(pen2, x + w, y + w, width - 2 * w, height - 2 * w);
            g.DrawRectangle(pen1, x + 2 * w, y + 2 * w, width - 4 * w, height - 4 * w);

            pen1.Dispose();
            pen2.Dispose();

            Shape f2 = new Shape();

            f2.OpenCSV(42);
            // BorderWidth takes the line width before w is reused as the corner inset of 1/54 of
            // the width. Each corner shape is a square 1/9 of the width wide, so 100 pixels with
            // an inset of 16 on a 900 wide canvas.
            f2.BorderWidth = w;

            w = tmp2.Width / 54;
            int w2 = tmp2.Width / 9;

            f2.Draw(g, new System.Drawing.RectangleF(x + w, y + w, w2, w2));
            f2.Draw(g, new System.Drawing.RectangleF(x + width - w - w2, y + w, w2, w2));
            f2.Draw(g, new System.Drawing.RectangleF(x + w, y + height - w - w2, w2, w2));
            f2.Draw(g, new System.Drawing.RectangleF(x + width - w - w2, y + height - w - w2, w2, w2));
            
            f2.Dispose();

            g.Dispose();
            g = null;

            Utility.DisposeImage(ref tmp1);

            // The white outside frame uses a twentieth of the smaller source side, 20 pixels for a
            // 600x400 photo.
            w = Math.Min(srcImg.Width, srcImg.Height) / 20;

            OutsideFrame f3 = new OutsideFrame(w, w, Color.White);

            tmp1 = f3.Apply(tmp2);
            
            f3.Dispose();
            f3 = null;

            Utility.DisposeImage(ref tmp2);

            return ApplyBrush(srcImg, tmp1);
            }
        #endregion
        }
    }
