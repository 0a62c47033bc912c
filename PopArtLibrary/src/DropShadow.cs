/*
 * Three image filters built on the shared Filter base: a tilt-shift blur, a dollar-bill engraving
 * composite and a grid of retro squares. Each constructor calls Init, which declares the parameter
 * set through info.Initialize. SetParam and GetParamName map a preset index onto one parameter,
 * and Apply renders a new bitmap from the source. DollarBill keeps its loaded bill bitmaps in
 * fields between calls. The static ApplyDollar drives a DollarBill instance with another filter's
 * settings and then lays out several rotated, shadowed copies on a square canvas or as separate
 * layers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// Blurs the rows above and below a horizontal band and leaves the band sharp, with a blur
    /// radius that grows with the squared distance from the band.
    /// </summary>
    public class TiltShift : Filter
    {

        public override void Init()
        {
            effectType = EffectType.TiltShift;
            // Int1 places the band centre as a percent of height, Int2 sets the band height in
            // percent, Int3 sets blur strength, and Bool1 switches on the curve pass in Apply.
            info.Initialize(
                effectType: this.effectType,
                hasScale: false,
                hasBlur: false,
                hasIntensity: true,
                new IntParameter(LanguageItem.ShiftAmount, 50, 1, 100, LanguageItem.PERCENT, "%"),
                new IntParameter(LanguageItem.OuterShiftAmount, 10, 1, 100, LanguageItem.RELATIONSHIP, "%"),
                new IntParameter(LanguageItem.Amount, 40, 1, 100, LanguageItem.SHIFT_TOP_BOTTOM, ""),
                null,
                new BoolParameter(LanguageItem.ReduceSaturation, true, LanguageItem.REDUCE_SATURATION),
                null,
                null,
                null,
                null,
                null,
                null,
                null);

            // create kernels
            for (int i = 0; i < this.kernels.GetLength(0); i++)
            {
                // Every row is zeroed first, and only entries 0..i-1 are filled below, so entry
                // [i, i] stays 0 and the outermost taps of a radius-i blur carry no weight.
                for (int j = 0; j < this.kernels.GetLength(1); j++)
                {
                    this.kernels[i, j] = 0;
                }
                int size = i;
                // For size > 0 the exponent 100*size²/sigma is always 100/32, so ssqrt is about
                // 22.76 for every row and the centre tap becomes 22; row 0 skips the fill loop.
                double sigma = 2 * 16 * size * size;
                double ssqrt = Math.Exp((size * size * 100) / sigma);
                for (int j = 0; j < size; j++)
                {
                    // Example for size 2: sigma = 128, j = 1 gives 22.76 * exp(-0.78) ≈ 10, so the
                    // radius-2 taps are 0, 10, 22, 10, 0.
                    int value = (int)(ssqrt * Math.Exp((-j * j * 100) / sigma));
                    // The floor of 1 keeps far taps of wide rows from truncating to zero.
                    value = Math.Max(1, value); // min = 1
                    this.kernels[i, j] = value;
                }
            }

            // The same four control points go to each of the three colour channels; they lower 64
            // to 51 and raise 179 to 204 while keeping both ends fixed.
            try
            {
                int colorChannels = 3;

                // init curves
                curves.controlPointsRgb = new SortedList<int, int>[colorChannels];   // all channels
                for (int i = 0; i < colorChannels; i++)
                {
                    curves.controlPointsRgb[i] = new SortedList<int, int>();  // 3 color channel
                    curves.controlPointsRgb[i].Add(0, 0);   // 1st point
                    curves.controlPointsRgb[i].Add(64, 51);
                    curves.controlPointsRgb[i].Add(179, 204);
                    curves.controlPointsRgb[i].Add(255, 255);
                }
            }
            catch { }
        }

        public override IFilter Clone()
        {
            return base.Clone(new TiltShift());
        }

        public override int GetParamCount()
        {
            // Twelve presets; SetParam maps them onto Int3 values 10 to 65.
            return 12;
        }

        public override int GetParamMainIndex() { return 3; }

        public override void SetParam(int index)
        {
            // Example: index 0 gives 10, index 11 gives 65.
            info.Int3 = 10 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            // The name is read after SetParam has changed Int3, so the text describes the preset
            // being named.
            this.SetParam(index);

            return info.TextInt1(language, 3);
        }

        Curves curves = new Curves();

        /// <summary>
        /// Indexed [radius, |offset|]; Apply clamps the radius to at most 99, so it stays inside
        /// the 100 rows.
        /// </summary>
        int[,] kernels = new int[100, 100];

        public TiltShift()
        {
            this.Init();
        }

        /// <summary>
        /// Runs a horizontal pass and then a vertical pass over the rows outside the focus band;
        /// rows inside the band keep the (optionally curve-adjusted) source pixels.
        /// </summary>
        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            // curveImg is either the caller's bitmap or a new one from the curves; hasCurveImg
            // records which, so only the new one is disposed at the end.
            Bitmap curveImg = srcImg;
            bool hasCurveImg = false;
            if (info.Bool1)
            {
                curveImg = curves.Apply(srcImg);
                hasCurveImg = true;
            }

            Bitmap sharpImg = (Bitmap)curveImg.Clone();
            Bitmap blurImg = (Bitmap)curveImg.Clone();

            // The BitmapData named sharpData belongs to blurImg and the one named blurData belongs
            // to sharpImg. The horizontal pass writes into blurImg, the vertical pass reads that
            // and writes into sharpImg, and sharpImg is returned.
            System.Drawing.Imaging.BitmapData sharpData = Utility.LockBits(blurImg, width, height,
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Drawing.Imaging.BitmapData blurData = Utility.LockBits(sharpImg, width, height);

            System.Drawing.Imaging.BitmapData curveData = Utility.LockBits(curveImg, width, height,
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Example: height 1000, Int1 50, Int2 10 gives centerY 500, y0 450 and y1 550.
            int centerY = info.Int1 * height / 100;
            int y0 = Math.Max(0, centerY - info.Int2 * height / 200); // sharp focus rect
            int y1 = Math.Min(height, centerY + info.Int2 * height / 200);

            // calc distance to focus rect
            int[] sizeArray = new int[height];
            // sizeArray keeps each blurred row's radius so the vertical pass uses the same radius
            // as the horizontal one.
            int pixelRadius = 1;

            unsafe
            {
                int weight = 0;

                byte* sharpPix = (byte*)sharpData.Scan0.ToPointer();
                byte* curvePix = (byte*)curveData.Scan0.ToPointer();
                byte* blurPix = (byte*)blurData.Scan0.ToPointer();

                for (int y = 0; y < height; y++)
                {
                    // Rows equal to y0 or y1 are blurred too; the band is open at both ends.
                    if (y <= y0 || y >= y1) // pixel not focused
                    {
                        double distance = 1d; // pixel radius multi

                        if (y <= y0)
                        {
                            // When the band touches the top (y0 = 0), rows at or above it keep
                            // distance 1, which also avoids dividing by y0² = 0; the bottom branch
                            // does the same when y1 equals height.
                            if (y0 > 0)
                            {
                                // Radius grows with the square of the distance, from 2 at the band
                                // edge to 2 + 0.97*Int3 at the image edge; with Int3 = 40, row 0
                                // gets 40.8, truncated to 40.
                                distance = 2d + 97d * info.Int3 * (y0 - y) * (y0 - y) / 100d / (y0 * y0);
                            }
                        }
                        else if (y1 < height)
                        {
                            distance = 2d + 97d * info.Int3 * (y - y1) * (y - y1) / 100d / ((height - y1) * (height - y1));
                        }

                        // The upper bound 99 keeps the radius inside the 100-column kernel table.
                        distance = Utility.Clamp(distance, 1, 99);
                        pixelRadius = sizeArray[y] = (int)distance;

                        // apply blur X
                        for (int x = 0; x < width; x++)
                        {
                            weight = 0;
                            int r = 0, g = 0, b = 0, a = 0;

                            // The window is cut off at the image edges, and weight sums only the
                            // taps that were used, so edge pixels are averaged over fewer samples.
                            for (int xs = -pixelRadius; xs <= pixelRadius; xs++)
                            {
                                if (x + xs >= 0 && x + xs < width)
                                {
                                    int weightKernel = kernels[pixelRadius, Math.Abs(xs)];

                                    weight += weightKernel;

                                    // Horizontal taps read from the curve image, so the pass
                                    // always sees unblurred input.
                                    byte* curvePixs = curvePix + curveData.Stride * y + ((x + xs) * 4);

                                    // pixel resource not transparent
                                    if (*(curvePixs + 3) > 0)
                                    {
                                        r += weightKernel * *(curvePixs + 2);
                                        g += weightKernel * *(curvePixs + 1);
                                        b += weightKernel * *(curvePixs + 0);
                                        a += weightKernel * *(curvePixs + 3);
                                    }
                                }
                            }

                            // A tap with alpha 0 still adds its weight here but no colour, so
                            // transparent neighbours pull colour and alpha toward zero.
                            if (weight != 0)
                            {
                                r = r / weight;
                                g = g / weight;
                                b = b / weight;
                                a = a / weight;
                            }

                            // Writes into blurImg's buffer; rows inside the band are not written
                            // and keep their cloned sharp pixels.
                            byte* sharpPixs = sharpPix + y * sharpData.Stride + 4 * x;

                            *(sharpPixs + 2) = Utility.ClampToByte(r);
                            *(sharpPixs + 1) = Utility.ClampToByte(g);
                            *(sharpPixs + 0) = Utility.ClampToByte(b);
                            *(sharpPixs + 3) = Utility.ClampToByte(a);
                        }
                    }
                }

                // apply blur Y
                for (int y = 0; y < height; y++)
                {
                    // Only the rows blurred in the first pass are smoothed vertically, but their
                    // vertical taps may reach into band rows and pick up sharp pixels.
                    if (y <= y0 || y >= y1) // pixel not focused
                    {
                        // get size
                        pixelRadius = sizeArray[y];

                        for (int x = 0; x < width; x++)
                        {
                            weight = 0;
                            int r = 0, g = 0, b = 0, a = 0;

                            for (int ys = -pixelRadius; ys <= pixelRadius; ys++)
                            {
                                if (y + ys >= 0 && y + ys < height)
                                {
                                    // Uses the row's own radius for every tap, even when the
                                    // tapped row has a different radius.
                                    int weightKernel = kernels[pixelRadius, Math.Abs(ys)];

                                    weight += weightKernel;

                                    // Reads the result of the horizontal pass, so the two 1-D
                                    // passes together form a 2-D blur.
                                    byte* sharpPixs = sharpPix + sharpData.Stride * (y + ys) + x * 4;

                                    // pixel resource not transparent
                                    if (*(sharpPixs + 3) > 0)
                                    {
                                        r += weightKernel * *(sharpPixs + 2);
                                        g += weightKernel * *(sharpPixs + 1);
                                        b += weightKernel * *(sharpPixs + 0);
                                        a += weightKernel * *(sharpPixs + 3);
                                    }
                                }
                            }

                            if (weight != 0)
                            {
                                r = r / weight;
                                g = g / weight;
                                b = b / weight;
                                a = a / weight;
                            }

                            // Writes into sharpImg's buffer; band rows there also keep the
                            // curve-image copy.
                            byte* blurPixs = blurPix + blurData.Stride * y + 4 * x;

                            *(blurPixs + 2) = Utility.ClampToByte(r); // red 
                            *(blurPixs + 1) = Utility.ClampToByte(g); // green 
                            *(blurPixs + 0) = Utility.ClampToByte(b); // blue
                            *(blurPixs + 3) = Utility.ClampToByte(a);
                        }
                    }
                }
            }

            // Each BitmapData is released on the bitmap it was locked from, before blurImg, the
            // scratch image, is disposed.
            Utility.UnlockBits(blurImg, sharpData);
            Utility.UnlockBits(sharpImg, blurData);
            curveImg.UnlockBits(curveData);

            Utility.DisposeImage(ref blurImg);

            // The caller's bitmap is not disposed; only a curve output created by this method is.
            if (hasCurveImg)
            {
                Utility.DisposeImage(ref curveImg);
            }

            return sharpImg;
        }
    }

    /// <summary>
    /// Renders the source as an engraving and shows it through the portrait window of a
    /// hundred-dollar-bill image.
    /// </summary>
    public class DollarBill : Filter
    {
        /// <summary>
        /// db is the bill photo and dbmask the window mask; both are loaded on the first Apply and
        /// reused afterwards.
        /// </summary>
        Bitmap db;
        Bitmap dbmask;

        public override void Init()
        {
            this.effectType = EffectType.DollarBill;
            info.Initialize(
                effectType: this.effectType,
                hasScale: false,
                hasBlur: true,
                hasIntensity: false,
                new IntParameter(LanguageItem.Zoom, 40, 0, 100, LanguageItem.OPTICS, ""));
        }

        public override IFilter Clone()
        {
            return base.Clone(new DollarBill());
        }

        public override int GetParamCount()
        {
            // Twelve presets, mapped by SetParam onto Int1 values 30 to 52.
            return 12;
        }

        public override void SetParam(int index)
        {
            info.Int1 = 30 + 2 * index;
        }

        public override string GetParamName(int language, int index)
        {
            this.SetParam(index);

            return info.TextInt1(language);
        }

        /// <summary>
        /// The engraving filter that renders the portrait; Apply sets its parameters on every call.
        /// </summary>
        Engraved engraved = new Engraved(EffectType.EngravedDollarBill);

        public DollarBill()
        {
            Init();
        }

        public override unsafe Bitmap Apply(Bitmap srcImg)
        {
            // db is reloaded whenever either bitmap is missing, and the mask alpha is copied into
            // it again each time.
            if (db == null || dbmask == null)
            {
                db = MyImage.FromFile(this.FullPath(@"\Resources\Images\100-Dollar-Bill.jpg"));

                // fore
                if (dbmask == null)
                {
                    dbmask = MyImage.FromFile(this.FullPath(@"\Resources\Images\100-Dollar-Bill-mask.png"));
                }

                // When an image cannot be loaded, the source comes back as an unchanged copy.
                if (db == null || dbmask == null)
                {
                    return (Bitmap)srcImg.Clone();
                }

                int w = dbmask.Width;
                int h = dbmask.Height;

                int curvePixOffset;

                System.Drawing.Imaging.BitmapData curveData = Utility.LockBits(dbmask, w, h,
                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb); // read only to lock bits

                System.Drawing.Imaging.BitmapData alphaData = Utility.LockBits(db,
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                unsafe
                {
                    // Bytes of row padding at the end of each mask row; the mask pointer walks the
                    // pixels in order and skips this padding.
                    curvePixOffset = curveData.Stride - w * 4;

                    byte* curvePix = (byte*)curveData.Scan0.ToPointer();
                    byte* alphaArgb = (byte*)alphaData.Scan0.ToPointer();

                    for (int y = 0; y < h; ++y)
                    {
                        for (int x = 0; x < w; ++x)
                        {
                            // Mask pixel (x, y) sets the alpha of bill pixel (900 + x, y), so the
                            // mask is placed 900 pixels from the bill's left edge.
                            byte* outPixels = alphaArgb + alphaData.Stride * y + (900 + x) * 4;

                            *(outPixels + 3) = *(curvePix + 3);

                            curvePix += 4;
                        }

                        curvePix += curvePixOffset;
                    }
                }

                Utility.UnlockBits(dbmask, curveData);
                Utility.UnlockBits(db, alphaData);
            }

            // Int1 comes from this filter; the other engraving settings are fixed for the bill
            // look.
            engraved.info.Int1 = this.info.Int1; // DollarBill use Zoom = info.Int1 > 0
            engraved.info.Int2 = 2; // zoom light
            engraved.info.Int3 = 3; // zoom dark
            engraved.info.Color1 = Color.FromArgb(62, 62, 64);
            engraved.info.Color2 = Color.FromArgb(214, 214, 192);

            Bitmap tmpImg = null;
            Bitmap tmp1 = null;

            int dw, dh, vw, vh;
            double dr, vr;
            Rectangle r1;

            dw = dbmask.Width;
            dh = dbmask.Height;
            vw = srcImg.Width;
            vh = srcImg.Height;
            r1 = new Rectangle(0, 0, vw, vh);

            // Both ratios are height over width. The source is cropped to the mask's ratio so the
            // engraving fits the window without distortion.
            dr = (double)dh / (double)dw;
            vr = (double)vh / (double)vw;

            // Int5 = 200 - 120*max(0, 1000 - width)/1000, using the uncropped width here and the
            // cropped width below; a width of 1000 or more gives 200, and width 500 gives 140.
            if (vr == dr)
            {
                // identity
                engraved.info.Int5 = 200 - 120 * Math.Max(0, 1000 - srcImg.Width) / 1000;
                tmp1 = engraved.Apply(srcImg);
            }
            else
            {
                if (vr > dr)
                {
                    // Source taller than the mask: full width, centred band of height dr*vw.
                    // Example: mask ratio 0.5, source 1000x800 gives the rectangle (0, 150, 1000,
                    // 500).
                    r1 = new Rectangle(0, (int)((vh - dr * vw) / 2), vw, (int)(dr * vw));
                }
                else
                {
                    // Source wider than the mask: full height, centred column of width vh/dr.
                    r1 = new Rectangle((int)((vw - vh / dr) / 2), 0, (int)(vh / dr), vh);
                }

                tmpImg = MyImage.Clone(srcImg, r1);
                engraved.info.Int5 = 200 - 120 * Math.Max(0, 1000 - tmpImg.Width) / 1000;
                tmp1 = engraved.Apply(tmpImg);
            }

            Utility.DisposeImage(ref tmpImg);

            // The canvas takes the engraving's height and the bill's aspect ratio and is filled
            // with info.Color2 before any drawing.
            Bitmap srcImg2 = MyImage.NewImage(srcImg, tmp1.Height * db.Width / db.Height, tmp1.Height, info.Color2);
            Graphics g = Graphics.FromImage(srcImg2);
            // The 900-pixel mask offset is scaled to canvas width; for a 2000-wide bill on a
            // 1000-wide canvas the engraving starts at x = 450.
            g.DrawImage(tmp1, new Rectangle(900 * srcImg2.Width / db.Width, 0, tmp1.Width, tmp1.Height),
                0, 0, tmp1.Width, tmp1.Height, GraphicsUnit.Pixel);

            g.InterpolationMode = InterpolationMode.Bicubic;
            // The bill is drawn last and stretched over the whole canvas; the mask alpha copied
            // into it decides where the engraving underneath shows through.
            g.DrawImage(db, new Rectangle(0, 0, srcImg2.Width, srcImg2.Height), 0, 0, db.Width, db.Height, GraphicsUnit.Pixel);
            g.Dispose();
            g = null;

            Utility.DisposeImage(ref tmp1);

            return srcImg2;
        }

        /// <summary>
        /// Reads its settings from filter.info: Int1 for the bill, Int2 for the copy count, Int3
        /// for the swivel span, Bool1 and Bool2 for background and jitter, and Color1 for the fill.
        /// </summary>
        public static Bitmap ApplyDollar(Bitmap srcImg, EffectType type, Filter filter, Random rand, DollarBill dollarBill, LanguageType language)
        {
            FilterInfo info = filter.info;

            // Any earlier layers are cleared, so a call that draws instead of exporting leaves the
            // list empty.
            System.Collections.Generic.List<LayerInfo> layerInfoList = filter.GetLayerInfo();
            layerInfoList.Clear(); // clear

            // create draw object
            dollarBill.info.Int1 = info.Int1;
            // The bill is then reduced to 5/12 of its size before the shadow is added.
            Bitmap dolBmp0 = dollarBill.Apply(srcImg);

            // sample image
            Bitmap dolBmp = new Resize(5 * dolBmp0.Width / 12, 5 * dolBmp0.Height / 12,
                InterpolationMode.Bicubic).Apply(dolBmp0);

            // shadow
            DropShadow shadow = new DropShadow();
            // Shadow blur is the larger of 40 and one twelfth of the bill width.
            shadow.info.Int1 = 0;
            shadow.info.Int2 = 0;
            shadow.info.Int3 = Math.Max(40, dolBmp.Width / 12);
            shadow.info.Int4 = 40;
            shadow.Apply(ref dolBmp);

            // Example: a 600-wide bill gives delta 60 and len 660, so the canvas is 1320 square
            // with its centre at (660, 660).
            int delta = Math.Max(10, dolBmp.Width / 10);
            int len = dolBmp.Width + delta;

            // With Bool1 set, the canvas is created without a fill colour; otherwise it is filled
            // with Color1.
            Bitmap resultImg = info.Bool1 ?
                MyImage.NewImage(srcImg, 2 * len, 2 * len) :
                MyImage.NewImage(srcImg, 2 * len, 2 * len, info.Color1);

            Graphics g = Graphics.FromImage(resultImg);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            float x = 0;
            float y = 0;
            float a = 0;

            if (type == EffectType.Swivel) // spining dollar
            {
                float angle1 = 0; // start
                // With one copy, or none, the step stays 0 so Int3 is never divided by zero.
                if (info.Int2 > 1)
                {
                    // Copies are spread evenly over Int3 degrees; for 5 copies over 180 degrees
                    // the step is 45.
                    angle1 = 1.0f * info.Int3 / (info.Int2 - 1); // delta angle
                }

                for (int i = 0; i < info.Int2; ++i) // each instance
                {
                    // In export mode each copy becomes a positioned layer and nothing is drawn on
                    // the canvas.
                    if (info.HasLayers && filter.exportLayers && !filter.isPreview)
                    {
                        // Layer angles start at 90 degrees, while drawn copies below start at -90.
                        a = 90 + i * angle1;

                        double lx = a * Math.PI / 180f;

                        // Each layer's centre lies on a circle of radius half the bill width
                        // around the canvas centre.
                        x = len - dolBmp.Width * (float)Math.Cos(lx) / 2 - dolBmp.Width / 2;
                        y = len - dolBmp.Width * (float)Math.Sin(lx) / 2 - dolBmp.Height / 2;

                        if (info.Bool2) // disturbed
                        {
                            // Jitter moves a layer by up to delta/2 in each direction.
                            x = x - delta / 2f + rand.Next(delta);
                            y = y - delta / 2f + rand.Next(delta);
                        }

                        // Each layer gets its own clone of the bill and a name with a 1-based
                        // number, so disposing dolBmp later leaves the layers intact.
                        layerInfoList.Add(new LayerInfo((Bitmap)dolBmp.Clone(), LP.Name((int)language,
                            EffectType.DollarBill) + " " + (layerInfoList.Count + 1), (int)x, (int)y, a));
                    }
                    else
                    {
                        //center image
                        a = -90 + i * angle1;

                        // rotate around the image in center - use matrix
                        g.TranslateTransform(len, len); // tx ty
                        // After rotating around the canvas centre, the bill is shifted up half its
                        // height so it extends outward from the centre with its left edge there.
                        g.RotateTransform(a); // rotate image
                        g.TranslateTransform(0, -dolBmp.Height / 2f);

                        if (info.Bool2) // random
                        {
                            // This translation works in the rotated frame, so the random part
                            // moves the bill along its own length.
                            g.TranslateTransform(-delta / 2f + rand.Next(delta), y);
                        }

                        g.DrawImage(dolBmp, new Rectangle(0, 0, dolBmp.Width, dolBmp.Height),
                            0, 0, dolBmp.Width, dolBmp.Height, GraphicsUnit.Pixel);

                        // The transform is reset so the next copy starts from the untransformed
                        // frame.
                        g.ResetTransform();
                    }
                }
            }
            else
            {
                // The scatter layout places each copy at a random position that may hang up to
                // half a bill off the top or left edge.
                for (int i = 0; i < info.Int2; ++i) // each 100 dollar
                {
                    // random posxy
                    x = -dolBmp.Width / 2 + rand.Next(dolBmp.Width / 2 + resultImg.Width);
                    y = -dolBmp.Height / 2 + rand.Next(dolBmp.Height / 2 + resultImg.Height);

                    // angle
                    a = (a + rand.Next(90)) % 360;

                    // The angle grows by a random 0 to 89 degrees per copy and wraps at 360, so
                    // consecutive bills turn by different amounts.
                    if (info.HasLayers && filter.exportLayers && !filter.isPreview)
                    {
                        // calc position
                        float x2 = (float)(x - (dolBmp.Width + dolBmp.Height) / 4);
                        // The exported layer position is shifted up and left by a quarter of width
                        // plus height.
                        float y2 = (float)(y - (dolBmp.Width + dolBmp.Height) / 4);

                        layerInfoList.Add(new LayerInfo((Bitmap)dolBmp.Clone(), LP.Name((int)language,
                            EffectType.DollarBill) + " " + (layerInfoList.Count + 1), (int)x2, (int)y2, a));
                    }
                    else
                    {
                        // apply rotate
                        MyMath.RotateGraphics(g, new RectangleF(x, y, dolBmp.Width, dolBmp.Height), a);
                        // RotateGraphics receives the target rectangle and angle and sets the
                        // transform, so the bill is drawn at the origin.
                        g.DrawImage(dolBmp, 0, 0);
                        g.ResetTransform();
                    }
                }
            }

            g.Dispose();
            g = null;

            // Both intermediate bitmaps are disposed; only the canvas is returned.
            Utility.DisposeImage(ref dolBmp0);
            Utility.DisposeImage(ref dolBmp);

            return resultImg;
        }
    }

    /// <summary>
    /// Draws a grid of jittered coloured squares, each with a smaller background-coloured square
    /// set into one random corner.
    /// </summary>
    public class RetroSquares : Filter
    {
        public override void Init()
        {
            effectType = EffectType.RetroSquares;
            // Int1 is the number of squares across, Bool1 draws over the source instead of a plain
            // background, and Bool2 picks round outline corners.
            info.Initialize(
                effectType: this.effectType,
                hasScale: true,
                hasBlur: true,
                hasIntensity: true,
                new IntParameter(LanguageItem.SquareCount, 10, 1, 100, LanguageItem.COUNT, ""),
                null, // int2
                null, // int3
                null, // int4
                new BoolParameter(LanguageItem.NoBorder, false, LanguageItem.FULL_IMAGE),
                new BoolParameter(LanguageItem.Outline, true, LanguageItem.OUTLINE),
                null, // bool3
                null, // bool4
                new ColorParameter(LanguageItem.BackgroundColor, Color.FromArgb(208, 46, 69), LanguageItem.BACKGROUND), // color1 default red
                new ColorParameter(Color.FromArgb(248, 153, 105), LanguageItem.COLOR_1),
                new ColorParameter(Color.FromArgb(0, 168, 163), LanguageItem.COLOR_2),
                new ColorParameter(Color.FromArgb(122, 84, 40), LanguageItem.COLOR_3),
                null, // general color 1
                null, // general color 2
                null); // general color 3
        }

        public override void RandomValues()
        {
            info.RandomValues(rand);
            // Int1, Bool1 and Bool2 are set after info.RandomValues, so these picks replace
            // whatever it chose for them.
            info.Int1 = Utility.Rand(rand, 2, 11);
            info.Bool1 = Utility.Rand(rand, 100) > 90; // 10% border
            info.Bool2 = Utility.Rand(rand, 100) > 25; // 75% chance random outline

            RandomColors();
        }

        public override IFilter Clone()
        {
            return base.Clone(new RetroSquares());
        }

        public override int GetParamCount()
        {
            // Twenty-four presets, mapped by SetParam onto 1 to 24 squares across.
            return 24;
        }

        public override int GetParamMainIndex() { return 4; }

        public override void SetParam(int index)
        {
            // Each preset also fixes the background and outline settings and draws new colours, so
            // names and previews vary between calls.
            info.Int1 = 1 + index;
            info.Bool1 = false; // no border
            info.Bool2 = true; // outline - random

            RandomColors();
        }

        public RetroSquares()
        {
            this.Init();
        }

        public override void RandomColors()
        {
            // background color
            if (Utility.Rand(rand, 100) > 50)
            {
                // One of Color1 and Color2 is taken dark and the other light, so the background
                // always contrasts with the first square colour.
                info.Color1 = ColorSpace.PMS.GetDarkColor(rand);
                info.Color2 = ColorSpace.PMS.GetLightColor(rand);
            }
            else
            {
                info.Color1 = ColorSpace.PMS.GetLightColor(rand); // background color light
                info.Color2 = ColorSpace.PMS.GetDarkColor(rand);
            }

            // Color3 and Color4 are the second and third colours used by the squares.
            info.Color3 = ColorSpace.PMS.RandomColor(rand, false);
            info.Color4 = ColorSpace.PMS.RandomColor(rand, false);
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            int w = srcImg.Width;
            int h = srcImg.Height;

            // square setting

            int wCount = info.Int1;
            // A first size is taken from the width and then used to keep a margin of 30% of one
            // block: width 1000 and 10 squares give 100, then (1000 - 30)/10 = 97.
            float blockSize = Math.Max(1, (float)w / wCount); // square size
            blockSize = Math.Max(1, (w - blockSize * 15f / 50f) / wCount);
            // When a block would be taller than the image, it is limited to the height and only
            // one row fits.
            if (blockSize > h) // 1 row
            {
                blockSize = h;
            }
            // Rows are counted by truncation with at least one; height 600 with block 97 gives 6
            // rows.
            int hCount = (int)Math.Max(1, h / blockSize); // height count

            Bitmap resultImg;

            // With Bool1 the squares are drawn over a copy of the source; otherwise a new image
            // filled with Color1 is used.
            if (info.Bool1) // full image
            {
                resultImg = (Bitmap)srcImg.Clone();
            }
            else
            {
                resultImg = MyImage.NewImage(srcImg, info.Color1);
            }

            Graphics g = Graphics.FromImage(resultImg);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The square fills 70% of its block; with block 97 that is 67.9.
            float blockSizeInner = blockSize * 35f / 50f;

            // The inner square is 60% of the outer one; miniPad2 + miniSize is 90% of the outer
            // square, so the inner square sits 10% from whichever corner it is set into.
            float miniSize = blockSizeInner * 24f / 40f;
            float miniPad = blockSizeInner / 10f;
            float miniPad2 = blockSizeInner * 9f / 10f - miniSize;
            // Half the free space in a block (14.55 for block 97); each square is offset by at
            // least space1 inside its cell and jittered by up to delta more.
            float space = (blockSize - blockSizeInner) / 2;
            float delta = space * 3f / 4f;
            float space1 = space / 8; // random min value
            // The grid is centred: for a width of 1000 with 10 blocks of 97 and 6 rows in a height
            // of 600, the grid starts at (22.3, 16.3).
            float posx0 = space / 2 + (w - wCount * blockSize) / 2;
            float posy0 = space / 2 + (h - hCount * blockSize) / 2;

            Color[] colors = new Color[3];

            // Squares cycle through Color2, Color3 and Color4; Color1 is kept for the background
            // and the inner squares.
            colors[0] = info.Color2;
            colors[1] = info.Color3;
            colors[2] = info.Color4;

            int cIndex = 0;

            // pens for inner color
            Pen penW = new Pen(Color.White, space * 3f / 4f);
            // The wide pen traces each square in its own fill colour, enlarging it; the narrower
            // background pen outlines the inner square.
            Pen penBg = new Pen(info.Color1, space * 3f / 8f);

            // pen join
            Pen outlinePen = penW;
            Pen borderLine = penBg;

            // Round joins give the squares rounded corners; Miter keeps them sharp.
            LineJoin lineJoin = (info.Bool2) ? LineJoin.Round : LineJoin.Miter;

            borderLine.LineJoin = lineJoin;
            outlinePen.LineJoin = lineJoin;

            // brushs for inner color
            SolidBrush b1 = new SolidBrush(colors[0]);

            // draw squares
            for (int hi = 0; hi < wCount; hi++)
            {
                // The outer loop runs across the columns and this one down the rows, so colours
                // cycle column by column; with 6 rows every row keeps a single colour.
                for (int ww = 0; ww < hCount; ww++)
                {
                    // set outline pen color
                    outlinePen.Color = b1.Color = colors[cIndex % 3];

                    // draw square
                    RectangleF rectf = new RectangleF(posx0 + hi * blockSize + space1 + delta * Utility.Rand(rand, 100) / 100f,
                        posy0 + ww * blockSize + space1 + delta * Utility.Rand(rand, 100) / 100f, blockSizeInner, blockSizeInner);

                    // The outline is drawn after the fill, so its half-width extends the square
                    // beyond rectf.
                    g.FillRectangle(b1, rectf);
                    g.DrawRectangle(outlinePen, rectf.X, rectf.Y, rectf.Width, rectf.Height);

                    // set inner color
                    b1.Color = info.Color1;

                    // draw inner
                    rectf.Width = rectf.Height = miniSize;

                    // r selects the corner for the inner square: 0 top left, 1 bottom left, 2 top
                    // right, 3 bottom right.
                    int r = Utility.Rand(rand, 4);

                    if (r == 0) // 4 corner
                    {
                        rectf.X += miniPad;
                        rectf.Y += miniPad;
                    }
                    else if (r == 1)
                    {
                        rectf.X += miniPad;
                        rectf.Y += miniPad2;
                    }
                    else if (r == 2)
                    {
                        rectf.X += miniPad2;
                        rectf.Y += miniPad;
                    }
                    else if (r == 3)
                    {
                        rectf.X += miniPad2;
                        rectf.Y += miniPad2;
                    }

                    // The inner square is filled with the background colour and outlined with the
                    // background pen, so it reads as a hole in the square.
                    g.FillRectangle(b1, rectf);
                    g.DrawRectangle(borderLine, rectf.X, rectf.Y, rectf.Width, rectf.Height);

                    cIndex++;
                }
            }

            g.Dispose();
            g = null;

            // The drawn squares and the source go through the base ApplyBrush, whose output is
            // returned.
            return ApplyBrush(srcImg, resultImg);
        }
    }
}
