/*
 * Reduces an image to two flat colours plus an optional halftone pattern. Pixels that are exactly
 * pure red become RedColor and all others become pure green. Unless RedStyle is Flat, the RedColor
 * areas are then replaced by a pattern of stars or slanted lines drawn by the Shape filter.
 * Settings live in four properties that Init sets and Clone copies, and Apply returns its bitmap
 * directly without ApplyBrush.
 */
using FotoviewLibrary;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
    public class Lichtenstein2 : Filter
    {
        private Color redColor;
        private int redSize;
        private LichStyle redStyle;
        private int red;

        public override void Init()
        {
            // Defaults: flat style, pattern size 10, pure red, and Red 130.
            effectType = EffectType.LichtensteinPopArt2;

            RedStyle = LichStyle.Flat;
            RedSize = 10;
            RedColor = Color.FromArgb(0xFF, 0x00, 0x00);
            Red = 130;
        }

        /// <summary>
        /// Clones the filter
        /// </summary>
        /// <returns>The cloned object</returns>
        public override IFilter Clone()
        {
            // The new instance starts from Init defaults, then the current Red properties are
            // copied.
            Lichtenstein2 clone = new Lichtenstein2();
            clone.RedStyle = RedStyle;
            clone.RedSize = RedSize;
            clone.RedColor = RedColor;
            clone.Red = Red;
            return clone;
        }


        public Lichtenstein2()
        {
            Init();
        }

        public int RedSize
        {
            get { return redSize; }
            set { redSize = value; }
        }
        public LichStyle RedStyle
        {
            get { return redStyle; }
            set { redStyle = value; }
        }
        public Color RedColor
        {
            get { return redColor; }
            set { redColor = value; }

        }
        public int Red
        {
            get { return red; }
            set { red = value; }
        }


        public Bitmap GetStripes(Bitmap srcImg, LichStyle lichStyle, Color color, int size)
        {
            Shape filter = new Shape();
            filter.Type = ShapeType.Lines;
            // LinesDiagonal slants at 60 degrees; every other style that reaches here uses 120.
            filter.Angle = (lichStyle == LichStyle.LinesDiagonal ? 60 : 120);
            filter.Background = true;
            filter.Color1 = color;
            filter.Color2 = Color.White;
            // Line count scales with width: 1000 wide at size 10 gives 200 lines.
            filter.Count = 2 * srcImg.Width / size;

            Bitmap tmpDst = filter.Apply(srcImg);
            filter.Dispose();
            return tmpDst;
        }
        public Bitmap GetDots(Bitmap srcImg, Color color, int size)
        {
            Shape filter = new Shape();
            filter.Type = ShapeType.Stars;
            filter.Angle = 0;
            filter.Background = true;
            filter.Border = false;
            filter.Color1 = color;
            filter.Color2 = color;
            filter.Color3 = Color.White;
            // Star count is width / size, half the stripe density: 1000 wide at size 10 gives 100.
            filter.Count = srcImg.Width / size;
            filter.Width = filter.Height = 80;
            filter.Shift = true;
            Bitmap tmpDst = filter.Apply(srcImg);
            filter.Dispose();
            return tmpDst;
        }



        public override Bitmap Apply(Bitmap srcImg)
        {
            //get image params
            int w = srcImg.Width;
            int h = srcImg.Height;

            // image1 is read and image2 is rewritten. Both start as copies, so the source stays
            // unchanged.
            Bitmap image1 = (Bitmap)srcImg.Clone();
            Bitmap image2 = (Bitmap)srcImg.Clone();

            //lockbits
            BitmapData image2Data = Utility.LockBits(image2, w, h);
            BitmapData image1Data = Utility.LockBits(image1, w, h, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            //offset
            int image1Offset = image1Data.Stride - w * 4;

            //create image
            unsafe
            {
                byte* image1Ptr = (byte*)image1Data.Scan0.ToPointer();
                byte* image2Ptr = (byte*)image2Data.Scan0.ToPointer();
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        // Only an exact (255, 0, 0) matches; a pixel of (254, 0, 0) becomes green.
                        if ((image1Ptr[2] - 255) == 0 && (image1Ptr[1] - 0) == 0 && (image1Ptr[0] - 0) == 0)
                        {
                            image2Ptr[2] = redColor.R;
                            image2Ptr[1] = redColor.G;
                            image2Ptr[0] = redColor.B;
                        }
                        else
                        {
                            // All other pixels turn pure green, and the alpha bytes keep their
                            // cloned values.
                            image2Ptr[2] = 0;
                            image2Ptr[1] = 255;
                            image2Ptr[0] = 0;
                        }
                        // One byte here plus three below steps over the whole 4-byte pixel.
                        ++image1Ptr;
                        ++image2Ptr;

                        // initial image:
                        image1Ptr += 3;

                        // final image:
                        image2Ptr += 3;
                    }
                    // The row padding from image1's lock is applied to both pointers.
                    image1Ptr += image1Offset;
                    image2Ptr += image1Offset;
                }
            }

            //unlock
            Utility.UnlockBits(image2, image2Data);
            Utility.UnlockBits(image1, image1Data);
            Utility.DisposeImage(ref image1);

            //dots
            GetDots(ref image2, redStyle, redColor, redSize);

            // image2 has been replaced by the patterned bitmap, unless the style is Flat or the
            // pattern step threw.
            return image2;
        }

        private void GetDots(ref Bitmap dstImg, LichStyle lichStyle, Color color, int size)
        {
            try
            {
                // Flat keeps the two-colour image as it is.
                if (lichStyle == LichStyle.Flat) return;

                Bitmap source = null;
                // DotsMedium draws stars; every other style draws lines.
                if (lichStyle == LichStyle.DotsMedium)
                    source = GetDots(dstImg, color, size);
                else
                    source = GetStripes(dstImg, lichStyle, color, size);


                if (source != null)
                {
                    Graphics g = Graphics.FromImage(source);
                    if (dstImg != null)
                    {
                        // RedColor areas become transparent, so the pattern shows through only
                        // there while the green stays opaque. If RedColor were pure green, both
                        // colours would turn transparent.
                        dstImg.MakeTransparent(color);
                        g.DrawImage(dstImg, new Rectangle(0, 0, dstImg.Width, dstImg.Height));
                    }
                    g.Dispose();
                    // The pattern bitmap takes over the caller's reference, and the old image is
                    // disposed.
                    Utility.DisposeImage(ref dstImg);
                    dstImg = source;
                }

            }
            catch (Exception ex)
            {
                // Errors are reported through the developer message box and not rethrown. The
                // caller keeps whatever dstImg holds at that point.
                MyMsgBox.ErrorBoxDev(ex);
            }
        }
    }
}
