/*
 * Holds five pop-art filters that share one pattern. Init declares parameters in info. SetParam
 * writes a preset's values into info, and GetParamName applies a preset before labelling it. Apply
 * builds a new bitmap and passes it with the source to base.ApplyBrush. EndlessSummer draws a
 * backdrop of a circle over a band under a thresholded copy, and ReliefMap colours a blurred,
 * posterized copy by brightness bands and shades it with a directional kernel. SeamlessBackground
 * tiles a shrunk seamless copy, ImageOnFire chains wind, blur, curls and a gradient, and Rainbow
 * blends a blurred gradient into the upper part.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class EndlessSummer : Filter
    {

        public override void Init()
        {
            this.effectType = EffectType.EndlessSummer;
            this.info.Initialize(this.effectType,					// effect type
                false, false, true,						// init variables of created thread
                new IntParameter(LanguageItem.Threshold, LanguageItem.Level),		// first slide bar
                null,
                new BoolParameter(LanguageItem.SingleColor, false, LanguageItem.Color),	// first check box
                null,
                new ColorParameter(Color.Black, LanguageItem.Color1),			// first color picker
                null
            );
        }

        public override IFilter Clone()
        {
            return base.Clone(new EndlessSummer());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override void SetParam(int index)
        {
            // Presets 0 to 19 set the threshold level Int1 to 50, 55 and so on up to 145.
            this.info.Int1 = 50 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is applied to info before labelling, so asking for a name also changes
            // the live setting.
            this.SetParam(index);
            return this.info.TextInt1(language);
        }

        public EndlessSummer()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // get image properties
            int width = srcImg.Width;
            int height = srcImg.Height;

            // The canvas is taller than the source, by half again for landscape or square images
            // or by a quarter for portrait ones, leaving a band at the top for the backdrop.
            Bitmap tmpImg = MyImage.NewImage(srcImg, width, width >= height ? height * 3 / 2 : height * 5 / 4);
            height = tmpImg.Height;

            Graphics graphics = Graphics.FromImage(tmpImg);
            graphics.Clear(Color.FromArgb(255, 43, 94));

            // The band boundary sits at 186/425 of the canvas height. For an 800×600 source the
            // canvas is 900 high, y is 393, and r is min(314, 328)/2 = 157.
            int y = 186 * height / 425;

            SolidBrush brush = new SolidBrush(Color.FromArgb(255, 234, 46));
            int r = Math.Min(4 * y / 5, width * 115 / 280) / 2;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The circle's top is at y − 4r/3, so its centre lies r/3 above the boundary and the
            // rectangle drawn next hides its lower part; in the example the circle spans rows 184
            // to 498.
            graphics.FillEllipse(brush, width / 2 - r, y - 4 * r / 3, r * 2, r * 2);
            brush.Color = Color.FromArgb(255, 92, 12);
            graphics.SmoothingMode = SmoothingMode.None;
            graphics.FillRectangle(brush, 0, y, width, height - y);
            brush.Dispose();

            // The thresholded copy is built from the source alone, with Int1 as the level, Color1
            // for both colour arguments and Bool1 passed through.
            Threshold threshold = new Threshold(this.info.Int1, this.info.Color1, this.info.Color1, true, true, this.info.Bool1, false);
            Bitmap threshImg = threshold.Apply(srcImg);
            threshold.Dispose();
            threshold = null;

            // height is reset to the source height so the copy is drawn at its own size, offset
            // down by the extra canvas height; in the example it covers rows 300 to 900, flush
            // with the canvas bottom.
            height = srcImg.Height;
            graphics.DrawImage(threshImg, new Rectangle(0, width >= height ? height / 2 : height / 4, width, height), 0, 0, width - 1, height - 1, GraphicsUnit.Pixel);
            Utility.DisposeImage(ref threshImg);

            graphics.Dispose();
            graphics = null;

            return base.ApplyBrush(srcImg, tmpImg);
        }

    } // EndlessSummer


    public class ReliefMap : Filter
    {

        /// <summary>
        /// 3×3 directional weights built by UpdateAngle from the angle in Int3; Apply rebuilds them
        /// whenever that angle changes.
        /// </summary>
        public double[,] kernel;
        /// <summary>
        /// The angle the current kernel was built for, compared with Int3 on each Apply.
        /// </summary>
        private int angle;


        public override void Init()
        {
            this.effectType = EffectType.ReliefMap;
            this.info.Initialize(this.effectType,											// effect type
                false, false, true,									// init variables of created thread
                new IntParameter(LanguageItem.Smoothness, 180, 0, 255, LanguageItem.thick_dashes_n, ""),	// slide bar for smoothness
                new IntParameter(LanguageItem.Dimension, 5, 5, 200, LanguageItem.length, ""),	// slide bar for dimension
                new IntParameter(LanguageItem.Angle, 45, 0, 360, LanguageItem.degree, ""),			// slide bar for angle
                null,
                null,
                null,
                null,
                new ColorParameter(Color.FromArgb(58, 207, 224), LanguageItem.Water),		// first color picker
                new ColorParameter(Color.FromArgb(117, 215, 106), LanguageItem.Grass),		// second color picker
                new ColorParameter(Color.FromArgb(55, 160, 44), LanguageItem.Forest),		// third color picker
                new ColorParameter(Color.FromArgb(179, 120, 32), LanguageItem.Mountain),		// fourth color picker
                new ColorParameter(Color.FromArgb(247, 247, 247), LanguageItem.Snow)		// fifth color picker
            );
        }

        public override IFilter Clone()
        {
            return base.Clone(new ReliefMap());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override void SetParam(int index)
        {
            // Presets 0 to 19 set the posterize level Int1 from 12 to 240 in steps of 12.
            this.info.Int1 = 12 + 12 * index;
        }

        public override string GetParamName(int language, int index)
        {
            this.SetParam(index);
            return this.info.TextInt1(language);
        }

        /// <summary>
        /// Kernel side length; Apply's neighbourhood radius is size &gt;&gt; 1, which is 1.
        /// </summary>
        private int size = 3;


        public ReliefMap()
        {
            Init();
        }

        public void UpdateAngle()
        {
            this.angle = this.info.Int3;
            if (kernel != null)
            {
                kernel = null;
            }
            kernel = new double[3, 3];
            // Converts degrees to radians. Entries are cosines of the angle shifted by multiples
            // of π/4 around the centre. At angle 0 the left middle weight is 1, the right middle
            // −1 and the top and bottom middle 0, giving a horizontal gradient that turns with the
            // angle.
            double a = this.angle * 2 * Math.PI / 360;
            double b = Math.PI / 4;

            kernel[0, 0] = Math.Cos(a + b);
            kernel[0, 1] = Math.Cos(a + 2 * b);
            kernel[0, 2] = Math.Cos(a + 3.1 * b);
            kernel[1, 0] = Math.Cos(a);
            kernel[1, 1] = 0.0;
            kernel[1, 2] = Math.Cos(a + 4 * b);
            kernel[2, 0] = Math.Cos(a - b);
            kernel[2, 1] = Math.Cos(a - 2 * b);
            kernel[2, 2] = Math.Cos(a - 3.1 * b);
        }

        public unsafe override Bitmap Apply(Bitmap srcImg)
        {

            if (this.angle != this.info.Int3 || this.kernel == null)
            {
                this.UpdateAngle();
            }
            this.angle = this.info.Int3;

            // Blur image
            Bitmap smooth = new GaussianBlur(this.info.Int2).Apply(srcImg);
            // Posterize image
            new Posterize(this.info.Int1).Apply(ref smooth);

            // processing start for Absolute gradient
            int width = srcImg.Width;
            int height = srcImg.Height;

            // The output starts as a copy of the source; below, its three colour bytes per pixel
            // are rewritten and the fourth byte is not written.
            Bitmap tmpImg = (Bitmap)srcImg.Clone();
            BitmapData smoothData = smooth.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData tmpData = Utility.LockBits(tmpImg, width, height);

            int offset = smoothData.Stride - width * 4;
            int rowSize = smoothData.Stride;
            int i, j, k, l, m, r, ctr;
            double gx;
            int Radius = this.size >> 1;

            byte* smooth0 = (byte*)smoothData.Scan0.ToPointer();
            byte* smoothPtr;
            byte* tmp = (byte*)tmpData.Scan0.ToPointer();

            // for each line
            for (ctr = 0; ctr < height; ++ctr)
            {

                // for each pixel
                for (int x = 0; x < width; x++)
                {

                    gx = 0.0;
                    for (i = 0; i < this.size; ++i)
                    {
                        // l and m are row and column offsets from the current pixel. A neighbour
                        // outside the image is moved one step inward, so on a border the centre
                        // row or column is read in its place.
                        l = i - Radius;
                        k = ctr + l;
                        if (k < 0)
                        {
                            ++l;
                        }
                        if (k > height - 1)
                        {
                            --l;
                        }

                        for (j = 0; j < this.size; ++j)
                        {
                            m = j - Radius;
                            k = x + m;
                            if (k < 0)
                            {
                                ++m;
                            }
                            if (k > width - 1)
                            {
                                --m;
                            }

                            // smooth0 has already advanced to the current pixel, so the neighbour
                            // is addressed relative to it: l rows of stride plus m pixels of 4
                            // bytes.
                            smoothPtr = &smooth0[l * rowSize + m * 4];
                            // Intensity runs 0 to 1, so gx sums kernel-weighted values on a 0–255
                            // scale.
                            gx += this.kernel[i, j] * 255.0 * this.GetIntensity(smoothPtr[2], smoothPtr[1], smoothPtr[0]);
                        }
                    }

                    // color values
                    r = (int)gx;

                    // Shifted so a flat area, where gx is 0, gives mid-grey 128; slopes move r up
                    // or down, clamped to 0–255.
                    r += 128;
                    if (r > 255)
                    {
                        r = 255;
                    }
                    else if (r < 0)
                    {
                        r = 0;
                    }

                    if (r != 128 || smooth0[2] >= 50)
                    {
                        tmp[2] = (byte)r;
                    }

                    //change background colors based on brightness

                    int brightness = 2125 * smooth0[2] + 7154 * smooth0[1] + 721 * smooth0[0];

                    // Only pure black lands below 1, so Color1 is used just for black pixels of
                    // the posterized copy.
                    if (brightness < 1)
                    {
                        // The band colour is scaled by r/128 and capped at 255. A flat pixel gets
                        // the colour unchanged, r 192 with a red of 200 gives 300, capped to 255,
                        // and r 64 halves it.
                        tmp[2] = (byte)Math.Min(255, (r * this.info.Color1.R / 128));
                        tmp[1] = (byte)Math.Min(255, (r * this.info.Color1.G / 128));
                        tmp[0] = (byte)Math.Min(255, (r * this.info.Color1.B / 128));
                    }
                    else if (brightness < 500000)
                    {
                        tmp[2] = (byte)Math.Min(255, (r * this.info.Color2.R / 128));
                        tmp[1] = (byte)Math.Min(255, (r * this.info.Color2.G / 128));
                        tmp[0] = (byte)Math.Min(255, (r * this.info.Color2.B / 128));
                    }
                    else if (brightness < 1200000)
                    {
                        tmp[2] = (byte)Math.Min(255, (r * this.info.Color3.R / 128));
                        tmp[1] = (byte)Math.Min(255, (r * this.info.Color3.G / 128));
                        tmp[0] = (byte)Math.Min(255, (r * this.info.Color3.B / 128));
                    }
                    else if (brightness < 1850000)
                    {
                        tmp[2] = (byte)Math.Min(255, (r * this.info.Color4.R / 128));
                        tmp[1] = (byte)Math.Min(255, (r * this.info.Color4.G / 128));
                        tmp[0] = (byte)Math.Min(255, (r * this.info.Color4.B / 128));
                    }
                    else if (brightness < 2560000)
                    {
                        tmp[2] = (byte)Math.Min(255, (r * this.info.Color5.R / 128));
                        tmp[1] = (byte)Math.Min(255, (r * this.info.Color5.G / 128));
                        tmp[0] = (byte)Math.Min(255, (r * this.info.Color5.B / 128));
                    }
                    else
                    {
                        tmp[2] = tmp[1] = tmp[0] = (byte)r;
                    }


                    // Both pointers step one 4-byte pixel; the row padding from the smooth copy's
                    // stride is skipped at each row's end.
                    smooth0 += 4;
                    tmp += 4;
                }

                smooth0 += offset;
                tmp += offset;
            }

            Utility.UnlockBits(tmpImg, tmpData);
            smooth.UnlockBits(smoothData);
            Utility.DisposeImage(ref smooth);

            return base.ApplyBrush(srcImg, tmpImg);
        }

        private double GetIntensity(byte R, byte G, byte B)
        {
            return (0.114 * B + 0.587 * G + 0.299 * R) / 255.0;
        }

    }

    public class SeamlessBackground : Filter
    {

        public override void Init()
        {
            this.effectType = EffectType.SeamlessBackground;
            // Int1 and Int2 are percentages handed to the seamless tile step; Int3 and Int4 are
            // tile counts across and down, 1 to 100.
            this.info.Initialize(this.effectType,				// effect type
                false, false, true,					// init variables of created thread
                new IntParameter(LanguageItem.Distortion, 20, 0, 50, LanguageItem.Amount, "%"),
                new IntParameter(LanguageItem.Offset, 20, 0, 50, LanguageItem.Displacement, "%"),
                new IntParameter(LanguageItem.HorizontalTiles, 4, 1, 100, LanguageItem.Columns, ""),
                new IntParameter(LanguageItem.VerticalTiles, 4, 1, 100, LanguageItem.Rows, "")
            );
        }

        public override IFilter Clone()
        {
            return base.Clone(new SeamlessBackground());
        }

        public override int GetParamCount()
        {
            return 12;
        }

        public override void SetParam(int index)
        {
            this.info.Int1 = this.info.Int2 = 20;
            // Presets 0 to 11 keep Int1 and Int2 at 20 and set both tile counts to index + 1, from
            // 1×1 to 12×12.
            this.info.Int3 = this.info.Int4 = 1 + index;
        }

        public override string GetParamName(int language, int index)
        {
            this.SetParam(index);
            return this.info.TextInt2(language, 3, 4);
        }

        /// <summary>
        /// A tile maker reused on every Apply; its Int1 and Int2 are copied from this filter before
        /// each use.
        /// </summary>
        private SeamlessTile seamlessTile = new SeamlessTile();

        public SeamlessBackground()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;

            Bitmap srcBrick;

            // create tile-able image
            int width3 = this.info.Int3;
            int height3 = this.info.Int4;
            this.seamlessTile.info.Int1 = this.info.Int1;
            this.seamlessTile.info.Int2 = this.info.Int2;

            // The source is shrunk to 4/(columns + rows) of its size before tiling. For a 1000×800
            // image in a 4×4 grid each tile starts as 500×400. A square grid then gives twice the
            // source size whatever the count, if the tile step keeps the size.
            Bitmap resImg = new Resize(4 * width / (width3 + height3), 4 * height / (width3 + height3), InterpolationMode.Bicubic).Apply(srcImg);
            srcBrick = this.seamlessTile.Apply(resImg);
            Utility.DisposeImage(ref resImg);

            // get size of tile-able image
            int width2 = srcBrick.Width;
            int height2 = srcBrick.Height;

            // create the tile-able image
            Bitmap tmpImg = MyImage.NewImage(srcImg, width3 * width2, height3 * height2);
            Graphics graphics = Graphics.FromImage(tmpImg);

            graphics.SmoothingMode = SmoothingMode.None;

            for (int i = 0; i < width3; i++)
            {
                for (int j = 0; j < height3; j++)
                {
                    // draw small tiled-image to overall image
                    graphics.DrawImage(srcBrick, i * width2, j * height2, width2, height2);
                }
            }

            Utility.DisposeImage(ref srcBrick);

            graphics.Dispose();
            graphics = null;

            return base.ApplyBrush(srcImg, tmpImg);
        }

    } // SeamlessBackground


    public class ImageOnFire : Filter
    {

        public override void Init()
        {
            this.effectType = EffectType.ImageOnFire;
            // Int1, 0 to 200, is the only user setting and is passed to the wind step on each
            // Apply.
            this.info.Initialize(this.effectType, false, false, true,
                new IntParameter(LanguageItem.Opacity, 40, 0, 200, LanguageItem.Size, "")
            );

            // Sub-filter settings are fixed here; the field initializers below run before the
            // constructor calls Init, so these objects already exist.
            this.wind.info.List1 = 0;
            this.curls.info.Int1 = 9;
            this.curls.info.Int2 = 11;
            this.mcGradient.FireGradient();
        }

        public override IFilter Clone()
        {
            return base.Clone(new ImageOnFire());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override int GetParamMainIndex()
        {
            return 0;
        }

        public override void SetParam(int index)
        {
            // Presets 0 to 19 set Int1 from 5 to 100.
            this.info.Int1 = 5 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            this.SetParam(index);
            return this.info.TextInt1(language);
        }


        private Wind wind = new Wind();
        private Curls curls = new Curls();
        private GaussianBlur gaussianBlur = new GaussianBlur(8);
        private MCGradient mcGradient = new MCGradient(EffectType.FireGradient);

        public ImageOnFire()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // Wind produces a new bitmap; blur, curls and the gradient then modify it in place, in
            // that order, before it is blended with the source.
            this.wind.info.Int1 = this.info.Int1;
            Bitmap resTemp = this.wind.Apply(srcImg);
            this.gaussianBlur.Apply(ref resTemp);
            this.curls.Apply(ref resTemp);
            this.mcGradient.Apply(ref resTemp);
            return base.ApplyBrush(srcImg, resTemp);
        }
    }

    public class Rainbow : Filter
    {
        public override void Init()
        {
            this.effectType = EffectType.Rainbow;
            // Int1 and Int2 place the gradient as percentages of width and height. Int3 sizes it
            // as a percentage, Int4 controls the blend and Bool1 mirrors it horizontally.
            this.info.Initialize(this.effectType, false, true, true,
                new IntParameter(LanguageItem.HorizontalPosition, 25, -100, 100, LanguageItem.Horizontal, "%"),
                new IntParameter(LanguageItem.VerticalPosition, 60, 0, 100, LanguageItem.Vertical, "%"),
                new IntParameter(LanguageItem.Width, 200, 1, 1000, LanguageItem.Radius, "%"),
                new IntParameter(LanguageItem.Blend, 50, 0, 100, LanguageItem.Intensity, ""),
                new BoolParameter(LanguageItem.Invert, false, LanguageItem.Direction),
                null,
                null,
                null,
                null,
                null,
                null,
                null
            );

            // Gradient settings are serialized as filter XML and loaded into mcGradient once, when
            // Init runs.
            string s = "<?xml version=\"1.0\"?><Filter name=\"MCGradient\"><FilterData><Int><Int1 name=\"Count\">9</Int1><Int2 name=\"Angle\">0</Int2></Int><Bool><Bool1 name=\"Alternating Colors\">False</Bool1></Bool><Color><Color1 name=\"Color1\">255,0,0</Color1><Color2 name=\"Color2\">255,128,0</Color2><Color3 name=\"Color3\">255,255,0</Color3><Color4 name=\"Color4\">128,255,0</Color4><Color5 name=\"Color5\">0,255,128</Color5><Color6 name=\"Color6\">0,255,255</Color6><Color7 name=\"Color7\">0,128,255</Color7><Color8 name=\"Color8\">0,0,255</Color8><Color9 name=\"Color9\">0,128,255</Color9><Color10 name=\"Color10\">0,255,255</Color10></Color><List><List1 name=\"Type\">1</List1></List><String /><Font><Family>Arial</Family><Size>10.0000</Size><FontStyle>Regular</FontStyle></Font><Ints /><Colors /><Points /><Filters /><BaseData><Opacity>100</Opacity><FrameWidth>0</FrameWidth><FrameHeight>0</FrameHeight><FrameShapeType>AcentricCircles</FrameShapeType><BrushIndex>0</BrushIndex><BrushInvert>False</BrushInvert></BaseData></FilterData><CustomData><X>50</X><Y>50</Y><Opacity>100</Opacity><Popart>0</Popart><ShapeType>Star5_1</ShapeType><Colors><Length>20</Length><C0>255,0,0</C0><C1>255,0,0</C1><C2>255,0,0</C2><C3>255,255,0</C3><C4>0,255,255</C4><C5>0,128,255</C5><C6>128,64,255</C6><C7>128,64,255</C7><C8>128,64,255</C8><C9>0,255,0</C9><C10>255,128,0</C10><C11>255,255,0</C11><C12>255,255,0</C12><C13>128,255,0</C13><C14>0,255,128</C14><C15>0,255,255</C15><C16>0,255,128</C16><C17>0,128,255</C17><C18>255,255,0</C18><C19>255,128,0</C19></Colors><Positions><Length>20</Length><F0>0.0000</F0><F1>0.2326</F1><F2>0.2463</F2><F3>0.2686</F3><F4>0.2919</F4><F5>0.3012</F5><F6>0.3140</F6><F7>0.3421</F7><F8>0.6842</F8><F9>0.7636</F9><F10>0.7895</F10><F11>0.7927</F11><F12>0.8421</F12><F13>0.8947</F13><F14>0.9474</F14><F15>1.0000</F15><F16>1.0000</F16><F17>1.0000</F17><F18>1.0000</F18><F19>1.0000</F19></Positions><Opacities><Length>20</Length><I0>0</I0><I1>0</I1><I2>100</I2><I3>100</I3><I4>100</I4><I5>50</I5><I6>25</I6><I7>0</I7><I8>0</I8><I9>100</I9><I10>100</I10><I11>100</I11><I12>100</I12><I13>100</I13><I14>100</I14><I15>100</I15><I16>100</I16><I17>100</I17><I18>100</I18><I19>100</I19></Opacities></CustomData></Filter>";
            this.mcGradient.Open(s);
        }

        /// <summary>
        /// Randomizes only the size Int3 and the blend Int4, leaving position and mirroring as they
        /// were.
        /// </summary>
        public override void RandomValues()
        {
            this.info.Int3 = 100 + Utility.Rand(rand, 201);
            this.info.Int4 = Utility.Rand(rand, 40, 21);
        }

        public override IFilter Clone()
        {
            return base.Clone(new Rainbow());
        }

        public override int GetParamCount()
        {
            return 12;
        }

        public override int GetParamMainIndex()
        {
            return 6;
        }

        public override void SetParam(int index)
        {
            // Presets 0 to 11 set Int3 from 200 to 310 percent.
            this.info.Int3 = 200 + 10 * index;
        }

        public override string GetParamName(int language, int index)
        {
            this.SetParam(index);
            return this.info.TextInt1(language, 3);
        }

        private MCGradient mcGradient = new MCGradient();

        public Rainbow()
        {
            Init();
        }

        public unsafe override Bitmap Apply(Bitmap srcImg)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;
            // For an 800×600 image with the defaults, vDisp is 360 and the square gradient box has
            // side c = 2 × 800 = 1600. It is placed at x 200 and y 360 − 640 = −280, mostly off
            // the canvas.
            float vDisp = (float)height * (float)this.info.Int2 / 100;
            float radius = (float)this.info.Int3 / 100;
            float c = Math.Max(radius * width, radius * height);
            Bitmap tmpImg = MyImage.NewImage(srcImg);
            Graphics graphics = Graphics.FromImage(tmpImg);

            // Mirroring puts the box's right edge at (100 − Int1)% of the width, the mirror of the
            // unmirrored left edge; in the example x becomes 600 − 1600 = −1000.
            if (this.info.Bool1)
            {
                this.mcGradient.Draw(graphics, new RectangleF((float)width * (float)(100 - this.info.Int1) / 100 - c, vDisp - 4 * c / 10, c, c));
            }
            else
            {
                this.mcGradient.Draw(graphics, new RectangleF((float)width * (float)this.info.Int1 / 100, vDisp - 4 * c / 10, c, c));
            }
            graphics.Dispose();
            graphics = null;

            // transpose bottom into transparent background
            BitmapData tmpData = tmpImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            int offset = tmpData.Stride - width * 4;

            byte* tmp = (byte*)tmpData.Scan0.ToPointer();
            int i, j;
            for (i = 0; i < height; i++)
            {
                for (j = 0; j < width; j++)
                {
                    if (i > vDisp)
                    {
                        tmp[3] = 0;
                    }

                    tmp += 4;
                }
                tmp += offset;
            }
            Utility.UnlockBits(tmpImg, tmpData);

            // The large blur softens the cut line and the gradient's own edges.
            GaussianBlur gaussianBlur = new GaussianBlur(75);
            gaussianBlur.Apply(ref tmpImg);


            Bitmap destImg = (Bitmap)srcImg.Clone();
            graphics = Graphics.FromImage(destImg);

            // At Int4 100 the layer is drawn as is; otherwise image attributes built from Int4 are
            // applied while drawing onto a copy of the source.
            if (this.info.Int4 == 100)
            {
                graphics.DrawImage(tmpImg, 0, 0);
            }
            else
            {

                ImageAttributes imageAttributes = MyGraphics.GetImageAttributes((int)this.info.Int4);
                graphics.DrawImage(tmpImg, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
                imageAttributes = null;
            }

            graphics.Dispose();
            graphics = null;
            Utility.DisposeImage(ref tmpImg);

            return base.ApplyBrush(srcImg, destImg);
        }
    }
}
