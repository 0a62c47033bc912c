/*
 * Tiles the photo into a grid of copies and tints each tile with its own hue. Every channel is
 * first quantized through a lookup table. Each pixel's hue is then replaced by the hue of the
 * colour picked for that tile. Very large outputs shrink the source first. When layers are
 * exported outside preview, each tile is also cut into its own layer and the composite is cleared.
 */
using FotoviewLibrary;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ColorSpace;

namespace PopArtLibrary
{
    /// <summary>
    /// Holds up to MAX_SIZE by MAX_SIZE tile colours in info.colors1, read per tile through
    /// info.GetColor1.
    /// </summary>
    public class BasicEffect : Filter
    {
        private const int MAX_SIZE = 20;

        #region Init
        public override void Init()
        {
            effectType = EffectType.BASIC_EFFECT;
            // Int1 is the number of copies across and Int2 the number down, both capped at 5 when
            // isOnline is set. Int3 sets how finely the channels are quantized.
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.WIDTH, 2, 1, isOnline ? 5 : MAX_SIZE, LanguageItem.PARAM_HORIZONTAL_PIXELS),
                new IntParameter(LanguageItem.HEIGHT, 2, 1, isOnline ? 5 : MAX_SIZE, LanguageItem.PARAM_VERTICAL_PIXELS),
                new IntParameter(LanguageItem.SATURATION, 180, 1, 255, LanguageItem.PARAM_PERCENT, "%"));
            // Sizes the colour table for the full MAX_SIZE grid even when the online cap is lower,
            // so every allowed repeat count has a colour.
            info.SetColors(ref info.colors1, MAX_SIZE);       

