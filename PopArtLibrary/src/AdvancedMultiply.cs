/*
 * Tiles one source image into a grid of W columns by H rows, and each cell is drawn plain,
 * mirrored, rotated or both, as set in the per-cell flag arrays. Apply can first shrink the source
 * so that the whole grid stays within MaxImageSize pixels. It then visits every cell, picks a
 * transform from fliph, flipv, rotate and rotateFlipType, and draws the result at column i, row j.
 * The private DrawImage helper builds transformed copies on first use, reuses them for every cell
 * with the same transform, and Apply disposes them when it finishes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// A set of images an be multiplied into AxB-tuple images. 
    /// </summary>
    public class AdvancedMultiply : Filter
    {
        // Max image size for resizing of result
        private int maxImageSize;

        // Number of images in horizontal direction
        public int W
        {
            get { return w; }
            set { w = value; }
        }
        /// <summary>
        /// The column count is also the first index into the flag arrays, so it has to stay at most
        /// MAX.
        /// </summary>
        private int w;

        // Number of images in vertical direction
        public int H
        {
            get { return h; }
            set { h = value; }
        }
        /// <summary>
        /// The row count is the second index into the flag arrays, so it is bounded by MAX as well.
        /// </summary>
        private int h;

        // Arrays with flip status for images. true->fliped, false->not fliped
        public bool[,] fliph = new bool[MAX, MAX];
        /// <summary>
        /// In Apply, fliph gives a left-right mirror (RotateNoneFlipX) and flipv a top-bottom
        /// mirror (Rotate180FlipX), and with both set the cell is turned 180 degrees.
        /// </summary>
        public bool[,] flipv = new bool[MAX, MAX];

        // Array with rotation status for images. true->rotated, false->not rotated
        public bool[,] rotate = new bool[MAX, MAX];

        // Array with type of rotation for image. 
        // Rotate90, Rotate180 or Rotate270, Rotate90FlipNone in general case
        public RotateFlipType[,] rotateFlipType = new RotateFlipType[MAX, MAX];
        /// <summary>
        /// As a static field it is set before any instance field initializer runs, so the arrays
        /// above are sized with it; changing it later does not resize arrays that already exist.
        /// </summary>
        public static int MAX = 20;

        // Max image size for resizing of result
        public int MaxImageSize
        {
            get { return maxImageSize; }
            set { maxImageSize = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedMultiply()
        {
            Init();
        }

        /// <summary>
        /// Initialize filter
        /// </summary>
        public override void Init()
        {
            effectType = EffectType.AdvancedMultiply;

            // A 2 by 2 grid is the default, and Reset then clears every cell, so calling Init on a
            // used instance also drops its earlier flips and rotations.
            w = 2;
            h = 2;
            Reset();
            // MaxImageSize = 0 -> Number of images n*m
            // Positive values -> Final size as possible until n*m*width*heigth > MaxImageSize 
            //                    Original image is resized in the beginnings
            MaxImageSize = 0;
        }

        /// <summary>
        /// Clones the filter parameters
        /// </summary>
        /// <returns>Cloned filter</returns>
        public override IFilter Clone()
        {
            // A new filter is returned with W, H, the flip and rotate arrays and MaxImageSize
            // copied to it.
            AdvancedMultiply copy = new AdvancedMultiply();
            // The arrays are cloned rather than shared, so editing a cell on the copy leaves this
            // filter unchanged; their elements are value types, so a shallow Clone is enough.
            copy.w = w;
            copy.h = h;
            copy.maxImageSize = maxImageSize;
            copy.fliph = (bool[,])fliph.Clone();
            copy.flipv = (bool[,])flipv.Clone();
            copy.rotate = (bool[,])rotate.Clone();
            copy.rotateFlipType = (RotateFlipType[,])rotateFlipType.Clone();
            return copy;
        }

        /// <summary>
        /// Reset rotation and flip status of images
        /// </summary>
        public void Reset()
        {
            // Every cell up to MAX is reset, not only the w by h cells in use.
            for (int i = 0; i < MAX; i++)
            {
                for (int j = 0; j < MAX; j++)
                {
                    fliph[i, j] = false;
                    flipv[i, j] = false;

                    rotate[i, j] = false;
                    rotateFlipType[i, j] = RotateFlipType.Rotate90FlipNone;

                }
            }
        }

        /// <summary>
        /// Draws cell (i, j) from the cached bitmap bm and creates it from orgImg with rfType only
        /// when bm is still null. Because of this, each cache variable in Apply must always be
        /// passed the same rfType, and Apply keeps that: imgFlipH always gets RotateNoneFlipX and
        /// imgFlipV always gets Rotate180FlipX.
        /// </summary>
        private void DrawImage(Graphics g, Bitmap orgImg, int i, int j, ref Bitmap bm, RotateFlipType rfType)
        {
            if (bm == null)
            {
                bm = (Bitmap)orgImg.Clone();
                bm.RotateFlip(rfType);
            }

            // A quarter turn swaps width and height, so the copy is stretched into a cell the size
            // of orgImg; for example, a 300x400 copy of a 400x300 source is drawn into a 400x300
            // rectangle.
            if (rfType == RotateFlipType.Rotate90FlipNone || rfType == RotateFlipType.Rotate270FlipNone)
            {
      				g.DrawImage(bm, new Rectangle(i * orgImg.Width, j * orgImg.Height, orgImg.Width, orgImg.Height), 0, 0, bm.Width, bm.Height, GraphicsUnit.Pixel);
	          }
            else
            {
                g.DrawImage(bm, i * orgImg.Width, j * orgImg.Height);
            }
        }

        /// <summary>
        /// Apply the filter to a bitmap
        /// </summary>
        /// <param name="srcImg">Original image</param>
        /// <returns>Processed image</returns>
        public override Bitmap Apply(Bitmap srcImg)
        {
            // If image count is restricted to an maximum
            // resize image until w * imgSrc.Width * h * imgSrc.Height <= MaximumResultSize
            Bitmap img;
            // The long cast keeps the pixel product from overflowing int, and zero turns the limit
            // off. Example: a 1000x1000 source in a 2x2 grid with a limit of 1,000,000 gives
            // 4,000,000 pixels, which is over the limit.
            if (maxImageSize != 0 && (long)w * srcImg.Width * h * srcImg.Height > maxImageSize)
            {
                // Scaling both sides by the square root of limit over total scales the area by
                // limit over total; in the example the ratio is 0.5, the source becomes 500x500
                // and the grid 1000x1000.
                double ratio = (float)Math.Sqrt(((double)maxImageSize) / ((double)w * srcImg.Width * h * srcImg.Height));

                Resize filter2 = new Resize((int)(ratio * srcImg.Width), (int)(ratio * srcImg.Height), System.Drawing.Drawing2D.InterpolationMode.Bilinear);

                img = filter2.Apply(srcImg);

                filter2 = null;
            }
            else
            {
                // A clone is taken so that img can be disposed at the end in both branches without
                // touching the caller's bitmap.
                img = (Bitmap)srcImg.Clone();
            }

            // create destiny image
            Bitmap destImg = MyImage.NewImage(img, w * img.Width, h * img.Height);

            // graphics of new image
            Graphics g = Graphics.FromImage(destImg);

            // There is one cache per transform, filled by DrawImage on first use and disposed at
            // the end of Apply.
            Bitmap imgRotate90 = null;
            Bitmap imgRotate180 = null;
            Bitmap imgRotate270 = null;
            Bitmap imgFlipH = null;
            Bitmap imgFlipV = null;
            Bitmap imgFlipV_H = null;

            // loop images
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    if (rotate[i, j])
                    {					    
					    // Rotate images
                        if (fliph[i, j] || flipv[i, j])
                        {
					        // Rotate images and flip
                            if (rotateFlipType[i, j] == RotateFlipType.Rotate180FlipNone)
                            {
                                // both
                                if (fliph[i, j] && flipv[i, j])
                                {
                                    // Both mirrors together equal a half turn, which cancels the
                                    // 180 degree rotation, so the plain image is drawn.
                                    g.DrawImage(img, i * img.Width, j * img.Height);
                                }
                                // v
                                else if (!fliph[i, j] && flipv[i, j])
                                {
                                    // A top-bottom mirror after a half turn equals a left-right
                                    // mirror, so the left-right cache is reused.
                                    DrawImage(g, img, i, j, ref imgFlipH, RotateFlipType.RotateNoneFlipX);
                                }
                                // h
                                else if (fliph[i, j] && !flipv[i, j])
                                {
                                    // In the same way, a left-right mirror plus a half turn equals
                                    // a top-bottom mirror.
                                    DrawImage(g, img, i, j, ref imgFlipV, RotateFlipType.Rotate180FlipX);
                                }
                                // no flip
                                else
                                    g.DrawImage(img, i * img.Width, j * img.Height);
                            }
                            // rotate 90, 270 and flip
                            else
                            {
                                // Quarter turns combined with flips are built in a fresh clone for
                                // each cell rather than cached.
                                try
                                {
                                    Bitmap bm = (Bitmap)img.Clone();

                                    // flip orginal image
                                    if (fliph[i, j] && flipv[i, j])
                                    {
                                        // The flip is applied before the rotation; a
                                        // rotateFlipType other than 90 or 270 leaves only the
                                        // flip, which is drawn at its own size.
                                        bm.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                    }
                                    else if (fliph[i, j])
                                    {
                                        bm.RotateFlip(RotateFlipType.RotateNoneFlipX);
                                    }
                                    else if (flipv[i, j])
                                    {
                                        bm.RotateFlip(RotateFlipType.Rotate180FlipX);
                                    }

                                    // Rotate flipped image
                                    if (rotateFlipType[i, j] == RotateFlipType.Rotate90FlipNone)
                                    {
                                        bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                    else if (rotateFlipType[i, j] == RotateFlipType.Rotate270FlipNone)
                                    {
                                        bm.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                    }

                                    // handle images with different size
                                    if (rotateFlipType[i, j] == RotateFlipType.Rotate90FlipNone || rotateFlipType[i, j] == RotateFlipType.Rotate270FlipNone)
                                        g.DrawImage(bm, new Rectangle(i * img.Width, j * img.Height, img.Width, img.Height), 0, 0, bm.Width, bm.Height, GraphicsUnit.Pixel);
                                    else
                                        g.DrawImage(bm, i * img.Width, j * img.Height);
                                    Utility.DisposeImage(ref bm);
                                }
                                catch
                                {
                                    // If cloning or transforming throws, the cell falls back to
                                    // the untransformed image.
                                    g.DrawImage(img, i * img.Width, j * img.Height);
                                }
                            }
                        }
                        else
                        {
                            // Only rotation is set here: each of the 90, 180 and 270 turns has its
                            // own cache, and any other rotateFlipType value draws the original.
                            if (rotateFlipType[i, j] == RotateFlipType.Rotate90FlipNone)
                            {
                                DrawImage(g, img, i, j, ref imgRotate90, RotateFlipType.Rotate90FlipNone);
                            }
                            else if (rotateFlipType[i, j] == RotateFlipType.Rotate180FlipNone)
                            {
                                DrawImage(g, img, i, j, ref imgRotate180, RotateFlipType.Rotate180FlipNone);
                            }
                            else if (rotateFlipType[i, j] == RotateFlipType.Rotate270FlipNone)
                            {
                                DrawImage(g, img, i, j, ref imgRotate270, RotateFlipType.Rotate270FlipNone);
                            }
                            // original image
                            else
                                g.DrawImage(img, i * img.Width, j * img.Height);
                        }
                    }
                    else
                    {
                        // Flip images
                        if (fliph[i, j] && flipv[i, j])
                        {
                            DrawImage(g, img, i, j, ref imgFlipV_H, RotateFlipType.Rotate180FlipNone);
                        }
                        else if (fliph[i, j])
                        {
                            DrawImage(g, img, i, j, ref imgFlipH, RotateFlipType.RotateNoneFlipX);
                        }
                        else if (flipv[i, j])
                        {
                            DrawImage(g, img, i, j, ref imgFlipV, RotateFlipType.Rotate180FlipX);
                        }
                        // original image
                        else
                            g.DrawImage(img, i * img.Width, j * img.Height);
                    }
                }
            }

            // Dispose objects
            g.Dispose();
            g = null;
            Utility.DisposeImage(ref imgRotate90);
            Utility.DisposeImage(ref imgRotate180);
            Utility.DisposeImage(ref imgRotate270);
            Utility.DisposeImage(ref imgFlipH);
            Utility.DisposeImage(ref imgFlipV);
            Utility.DisposeImage(ref imgFlipV_H);
            // img is this method's own clone or resized copy, so it is disposed, while destImg
            // passes to the caller.
            Utility.DisposeImage(ref img);


            // return result
            return destImg;
        }
    }

}
