/*
 * Swirls a brush area by rebuilding its displacement map: Rotate turns points inside the area's
 * inscribed circle about its center, samples the existing map there, and passes the new map with
 * offset X, Y to Deform.UpdateMapAndDeform.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class LiquifyRotate : Filter
    {
        public override void Init()
        {
            effectType = EffectType.LiquifyRotate;
            info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.IDS_EFFECT_RADIUS, 10, 0, 100, LanguageItem.IDE_HELP_radius, ""), new BoolParameter(LanguageItem.IDS_EFFECT_ROTATE_DIR_CLOCKWISE, true, LanguageItem.IDS_EFFECT_ROTATE_DIR));
        }

        public override IFilter Clone()
        {
            return base.Clone(new LiquifyRotate());
        }

        public override EffectBrushType GetEffectBrushType()
        {
            return EffectBrushType.IDE_BRUSHTYPE_RECTANGLE;
        }

        public LiquifyRotate()
        {
            Init();
        }

        /// <summary>
        /// srcImg only sets the area size, and X, Y place that area inside defmap.
        /// </summary>
        public Bitmap Rotate(Bitmap srcImg, Bitmap orgImg, double[,,] defmap, int X, int Y)
        {
            int width = srcImg.Width;
            int height = srcImg.Height;
            double[,,] newmap = new double[width, height, 2];

            double dx, dy;
            double midx = width / 2.0;
            double midy = height / 2.0;
            // The swirl reaches only the inscribed circle, since r is half the shorter side.
            double r = Math.Min(midx, midy);
            // Int1 is read as degrees and converted to radians, negated when Bool1 is set: Int1 =
            // 10 gives about 0.1745 or -0.1745.
            double alpha = (info.Bool1 ? -info.Int1 : info.Int1) * 2 * Math.PI / 360;
            int defmap_width = defmap.GetLength(0);
            int defmap_height = defmap.GetLength(1);
            if (X < 0) X = 0;
            if (Y < 0) Y = 0;
            for (int i = 0; i < width; i++)
            {
                double xx = i - midx;
                for (int j = 0; j < height; j++)
                {
                    double yy = j - midy;
                    double m = MyMath.Pythagoras(xx, yy);
                    double a = Math.Atan2(yy, xx);
                    // k falls from 1 at the center to 0 at the circle, so the angle alpha*k*k
                    // fades out: at m = r/2 a point turns by a quarter of alpha.
                    double k = 1.0 - m / r;
                    if (k > 0.0)
                    {
                        double al = alpha * k * k;
                        // Turned positions fall between grid points, so they are shifted into
                        // defmap space and sampled bilinearly.
                        double[] dd = Deform.ClampBilinear(X + midx + m * Math.Cos(a + al), Y + midy + m * Math.Sin(a + al), defmap, defmap_width, defmap_height);
                        dx = dd[0]; dy = dd[1];
                    }
                    else
                    {
                        // Outside the circle the existing entry is copied unchanged.
                        dx = defmap[X + i, Y + j, 0];
                        dy = defmap[X + i, Y + j, 1];
                    }
                    // Results are clamped to defmap's index range on each axis.
                    if (dx < 0) dx = 0; if (dy < 0) dy = 0;
                    if (dx >= defmap_width) dx = defmap_width - 1; if (dy >= defmap_height) dy = defmap_height - 1;
                    newmap[i, j, 0] = dx;
                    newmap[i, j, 1] = dy;
                }
            }
            return Deform.UpdateMapAndDeform(srcImg, orgImg, defmap, X, Y, newmap);
        }
    }
}
