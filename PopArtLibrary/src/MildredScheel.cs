/*
 * Paints a fixed flat-colour composition and lays a thresholded copy of the source over it. The
 * canvas is a clone of srcImg cleared to Color1. Color4 fills a top-right square and a band along
 * the bottom, Color2 an upper-left shape, and Color3 a lower-left triangle. The source is
 * thresholded to Color5 and white, then drawn across the whole canvas with image attributes from
 * MyGraphics.GetImageAttributes(70). The base ApplyBrush then makes the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class MildredScheel : Filter
    {

        #region IFilter Membres

        public override void Init()
        {
            effectType = EffectType.MildredScheel;

            info.Initialize(effectType, false, false, true, 
                new IntParameter(LanguageItem.eThreshold, LanguageItem.eAmount), //Int1
                null,
                null, null, 
                new BoolParameter(LanguageItem.eInverse, false, LanguageItem.eNegative), // Bool 1
                null, null,
                new ColorParameter(Color.FromArgb(226,160,134), LanguageItem.eColor1), // Color1
                new ColorParameter(Color.FromArgb(40,164,220), LanguageItem.eColor2), // Color2
                new ColorParameter(Color.FromArgb(148,76,140), LanguageItem.eColor3), // Color3
                new ColorParameter(Color.FromArgb(224,210,108), LanguageItem.eColor4), // Color4
                new ColorParameter(LanguageItem.eBackground, Color.FromArgb(32,0,0), LanguageItem.eColor5));                             
        }

        public override IFilter Clone()
        {
            return Clone(new MildredScheel());
        }

        public override int GetParamCount()
        {
            return 20;
        }
       
        /// <summary>
        /// Presets step the threshold by 5, from 50 at index 0 to 145 at index 19.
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
        #endregion

        #region Constructeur
        public MildredScheel()
        {
            Init();
        }

        #endregion

        #region Apply

        public override Bitmap Apply(Bitmap srcImg)
        {
            int w = srcImg.Width;
            int h = srcImg.Height;            

            Color c1 = info.Color1;
            Color c2 = info.Color2;
            Color c3 = info.Color3;
            Color c4 = info.Color4;

           

            Bitmap dstImg = (Bitmap)srcImg.Clone();

            Graphics g = Graphics.FromImage(dstImg);

            g.Clear(c1);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            SolidBrush brush = new SolidBrush(c4);

            //scheel
            int ms = System.Math.Min(w, h) / 2;
            // The square's side is half the smaller dimension, and antialiasing is off so its
            // edges stay hard.
            g.FillRectangle(brush, w - ms, 0, ms, ms);                             

            // Polygon coordinates are given on a 310-wide, 426-high grid and scaled to the image.
            // y values always scale by h; x values scale by ms in the first polygon and by w
            // further down.
            int m = 310;
            int mh = 426;

            ms = System.Math.Min(w, h);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            //decor
            int x1 = ms * 68 / m;
            int x2 = ms * 80 / m;

            int y1 = h * 46 / mh;
            int y2 = 0;
            int y3 = h * 146 / mh;
            // b equals y1*(y3 - y1) plus ((x2 - x1)/2) squared, and it is never negative because
            // y3 >= y1, so the root is defined. For a 310x426 image, x1 = 68, x2 = 80, y1 = 46 and
            // y3 = 146 give b = 4636, and py = (int)(74 - 68.09) = 5.
            double b = (y1 * (y3 - y1)) - (x1 * x2) + ((x1 + x2) * (x1 + x2) / 4);
            int py = (int)(-Math.Sqrt(b) + (x1 + x2) / 2);

            Point[] points = new Point[5];
            points[0] = new Point(x1, y2);
            points[1] = new Point(py, y1);
            points[2] = new Point(x2, y3);
            points[3] = new Point(0, h * 374 / mh);
            points[4] = new Point(0, 0);

            brush.Color = c2;
            g.FillPolygon(brush, points);

            points = new Point[3];
            points[0] = new Point(0, h * 216 / mh);
            points[1] = new Point(w * 270 / m, h);
            points[2] = new Point(0, h);

            brush.Color = c3;
            g.FillPolygon(brush, points);

            points = new Point[4];
            points[0] = new Point(w * 68 / m, h);
            points[1] = new Point(w * 76 / m, h * 362 / mh);
            points[2] = new Point(w * 258 / m, h * 382 / mh);
            points[3] = new Point(w * 252 / m, h);            

            brush.Color = c4;
            g.FillPolygon(brush, points);
            // The brush is disposed after the last polygon; the threshold layer is drawn through
            // the Graphics, not the brush.
            brush.Dispose();

            // Threshold level is Int1, the two output colours are Color5 and white, and the
            // Inverse option Bool1 is passed in as well.
            Bitmap thresholdImg = new Threshold(info.Int1, info.Color5, Color.White, true, true, info.Bool1, false).Apply(srcImg);

            //restricted alpha
            ImageAttributes imgAtt = MyGraphics.GetImageAttributes(70);
            // The source rectangle leaves off max(1, width/800) columns on the right: one for
            // widths under 1600 and two from 1600. The remaining columns are stretched over the
            // full canvas width.
            g.DrawImage(thresholdImg, new Rectangle(0, 0, dstImg.Width, dstImg.Height), 0, 0, thresholdImg.Width - System.Math.Max(1, thresholdImg.Width / 800), thresholdImg.Height, GraphicsUnit.Pixel, imgAtt);
            imgAtt.Dispose();
            imgAtt = null;

            g.Dispose();
            g = null;

            Utility.DisposeImage(ref thresholdImg);                      

            return ApplyBrush(srcImg, dstImg);                       
        }       

        #endregion
    }
}
