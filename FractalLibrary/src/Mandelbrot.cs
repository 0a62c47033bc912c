/*
 * Generates the Mandelbrot set by iterating z = z^2 + c from zero, where c is the point's offset
 * coordinates, and returns a smoothed escape count. The constructor sets the effect and fractal
 * type and then applies Init's default view. Clone returns a fresh instance with those defaults
 * rather than a copy of the current settings.
 */
using System.Drawing;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Summary description for Mandelbrot.
	/// </summary>
	public class Mandelbrot : FractalSet
    {
        public override void Init()
        {
            base.Iterations = 512;
            base.RealCenter = -0.6;
            base.ImgCenter = 0.0;
            base.Scale = 0.005;
            RealC = 0; ImgC = 0;
            H = 0;
        }

        public override IFilter Clone()
        {
            return new Mandelbrot();
        }

        public Mandelbrot()
        {
            effectType = EffectType.GenerateMandelbrot;
            fractalType = FractalType.Mandelbrot;
            Init();
        }

        protected override double GetIndex(double x, double dx, double y, double dy, ref double size)
        {
            return GetIndex(x + dx, y + dy, ref size);
        }

        private double GetIndex(double x, double y, ref double size)
        {
            double zr = 0;
            double zi = 0;
            double zr2 = 0; double zi2 = 0;
            int Iter = 0;
            double OldSize = 0;
            double Size = 0;
            // Iterate until it leaves the circle, or until the maximum is reached.
            while (Iter < maxIter && Size < 4)
            {
                OldSize = Size; // for smooth coloring
                zr2 = zr * zr; zi2 = zi * zi;
                // zi is updated first because it still needs the old zr. zr then uses only the
                // saved squares.
                zi = 2 * zi * zr + y;
                zr = zr2 - zi2 + x;
                // Size is the squared magnitude of z from before this step's update, so the loop
                // ends one step after |z| first reaches 2.
                Size = zr2 + zi2;
                Iter++;
            }
            size = Size;
            // Because OldSize < 4 <= Size, the subtracted fraction lies in [0, 1). For example,
            // Iter 10, OldSize 3 and Size 5 give 9.5. Points that never escape return maxIter
            // unsmoothed.
            if (Iter < maxIter)
            {
                // linear interpolation to "smooth" the color
                return (Iter - ((Size - 4.0) / (Size - OldSize)));
            }
            return Iter;
        }
    }
}
