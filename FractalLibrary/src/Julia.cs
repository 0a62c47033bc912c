using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// The Julia set of z^2 + C for the constant C = RealC + i ImgC.
	/// </summary>
	public class Julia : FractalSet
    {
        /// <summary>
        /// The default C is (-0.4, 0.6); C must not be 0 + 0i, which FormMain takes as unset.
        /// </summary>
        public override void Init()
        {
            base.Iterations = 512;
            base.RealCenter = 0.0;
            base.ImgCenter = 0.0;
            base.Scale = 0.005;
            base.RealC = -0.4;
            base.ImgC = 0.6;
            base.H = 0.0;
        }

        public override IFilter Clone()
        {
            return new Julia();
        }

        public Julia()
        {
            effectType = EffectType.GenerateJulia;
            fractalType = FractalType.Julia;
            Init();
        }

        protected override double GetIndex(double x, double dx, double y, double dy, ref double size)
        {
            return GetIndex(x + dx, y + dy, ref size);
        }

        /// <summary>
        /// Escape-time count for z = z^2 + C, starting at z = (x, y), with the bailout and
        /// smoothing of the Mandelbrot set.
        /// </summary>
        private double GetIndex(double x, double y, ref double size)
        {
            double zr = x;
            double zi = y;
            double zr2 = 0; double zi2 = 0;
            double cr = RealC; double ci = ImgC;
            int Iter = 0;
            double OldSize = 0;
            double Size = 0;
            while (Iter < maxIter && Size < 4)
            {
                OldSize = Size; // for smooth coloring
                zr2 = zr * zr; zi2 = zi * zi;
                zi = 2 * zi * zr + ci;
                zr = zr2 - zi2 + cr;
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
