/*
 * Fills the pixels a mask marks with colours interpolated from the unmarked pixels bordering them.
 * Callers set MaskImage, matching the source's size, before Apply. Apply collects those bordering
 * edge points and samples their colours from a copy of the source. It then rewrites each marked
 * pixel from a distance-weighted blend of those colours, mixed with the pixel's own colour unless
 * Int1 is 100.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class SpotHealingBrush : Filter
    {

        /// <summary>
        /// Weight of a pixel's own colour, set against its squared distance to the nearest edge
        /// point, when Int1 is below 100.
        /// </summary>
        private const double weightOfBaseColor = 5;

        private Bitmap mskImg;

        public override void Init()
        {
            this.effectType = EffectType.SpotHealingBrush;
            // Int1, 0 to 100, sets how strongly the interpolated colour replaces the original; at
            // 100 it replaces it outright.
            this.info.Initialize(this.effectType, false, false, true,
                new FotoviewLibrary.IntParameter(LanguageItem.Opacity, 75, 0, 100, LanguageItem.Size, "")
            );
        }

        public override IFilter Clone()
        {
            return base.Clone(new SpotHealingBrush());
        }

        public SpotHealingBrush()
        {
            this.Init();
        }

        public Bitmap MaskImage
        {
            set { this.mskImg = value; }
        }

        public unsafe override Bitmap Apply(Bitmap srcImg)
        {

            // Without a mask of exactly the source's size, Apply returns an unchanged copy.
            if (this.mskImg == null || this.mskImg.Width != srcImg.Width || this.mskImg.Height != srcImg.Height)
            {
                return (Bitmap)srcImg.Clone();
            }

            int width = srcImg.Width;
            int height = srcImg.Height;

            Bitmap destImg = (Bitmap)srcImg.Clone();
            BitmapData destData = Utility.LockBits(destImg, width, height);
            BitmapData maskData = this.mskImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            int offset = destData.Stride - width * 4;

            byte* dest0 = (byte*)destData.Scan0.ToPointer();
            byte* dest = dest0;
            byte* mask0 = (byte*)maskData.Scan0.ToPointer();
            byte* mask = mask0;

            List<System.Drawing.Point> A = new List<System.Drawing.Point>();
            bool[,] visit = new bool[width, height];

            #region  // find edge points

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    // A mask pixel whose red byte is not 255 is marked; each of its eight
                    // neighbours with red 255 becomes an edge point.
                    if (mask[2] != 255)
                    {
                        for (int x = -1; x < 2; x++)
                        {
                            for (int y = -1; y < 2; y++)
                            {
                                if (x != 0 || y != 0)
                                {
                                    int newX = i + x;
                                    int newY = j + y;
                                    // visit is set on every neighbour checked, so each pixel is
                                    // tested and added at most once however many marked pixels
                                    // touch it.
                                    if (newX >= 0 && newX < width && newY >= 0 && newY < height && visit[newX, newY] == false)
                                    {
                                        byte* mask1 = (byte*)((IntPtr)mask0 + newY * maskData.Stride + 4 * newX);

                                        if (mask1[2] == 255)
                                        {
                                            A.Add(new System.Drawing.Point(newX, newY));
                                        }
                                        visit[newX, newY] = true;
                                    }
                                }
                            }
                        }
                    }
                    mask+=4;
                }
                mask += offset;
            }
            #endregion


            #region  //create and find average red,gree,blue for mask region

            // count of edges
            int n = A.Count;
            // With nothing marked, or everything marked, there are no edge points and the copy is
            // returned unchanged after unlocking.
            if (n == 0)
            {
                Utility.UnlockBits(destImg, destData);
                Utility.UnlockBits(this.mskImg, maskData);
                return destImg;
            }

            // RGB for each edge
            double[] colorsR = new double[n];
            double[] colorsG = new double[n];
            double[] colorsB = new double[n];

            // sum of values for each edge
            double sumR = 0;
            double sumG = 0;
            double sumB = 0;

            // create RGB for edges and sum in one go
            for (int i = 0; i < n; i++)
            {
                // Edge colours are read before any pixel is rewritten, and edge points are
                // unmarked so they are never rewritten; the values stay those of the source.
                byte* dest1 = (byte*)((IntPtr)dest0 + A[i].Y * destData.Stride + 4 * A[i].X);
                colorsR[i] = dest1[2];
                colorsG[i] = dest1[1];
                colorsB[i] = dest1[0];
                sumR += dest1[2];
                sumG += dest1[1];
                sumB += dest1[0];
            }
            // calculate average RGB
            sumR /= n;
            sumG /= n;
            sumB /= n;

            #endregion

            dest = dest0;
            mask = mask0;

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    // check if we need to fix this point
                    if (mask[2] != 255)
                    {
                        #region  // blur it out

                        //init color's values
                        double sr = 0, sg = 0, sb = 0, sw = 0;

                        double nearest = 100000;

                        // for each edge create distance's depended color
                        for (int k = 0; k < n; k++)
                        {
                            double distanceX = Math.Abs(A[k].X - i);
                            double distanceY = Math.Abs(A[k].Y - j);
                            double distance2 = distanceX * distanceX + distanceY * distanceY;
                            if (distance2 < nearest)
                            {
                                nearest = distance2;
                            }

                            // The weight is |dx − dy| divided by the cube of the squared distance,
                            // so near points dominate. One pixel to the left gives 1, two pixels
                            // gives 2/64, and offset (3,1) gives 2/1000. Points on an exact
                            // diagonal get 0 and are skipped. The squared distance is never 0, as
                            // a marked pixel is never an edge point.
                            double distance = (Math.Abs(distanceX - distanceY)) / distance2 / distance2 / distance2;

                            if (distance > 0)
                            {
                                sr += colorsR[k] * distance;
                                sg += colorsG[k] * distance;
                                sb += colorsB[k] * distance;
                                sw += distance;
                            }
                        }


                        // If every edge point lay on a diagonal, sw stays 0 and the pixel keeps
                        // its colour.
                        if (sw > 0)
                        {
                            double r = sr / sw;
                            double g = sg / sw;
                            double b = sb / sw;

                            if(this.info.Int1 == 100)
                            {
                                dest[2] = (byte)r;
                                dest[1] = (byte)g;
                                dest[0] = (byte)b;
                            }
                            else
                            {
                                // current color 
                                double r1 = dest[2];
                                double g1 = dest[1];
                                double b1 = dest[0];

                                // calculate in distance
                                r = (nearest * r + weightOfBaseColor * r1) / (nearest + weightOfBaseColor);
                                g = (nearest * g + weightOfBaseColor * g1) / (nearest + weightOfBaseColor);
                                b = (nearest * b + weightOfBaseColor * b1) / (nearest + weightOfBaseColor);

                                double subR = Math.Abs(r1 - r);
                                double subG = Math.Abs(g1 - g);
                                double subB = Math.Abs(b1 - b);

                                double weight1 = 6.93;
                                // weight2 grows with Int1 and with how far the colour moved. With
                                // Int1 75 and a move of 40, weight2 is 30 and the new colour gets
                                // 30/36.93, about 81%; a move of 4 gets about 30%.
                                double weight2 = (double)this.info.Int1 / 100 * Math.Sqrt(subR * subR + subG * subG + subB * subB);

                                sw = weight1 + weight2;

                                // fix the point
                                dest[2] = (byte)((weight1 * r1 + weight2 * r) / sw);
                                dest[1] = (byte)((weight1 * g1 + weight2 * g) / sw);
                                dest[0] = (byte)((weight1 * b1 + weight2 * b) / sw);
                            }
                        }

                        #endregion
                    }

                    dest+=4;
                    mask += 4;
                }
                dest += offset;
                mask += offset;
            }

            Utility.UnlockBits(destImg, destData);
            Utility.UnlockBits(this.mskImg, maskData);
            return destImg;
        }
    }
}
