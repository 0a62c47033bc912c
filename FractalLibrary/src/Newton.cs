using System;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Newton's method for z^3 - 1 = 0 with the relaxation A: z = z - A (z^3 - 1) / (3 z^2),
	/// starting at the point. The count is the number of steps until a root is reached.
	/// </summary>
	public class Newton : FractalSet
    {
        /// <summary>
        /// A step shorter than this (squared) counts as reaching a root.
        /// </summary>
        private const double EPSILON = 1e-6;

        public override void Init()
        {
            base.Iterations = 512;
            base.RealCenter = 0.0;
            base.ImgCenter = 0.0;
            base.Scale = 0.005;
            base.RealC = 0.0;
            base.ImgC = 0.0;
            base.A = 0.75;
            base.H = 0.0;
        }

        public override IFilter Clone()
        {
            return new Newton();
        }

        public Newton()
        {
            effectType = EffectType.GenerateNewton;
            fractalType = FractalType.Newton;
            Init();
        }

        protected override double GetIndex(double x, double dx, double y, double dy, ref double size)
        {
            return GetIndex(x + dx, y + dy, ref size);
        }

        /// <summary>
        /// size gets the last squared step. The fraction interpolates the logarithm of the step
        /// between the last two steps, so the count runs on smoothly from point to point.
        /// </summary>
        private double GetIndex(double x, double y, ref double size)
        {
            double zr = x;
            double zi = y;
            double a = A;
            int Iter = 0;
            double OldSize = 0;
            double Size = double.MaxValue;
            while (Iter < maxIter && Size > EPSILON)
            {
                OldSize = Size;
                double zr2 = zr * zr; double zi2 = zi * zi;
                // 3 z^2 and its squared magnitude; at z = 0 the method has no step.
                double dr = 3 * (zr2 - zi2); double di = 6 * zr * zi;
                double d = dr * dr + di * di;
                if (d == 0) break;
                // f = z^3 - 1
                double fr = zr * (zr2 - 3 * zi2) - 1; double fi = zi * (3 * zr2 - zi2);
                // step = a f / (3 z^2)
                double sr = a * (fr * dr + fi * di) / d;
                double si = a * (fi * dr - fr * di) / d;
                zr -= sr; zi -= si;
                Size = sr * sr + si * si;
                Iter++;
            }
            size = Size;
            if (Size <= EPSILON)
            {
                if (OldSize == double.MaxValue) return Iter;
                return Iter - (Math.Log(EPSILON) - Math.Log(Size)) / (Math.Log(OldSize) - Math.Log(Size));
            }
            return maxIter;
        }
    }
}