            info.HasLayers = true;
        }
        #endregion

        #region Clone
        public override IFilter Clone()
        {
            return base.Clone(new BasicEffect());
        }
        #endregion

        #region BasicEffect
        /// <summary>
        /// Colours are randomized right after Init, because Init has just sized the colour table.
        /// </summary>
        public BasicEffect()
        {
            Init();
            info.RandomColors(new Random(), false);
        }
        #endregion

        #region Apply
        public override Bitmap Apply(Bitmap srcImg)
        {
            return Apply(srcImg, LanguageType.NONE);
        }
        #endregion

        #region Apply
        public override unsafe Bitmap Apply(Bitmap srcImg, LanguageType language)
        {
            // Layers from an earlier call are dropped here so the export below numbers them from 1
            // again.
            layerInfo.Clear();

            //lookup for saturation adjustment
            int d = 256 - info.Int3;
            // Rounds each channel value to a multiple of d = 256 - Int3, rounding up when the
            // remainder is more than half of d and capping at 255. For Int3 180, d is 76, so 100
            // maps to 76, 120 maps to 152 and 255 maps to 228. Int3 255 gives d 1, which leaves
            // every value unchanged.
            byte[] lookup = new byte[256];
            int i;
            for (i = 0; i < 256; i++)
            {
                if (i % d > (d / 2))
                {
                    lookup[i] = (byte)Math.Min(255, d + (i / d) * d);
                }
                else
                {
                    lookup[i] = (byte)((i / d) * d);
                }
            }

            Bitmap srcImgTemp;
            bool fixedImage = false;
            int horizontalRepeat = info.Int1;
            int verticalRepeat = info.Int2;

            // Caps the total output at 64 million pixels.
            int MAX_PIXELS = 64000000;

            if (((long)horizontalRepeat * srcImg.Width * verticalRepeat * srcImg.Height) > MAX_PIXELS)
            {
                // The square root spreads the reduction over both axes so the tiled output lands
                // near the cap. For 4 by 4 copies of a 4000 by 3000 photo, 192 million pixels give
                // a ratio of about 0.577, so the source shrinks to about 2309 by 1732.
                double ratio = (float)Math.Sqrt((double)MAX_PIXELS / ((long)horizontalRepeat * srcImg.Width * verticalRepeat * srcImg.Height));
                srcImgTemp = (new Resize((int)(ratio * srcImg.Width), (int)(ratio * srcImg.Height), System.Drawing.Drawing2D.InterpolationMode.Bilinear)).Apply(srcImg);
                // Marks the resized copy as owned by this method so it is disposed after the
                // pixels are read.
                fixedImage = true;
            }
            else
            {
                srcImgTemp = srcImg;
            }

            int width = srcImgTemp.Width;
            int height = srcImgTemp.Height;
            Bitmap dstImg = MyImage.NewImage(srcImgTemp, width * horizontalRepeat, height * verticalRepeat);          

            BitmapData dstData = dstImg.LockBits(new Rectangle(0, 0, width * horizontalRepeat, height * verticalRepeat), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            BitmapData srcData = srcImgTemp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            int scanlineDst1 = 0;
            int scanlineSrc1 = 0;

            // These are the padding bytes at the end of each locked row. The destination stride
            // equals horizontalRepeat * width * 4 + scanlineDst, and that sum is used below to
            // step whole rows.
            int scanlineDst = dstData.Stride - horizontalRepeat * width * 4;
            int scanlineSrc = srcData.Stride - width * 4;

            byte* pSrc, pDst;

            int x, y;

            // x walks the tile rows and y walks the tile columns. The colour lookup is therefore
            // GetColor1(column, row).
            for (x = 0; x < verticalRepeat; x++)
            {
                for (y = 0; y < horizontalRepeat; y++)
                {
                    HSL hsl;
                    Color userColor = info.GetColor1(y, x);
                    // Only this hue survives into the pixels. The tile colour's saturation and
                    // lightness are not applied.
                    int hue = (int)userColor.GetHue();
                    hsl= new HSL();
                    ColorSpaceConverter.RGB2HSL(new RGB(255,userColor.R,userColor.G,userColor.B),hsl);
                    
                    
                    IntPtr srcScan = srcData.Scan0;

                    pSrc = (byte*)srcScan.ToPointer();
                    // scanlineDst1 and scanlineSrc1 stay 0, so the offset below lands on row x *
                    // height and byte column y * width * 4, the top-left corner of this tile. The
                    // source pointer restarts at Scan0 for every tile.
                    pDst = (byte*)dstData.Scan0.ToPointer();

                    //go to row
                    pDst += ((x * height + scanlineDst1) * (horizontalRepeat * width * 4 + scanlineDst) + (scanlineSrc1 * 4) + (y * width * 4));

                    // Each source row is copied into one row of the tile. The destination then
                    // jumps over the padding and over the other horizontalRepeat - 1 tiles' worth
                    // of bytes, which lands it at the same tile column on the next row.
                    for (i = 0; i < height; i++)
                    {
                        for (int k = 0; k < width; k++)
                        {
                            // In 32bpp ARGB memory the bytes run blue, green, red, alpha, so
                            // offset 2 is red and offset 0 is blue.
                            RGB pixelRGB = new RGB(lookup[(*(pSrc + 2))], lookup[(*(pSrc + 1))], lookup[(*pSrc)]);
                            HSL pixelHSL = ColorSpaceConverter.RGB2HSL(pixelRGB);
                            //change hue
                            pixelHSL.H = hue;
                            // The converted colours are written back into pixelRGB, so the same
                            // object carries the result to the stores below.
                            ColorSpaceConverter.HSL2RGB(pixelHSL, pixelRGB);

                            * (pDst + 2) = pixelRGB.Red;
                            * (pDst + 1) = pixelRGB.Green;
                            * (pDst) = pixelRGB.Blue;
                            // Alpha is copied untouched, so transparent areas of the photo stay
                            // transparent in every tile.
                            pDst[3] = (pSrc + 3)[0];//ALPHA;

                            pSrc += 4;
                            pDst += 4;
                        }

                        //skip the padding at the end of the source line
                        pSrc += scanlineSrc;

                        //move down a line to paint next row
                        pDst += scanlineDst + (width * (horizontalRepeat - 1) * 4);
                    }
                   
                }
            }

            Utility.UnlockBits(dstImg, dstData);
            Utility.UnlockBits(srcImgTemp, srcData);

            if (fixedImage)
            {
                Utility.DisposeImage(ref srcImgTemp);
            }

            // Layers are numbered column by column: k is the tile column and j the tile row.
            if (exportLayers && !isPreview)
            {
                for (int k = 0; k < horizontalRepeat; k++)
                {
                    for (int j = 0; j < verticalRepeat; j++)
                    {
                        Rectangle r = new Rectangle(width * k, height * j, width, height);
                        Bitmap t = MyImage.Clone(dstImg, r);
                        layerInfo.Add(new LayerInfo(t, LP.Text((int)language, LanguageItem.ACTION_ADD_LAYER) + " " + (layerInfo.Count + 1).ToString(), r));
                    }
                }

                // After the tiles move into layers, the composite is filled with the transparent
                // colour so it does not duplicate them.
                Graphics g = Graphics.FromImage(dstImg);
                g.Clear(MyImage.TransparentColor);
                g.Dispose();
                g = null;
            }

            return dstImg;
        }
        #endregion
    }
}
