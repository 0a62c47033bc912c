/*
 * Shears the image horizontally by Int1 percent and vertically by Int2 percent. Apply places the
 * source at the top left of a canvas enlarged by those percentages, builds a per-pixel map of
 * where each output pixel reads from, and resamples the canvas through
 * Deform.OffsetFilterAntiAlias before ApplyBrush. The padding is transparent when Bool1 is set and
 * Color1 otherwise; FillColor exposes that colour.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using FotoviewLibrary;

namespace PopArtLibrary
{
    //
    // class Skew
    //
    public class Skew : Filter
    {
        #region Main

        //
        // Konstruktor
        //
        public Skew()
        {
            Init();
        }

        //
        // Konstruktor 3par
        //
        public Skew(int h, int v, Color color)
        {
            Init();

            // These are set after Init, so they override its defaults.
            info.Int1 = h;
            info.Int2 = v;
            info.Color1 = color;
        }

        //
        // init
        //
        public override void Init()
        {
            effectType = EffectType.Scew;

            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.HorizontalSkew, 0, -100, 100,
                    LanguageItem.Horizontal, "%"),
                new IntParameter(LanguageItem.VerticalSkew, 0, -100, 100,
                    LanguageItem.Vertical, "%"),
                new BoolParameter(LanguageItem.TransparencyHint, false,
                    LanguageItem.Transparency),
                null,
                new ColorParameter(LanguageItem.BackgroundHint, Color.White,
                    LanguageItem.Background),
                null);
        }

        //
        // FillColor
        //
        public Color FillColor
        {
            get
            {
                return info.Color1;
            }
            set
            {
                info.Color1 = value;
            }
        }

        //
        // clone
        //
        public override IFilter Clone()
        {
            return base.Clone(new Skew());
        }

        //
        // GetParamCount
        //
        public override int GetParamCount()
        {
            return 20;
        }

        public override int GetParamMainIndex()
        {
            // Preset 12 is a 20 percent shear on both axes.
            return 12;
        }

        //
        // SetParam
        //
        public override void SetParam(int index)
        {
            // Presets 0–19 shear both axes equally from −100 to 90 percent in steps of 10; index
            // 10 gives 0, which Apply returns as a plain copy.
            info.Int1 = -100 + 10 * index;
            info.Int2 = info.Int1;
        }

        public override string GetParamName(int language, int index)
        {
            SetParam(index);
            return info.TextInt12(language);
        }

        #endregion

        #region Apply

        //
        // Apply
        //
        public override Bitmap Apply(Bitmap srcImg)
        {
            int xAngle = info.Int1, yAngle = info.Int2;
            int ax = Math.Abs(xAngle), ay = Math.Abs(yAngle);

            // With no shear on either axis, an unchanged copy is returned and ApplyBrush is
            // skipped.
            if ((xAngle == 0) && (yAngle == 0))
            {
                return (Bitmap)srcImg.Clone();
            }

            //vytvorime si platno
            Bitmap dstImg;
            // Each side grows by the absolute shear using integer division; e.g. a width of 200 at
            // 30 percent becomes 260.
            if (info.Bool1)
            {
                dstImg = MyImage.NewImage(srcImg,
                    srcImg.Width * (100 + ax) / 100,
                    srcImg.Height * (100 + ay) / 100);
            }
            else
            {
                dstImg = MyImage.NewImage(srcImg,
                    srcImg.Width * (100 + ax) / 100,
                    srcImg.Height * (100 + ay) / 100, info.Color1);
            }
            Graphics g = Graphics.FromImage(dstImg);
            g.DrawImage(srcImg, new Rectangle(0, 0,
                    srcImg.Width, srcImg.Height), 0, 0, srcImg.Width, srcImg.Height, GraphicsUnit.Pixel);
            g.Dispose();
            g = null;

            //nastavime transformaciu
            int width = dstImg.Width, height = dstImg.Height;
            // For every output pixel the map holds the canvas x and y to sample, two doubles per
            // pixel, e.g. 16 MB for a 1000×1000 canvas.
            double[,,] deform = new double[width, height, 2];
            double x0, y0; // ofsety
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (xAngle == 0)
                    {
                        x0 = x;
                    }
                    else if (xAngle < 0)
                    {
                        x0 = x - 1.0 * ax * y * width / (100 + ax) / height;
                    }
                    else
                    {
                        // The horizontal shift is largest at one edge and 0 at the other: for
                        // positive xAngle it is ax·width/(100+ax) at the top row, falling to 0 at
                        // the bottom, and negative xAngle reverses this; e.g. width 260 and ax 30
                        // give 60 at the top, matching the padding.
                        x0 = x - 1.0 * ax * (height - y) * width / (100 + ax) / height;
                    }

                    if (yAngle == 0)
                    {
                        y0 = y;
                    }
                    else if (yAngle < 0)
                    {
                        y0 = y - 1.0 * ay * x * height / (100 + ay) / width;
                    }
                    else
                    {
                        // The vertical shear works the same way across columns: positive yAngle
                        // shifts most at x 0, and negative yAngle shifts most at the right edge.
                        y0 = y - 1.0 * ay * (width - x) * height / (100 + ay) / width;
                    }

                    // Negative coordinates wrap by the canvas size; the shift is at most about the
                    // padding width, so wrapped reads land in the padded strip and show
                    // background.
                    deform[x, y, 0] = (x0 < 0) ? (width + x0) : (x0);
                    deform[x, y, 1] = (y0 < 0) ? (height + y0) : (y0);
                }
            }

            //aplikujeme
            Bitmap rImg = Deform.OffsetFilterAntiAlias(dstImg, deform, false);
            // The enlarged canvas only feeds the resampling and is released once rImg exists.
            Utility.DisposeImage(ref dstImg);

            return ApplyBrush(srcImg, rImg);
        }

        #endregion
    }
	//
	// class Skew
	//
}
