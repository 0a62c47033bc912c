using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// The Mandelbrot set of z^3 + c.
	/// </summary>
	public class CubicMandelbrot : FractalSet
    {
        /// <summary>
        /// Sets the default view, centred on the origin, where this set is symmetric.
        /// </summary>
        public override void Init()
        {
            base.Iterations = 512;
            base.RealCenter = 0.0;
            base.ImgCenter = 0.0;
            base.Scale = 0.005;
            base.RealC = 0.0;
            base.ImgC = 0.0;
            base.H = 0.0;
        }

        public override IFilter Clone()
        {
            return new CubicMandelbrot();
        }

        public CubicMandelbrot()
        {
            effectType = EffectType.GenerateCubicMandelbrot;
            fractalType = FractalType.CubicMandelbrot;
            Init();
        }

        protected override double GetIndex(double x, double dx, double y, double dy, ref double size)
        {
            return GetIndex(x + dx, y + dy, ref size);
        }

        /// <summary>
        /// Escape-time count for z = z^3 + c, with c = (x, y), and the same bailout and smoothing
        /// as the Mandelbrot set.
        /// </summary>
        private double GetIndex(double x, double y, ref double size)
        {
            double zr = 0;
            double zi = 0;
            double zr2 = 0; double zi2 = 0;
            int Iter = 0;
            double OldSize = 0;
            double Size = 0;
            while (Iter < maxIter && Size < 4)
            {
                OldSize = Size; // for smooth coloring
                zr2 = zr * zr; zi2 = zi * zi;
                // z^3 = (zr^3 - 3 zr zi^2) + i (3 zr^2 zi - zi^3); zi is taken before zr changes.
                zi = (3 * zr2 - zi2) * zi + y;
                zr = (zr2 - 3 * zi2) * zr + x;
                Size = zr2 + zi2;
                Iter++;
            }
            size = Size;
            if (Iter < maxIter)
            {
                // linear interpolation to "smooth" the color
                return (Iter - ((Size - 4.0) / (Size - OldSize)));
            }
            return Iter;
        }
    }
}
