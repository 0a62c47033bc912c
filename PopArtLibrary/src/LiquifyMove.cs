/*
 * Pushes the pixels of a window by a horizontal and vertical amount, with the push strongest at
 * the window's centre and fading smoothly toward its edges. Move turns the three strengths set in
 * Init into a per-pixel coordinate map. It does this by sampling an existing deformation map at
 * shifted points and clamping the results to that map. It then passes the map, both images and the
 * window origin to Deform.UpdateMapAndDeform, which returns the result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class LiquifyMove : Filter
    {

        public override void Init()
        {
            this.effectType = EffectType.LiquifyMove;
            // Int1 and Int2 are the horizontal and vertical push in pixels, from -1000 to 1000;
            // Int3 scales both as a percentage and defaults to full strength.
            this.info.Initialize(this.effectType, false, false, true,
                new IntParameter(LanguageItem.Strength, 0, -1000, 1000, LanguageItem.Horizontal, ""),
                new IntParameter(LanguageItem.Strength, 0, -1000, 1000, LanguageItem.Vertical, ""),
                new IntParameter(LanguageItem.Strength, 100, 0, 100, LanguageItem.Percent, "")
            );
        }

        public override IFilter Clone()
        {
            return base.Clone(new LiquifyMove());
        }

        public LiquifyMove()
        {
            Init();
        }

        public Bitmap Move(Bitmap srcImg, Bitmap orgImg, double[,,] defmap, int X, int Y)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;
            double[,,] map = new double[width, height, 2];
            double x1, y1;
            // The deformation map is around the center
            double controlX = width / 2d;
            double controlY = height / 2d;
            // Distances are scaled by half the shorter side, so the falloff stays circular even in
            // a non-square window.
            double effectiveRange = Math.Min(controlX, controlY);
            double hDisp = info.Int1;
            double vDisp = info.Int2;
            int imageMapWidth = defmap.GetLength(0);
            int imageMapHeight = defmap.GetLength(1);

            if (X < 0)
            {
                X = 0;
            }
            if (Y < 0)
            {
                Y = 0;
            }


            for (int x = 0; x < width; x++)
            {
                double xDist = x - controlX;
                for (int y = 0; y < height; y++)
                {
                    double distance = (MyMath.Pythagoras(xDist, y - controlY)) * 2 / effectiveRange;
                    // The falloff is exp(-d³) times Int3/100. With Int3 at 100, factor is 1 at the
                    // centre. At a quarter of the shorter side from the centre d is 1 and factor
                    // is about 0.37. At half the shorter side d is 2 and factor is about 0.0003.
                    double factor = Math.Exp(-Math.Abs(distance * distance * distance)) * info.Int3 / 100;

                    // Each pixel reads defmap at its own map position moved against the push, so
                    // with hDisp 100 and factor 1 the centre pixel takes what defmap holds 100
                    // pixels left of X + x.
                    double[] pt = Deform.ClampBilinear(X + x - hDisp * factor, Y + y - vDisp * factor, defmap, imageMapWidth, imageMapHeight);

                    x1 = pt[0];
                    y1 = pt[1];
                    if (x1 < 0)
                    {
                        x1 = 0;
                    }
                    if (y1 < 0)
                    {
                        y1 = 0;
                    }
                    if (x1 >= imageMapWidth)
                    {
                        x1 = imageMapWidth - 1;
                    }
                    if (y1 >= imageMapHeight)
                    {
                        y1 = imageMapHeight - 1;
                    }
                    map[x, y, 0] = x1;
                    map[x, y, 1] = y1;
                }
            }

            return Deform.UpdateMapAndDeform(srcImg, orgImg, defmap, X, Y, map);
        }
    }
}
