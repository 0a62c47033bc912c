/*
 * Generates the quartic Mandelbrot set by iterating z = z^4 + c from zero, with c taken from the
 * point's offset coordinates, and returns a smoothed escape count. The constructor sets the effect
 * and fractal type and then applies Init's default view centred at the origin. Clone returns a
 * fresh instance with those defaults.
 */
using System.Drawing;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Summary description for QuarticMandelbrot.
	/// </summary>
	public class QuarticMandelbrot : FractalSet
    {
        public override void Init()
        {
            // 512, -0, 0, 0.005, 0, 0, 0
            base.Iterations = 512;
            base.RealCenter = -0.0;
            base.ImgCenter = 0.0;
            base.Scale = 0.005;
            base.RealC = 0.0;
            base.ImgC = 0.0;
            base.H = 0.0;
        }

        public override IFilter Clone()
        {
            return new QuarticMandelbrot();
        }

        public QuarticMandelbrot()
        {
            effectType = EffectType.GenerateQuarticMandelbrot;
            fractalType = FractalType.QuarticMandelbrot;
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
            double zri = 0;
            int Iter = 0;
            double OldSize = 0;
            double Size = 0;
            // Iterate until it leaves the circle, or until the maximum is reached.
            while (Iter < maxIter && Size < 4)
            {
                OldSize = Size; // for smooth coloring
                // zr^2, zi^2 and zr*zi are saved first, so zr can be overwritten before zi is
                // computed. The next two lines are the real and imaginary parts of z^4 plus c.
                zr2 = zr * zr; zi2 = zi * zi; zri = zr * zi;
                zr = zr2 * zr2 - 6 * zr2 * zi2 + zi2 * zi2 + x;
                zi = 4 * zr2 * zri - 4 * zri * zi2 + y;
                // Size is |z|^2 from before this step's update, so escape past radius 2 is
                // detected one iteration late.
                Size = zr2 + zi2;
                Iter++;
            }
            size = Size;
            // The fraction (Size - 4) / (Size - OldSize) lies in [0, 1) because OldSize < 4 <=
            // Size. For example, Iter 7, OldSize 2 and Size 6 give 6.5. Non-escaping points return
            // maxIter.
            if (Iter < maxIter)
            {
                // linear interpolation to "smooth" the color
                return (Iter - ((Size - 4.0) / (Size - OldSize)));
            }
            return Iter;
        }
    }
}
