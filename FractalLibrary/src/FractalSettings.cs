using System;
using System.Xml.Serialization;

namespace FractalLibrary
{
    /// <summary>
    /// Stores all the Settings used for Fractal Generation
    /// Number of iterations, center, radius, colormap, how calculated, etc.
    /// </summary>
    [Serializable()]
    public class FractalSettings
    {
        /// <summary>
        /// -1 matches FractalType.None, meaning no fractal type has been chosen.
        /// </summary>
        private int _type = -1;
        private string _name = "Fractal";
        /// <summary>
        /// The default constant c = (-0.4, 0.6) is only used by fractals that read RealC and ImgC.
        /// </summary>
        private double _realC = -0.4;
        private double _imgC = 0.6;
        private double _scale = 0.005;
        private double _realCenter = 0.0;
        private double _imgCenter = 0.0;
        private double _a = 0.0;
        private double _h = 0.0;
        private int _MaxIter = 512;
        private FractalColorMode _style = 0;
        /// <summary>
        /// An empty string means no gradient has been stored.
        /// </summary>
        private string _gradient = "";

        public FractalSettings() { 
        }

        /// <summary>
        /// Type is kept as an int rather than a FractalType, so any value can be stored, including
        /// -1.
        /// </summary>
        public int Type { get { return _type; } set { _type = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public int Iterations { get { return _MaxIter; } set { _MaxIter = value; } }
        public double Scale { get { return _scale; } set { _scale = value; } }
        public double RealCenter { get { return _realCenter; } set { _realCenter = value; } }
        public double ImgCenter { get { return _imgCenter; } set { _imgCenter = value; } }
        public double RealC { get { return _realC; } set { _realC = value; } }
        public double ImgC { get { return _imgC; } set { _imgC = value; } }
        public double A { get { return _a; } set { _a = value; } }
        public double H { get { return _h; } set { _h = value; } }
        public FractalColorMode Style { get { return _style; } set { _style = value; } }
        public string Gradient { get { return _gradient; } set { _gradient = value; } }

    }

    /// <summary>
    /// The different types of fractals that can be created.
    /// </summary>
    public enum FractalType
    {
        Mandelbrot,
        CubicMandelbrot,
        QuarticMandelbrot,
        Julia,
        Newton,
        /// <summary>
        /// This value is set explicitly to -1 so that it does not shift the numbering of the other
        /// members.
        /// </summary>
        None = -1,
    }

    /// <summary>
    /// The different kinds of colormaps used in the fractals.
    /// </summary>
    public enum FractalColorMode
    {
        Gradient,
        Gradient3D,
        Hue,
        Hue3D
    }
}
