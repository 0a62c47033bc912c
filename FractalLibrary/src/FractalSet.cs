using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Base of the fractal sets. It holds the view (centre, scale, iterations), the colouring, the
	/// index map of the last pass, the history of finished pictures and the .fractal files. A
	/// subclass gives the escape count of one point in GetIndex.
	/// </summary>
	public abstract class FractalSet : Filter
	{
		/// <summary>
		/// Entries in the colour map, and how many iterations one pass through the gradient spans.
		/// </summary>
		private const int COLORS = 512;
		private const double CYCLE = 32;

		public FractalType fractalType = FractalType.None;
		protected int maxIter = 512;

		/// <summary>
		/// Complex units per pixel; the picture's centre pixel shows (RealCenter, ImgCenter).
		/// </summary>
		public double Scale { get; set; } = 0.005;
		public double RealCenter { get; set; }
		public double ImgCenter { get; set; }
		/// <summary>
		/// The constant c of the Julia set, and the relaxation a of Newton's method.
		/// </summary>
		public double RealC { get; set; }
		public double ImgC { get; set; }
		public double A { get; set; }
		/// <summary>
		/// Hue in degrees (0..360) that the Hue styles start from.
		/// </summary>
		public double H { get; set; }
		public FractalColorMode Style { get; set; } = FractalColorMode.Gradient;
		public string filename = "";

		public IndexMap indexMap;
		/// <summary>
		/// Set when the strips of a pass have filled indexMap up to its right edge.
		/// </summary>
		public bool mapComplete;

		/// <summary>
		/// Finished pictures, oldest first, with the settings that made them; hisIndex is the one
		/// on screen (-1 while there is none).
		/// </summary>
		public Bitmap[] history = new Bitmap[100];
		private FractalSettings[] hisSettings = new FractalSettings[100];
		public int hisIndex = -1;

		public MCGradient linearGradient;
		private int[] colorMap;

		protected FractalSet()
		{
			// An alternating gradient ends on the colour it starts with, so the colours run on
			// without a seam from one cycle to the next.
			linearGradient = new MCGradient();
			linearGradient.Count = 4;
			linearGradient.Alternating = true;
			linearGradient.Colors[0] = Color.FromArgb(0, 7, 100);
			linearGradient.Colors[1] = Color.FromArgb(32, 107, 203);
			linearGradient.Colors[2] = Color.FromArgb(237, 255, 255);
			linearGradient.Colors[3] = Color.FromArgb(255, 170, 0);
			for (int i = 0; i < 4; i++) linearGradient.Positions[i] = i / 3f;

			CreateColorMap();
		}

		public int Iterations
		{
			get { return maxIter; }
			set { maxIter = value; }
		}

		/// <summary>
		/// Smooth escape count of the point (x + dx, y + dy): a fraction for points that escape,
		/// exactly maxIter for points that never do. size gets the last squared magnitude.
		/// </summary>
		protected abstract double GetIndex(double x, double dx, double y, double dy, ref double size);

		public static string GetName(FractalType type)
		{
			switch (type)
			{
				case FractalType.Mandelbrot: return "Mandelbrot";
				case FractalType.CubicMandelbrot: return "Cubic Mandelbrot";
				case FractalType.QuarticMandelbrot: return "Quartic Mandelbrot";
				case FractalType.Julia: return "Julia";
				case FractalType.Newton: return "Newton";
				default: return "Fractal";
			}
		}

		/// <summary>
		/// The fractal in the size of srcImg, with the watermark while unregistered.
		/// </summary>
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = new Bitmap(srcImg.Width, srcImg.Height, PixelFormat.Format32bppArgb);
			Apply(dstImg, 0, dstImg.Width, false, false);

			// The host's picture carries the watermark as every export does.
			if (FormMain.staticVariables.regType == 0)
			{
				Graphics g = Graphics.FromImage(dstImg);
				Watermarker.Draw(g, dstImg.Width, dstImg.Height);
				g.Dispose();
			}
			return dstImg;
		}

		/// <summary>
		/// Colours the columns left .. left + width - 1 of img. useIndexMap takes the counts from
		/// indexMap; storeIndexMap computes them into indexMap (a pass starts at left 0 and is
		/// complete at its right edge); neither computes into a map of img's own size, with the
		/// scale stretched so that the view on screen fits into img.
		/// </summary>
		public void Apply(Bitmap img, int left, int width, bool useIndexMap, bool storeIndexMap)
		{
			int w = img.Width;
			int h = img.Height;
			int right = Math.Min(w, left + width);
			double scale = Scale;
			IndexMap map = indexMap;

			if (storeIndexMap)
			{
				if ((map == null) || (map.indexMap == null) || (map.Width != w) || (map.Height != h)) indexMap = map = new IndexMap(w, h);
				if (left == 0) mapComplete = false;
			}
			else if (!useIndexMap)
			{
				if ((map != null) && (map.Width > 0) && (map.Height > 0)) scale *= Math.Max(map.Width / (double)w, map.Height / (double)h);
				map = new IndexMap(w, h);
			}

			if (!useIndexMap)
			{
				double size = 0;
				double half = scale / 2;

				// Each pixel is sampled at its middle: the corner plus half a pixel.
				for (int x = left; x < right; x++)
				{
					double re = RealCenter + (x - w / 2.0) * scale;

					for (int y = 0; y < h; y++)
					{
						map.indexMap[x, y] = GetIndex(re, half, ImgCenter - (y + 1 - h / 2.0) * scale, half, ref size);
						map.sizeMap[x, y] = size;
					}
				}
			}

			if (right > left)
			{
				// The whole image is locked: libgdiplus misplaces a locked part that does not start
				// at 0,0.
				BitmapData data = img.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

				unsafe
				{
					for (int y = 0; y < h; y++)
					{
						int* p = (int*)((byte*)data.Scan0 + y * data.Stride) + left;
						for (int x = left; x < right; x++) *p++ = GetColor(map, x, y);
					}
				}

				img.UnlockBits(data);
			}

			if (storeIndexMap && (right >= w)) mapComplete = true;
		}

		/// <summary>
		/// Colour of one point of the map. Points that never escape are black. The 3D styles light
		/// the counts as a relief from the upper left; the left and upper neighbours are always
		/// computed before the point, so a strip can be coloured as soon as it is computed.
		/// </summary>
		private int GetColor(IndexMap map, int x, int y)
		{
			double index = map.indexMap[x, y];
			if (index >= maxIter) return unchecked((int)0xFF000000);

			int r, g, b;

			if ((Style == FractalColorMode.Gradient) || (Style == FractalColorMode.Gradient3D))
			{
				int c = colorMap[(int)(Math.Max(0, index) * COLORS / CYCLE) % COLORS];
				r = (c >> 16) & 255; g = (c >> 8) & 255; b = c & 255;
			}
			else
			{
				HueToRGB(H + index * 360 / CYCLE, out r, out g, out b);
			}

			if ((Style == FractalColorMode.Gradient3D) || (Style == FractalColorMode.Hue3D))
			{
				double height = Math.Log(1 + Math.Max(0, index));
				double gx = (x > 0) ? height - Height(map, x - 1, y, height) : 0;
				double gy = (y > 0) ? height - Height(map, x, y - 1, height) : 0;

				// The normal of the relief against the light from (-1, -1, 1); a flat point keeps its
				// colour, a slope towards the light brightens it and one away from it darkens it.
				double nx = -8 * gx, ny = -8 * gy;
				double light = (-nx - ny + 1) / Math.Sqrt(3 * (nx * nx + ny * ny + 1));
				double f = Math.Max(0.15, Math.Min(1.6, light * Math.Sqrt(3)));

				r = (int)Math.Min(255, r * f); g = (int)Math.Min(255, g * f); b = (int)Math.Min(255, b * f);
			}

			return (255 << 24) | (r << 16) | (g << 8) | b;
		}

		private double Height(IndexMap map, int x, int y, double own)
		{
			double index = map.indexMap[x, y];
			// A neighbour inside the set has no height of its own.
			return (index >= maxIter) ? own : Math.Log(1 + Math.Max(0, index));
		}

		private static void HueToRGB(double hue, out int r, out int g, out int b)
		{
			hue = ((hue % 360) + 360) % 360 / 60;
			int i = (int)hue;
			int f = (int)(255 * (hue - i));

			switch (i)
			{
				case 0: r = 255; g = f; b = 0; break;
				case 1: r = 255 - f; g = 255; b = 0; break;
				case 2: r = 0; g = 255; b = f; break;
				case 3: r = 0; g = 255 - f; b = 255; break;
				case 4: r = f; g = 0; b = 255; break;
				default: r = 255; g = 0; b = 255 - f; break;
			}
		}

		/// <summary>
		/// Rebuilds the colour map from linearGradient. The map covers one pass through the
		/// gradient, which repeats every CYCLE iterations; opacity shows the black ground.
		/// </summary>
		public void CreateColorMap()
		{
			int[] map = new int[COLORS];

			for (int i = 0; i < COLORS; i++)
			{
				Color c = linearGradient.GetColor(i / (float)COLORS);
				map[i] = Color.FromArgb(c.R * c.A / 255, c.G * c.A / 255, c.B * c.A / 255).ToArgb();
			}

			colorMap = map;
		}

		// Navigation, in pixels of the picture that indexMap was made for.
		public void Select(int x, int y)
		{
			RealCenter += (x + 0.5 - indexMap.Width / 2.0) * Scale;
			ImgCenter -= (y + 0.5 - indexMap.Height / 2.0) * Scale;
		}

		/// <summary>
		/// Centres the rectangle and scales it up until it fills the picture in one direction.
		/// </summary>
		public void Zoom(int left, int top, int right, int bottom)
		{
			RealCenter += ((left + right) / 2.0 - indexMap.Width / 2.0) * Scale;
			ImgCenter -= ((top + bottom) / 2.0 - indexMap.Height / 2.0) * Scale;
			Scale *= Math.Max((right - left) / (double)indexMap.Width, (bottom - top) / (double)indexMap.Height);
		}

		public void ZoomIn()
		{
			Scale /= 2;
		}

		public void ZoomOut()
		{
			Scale *= 2;
		}

		// History
		/// <summary>
		/// Stores a copy of the finished picture with the current settings after the entry on
		/// screen; entries after that one are dropped, and the oldest goes when all 100 are taken.
		/// </summary>
		public void UpdateHistory(Bitmap bm)
		{
			if (bm == null) return;

			int i;

			if (hisIndex >= history.Length - 1)
			{
				history[0].Dispose();
				for (i = 1; i < history.Length; i++)
				{
					history[i - 1] = history[i];
					hisSettings[i - 1] = hisSettings[i];
				}
				history[history.Length - 1] = null;
				hisIndex--;
			}

			hisIndex++;

			for (i = hisIndex; i < history.Length; i++)
			{
				if (history[i] != null) history[i].Dispose();
				history[i] = null;
				hisSettings[i] = null;
			}

			history[hisIndex] = new Bitmap(bm);
			hisSettings[hisIndex] = CreateSettings(GetName(fractalType));
		}

		/// <summary>
		/// Steps count entries back (negative) or forward in the history.
		/// </summary>
		public Bitmap Back(int count)
		{
			return GetHistory(hisIndex + count);
		}

		/// <summary>
		/// Makes entry index the current one and restores its settings. The picture stays owned by
		/// the history; null when there is no such entry.
		/// </summary>
		public Bitmap GetHistory(int index)
		{
			if ((index < 0) || (index >= history.Length) || (history[index] == null)) return null;

			hisIndex = index;
			ReadSettings(hisSettings[index], 0);
			// The index map holds the last pass, not this picture: a recolour has to compute anew.
			mapComplete = false;

			return history[index];
		}

		// Settings and .fractal files (XmlSerializer XML of FractalSettings)
		/// <summary>
		/// The settings stored in a .fractal file, or null when it cannot be read.
		/// </summary>
		public static FractalSettings GetSettings(string path)
		{
			try
			{
				using (FileStream fs = File.OpenRead(path))
					return (FractalSettings)new XmlSerializer(typeof(FractalSettings)).Deserialize(fs);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// mode 0 (a file or the program's settings) and 1 (a favourite, whose file is not the
		/// user's own, so filename is cleared) load the view and the colours; mode 2 loads only
		/// the gradient. An empty Gradient keeps the current one.
		/// </summary>
		public void ReadSettings(FractalSettings s, int mode)
		{
			if (s == null) return;

			if (mode != 2)
			{
				Iterations = s.Iterations;
				Scale = s.Scale;
				RealCenter = s.RealCenter;
				ImgCenter = s.ImgCenter;
				RealC = s.RealC;
				ImgC = s.ImgC;
				A = s.A;
				H = s.H;
				Style = s.Style;

				if (mode == 1) filename = "";
			}

			if (!string.IsNullOrEmpty(s.Gradient)) ReadGradient(s.Gradient);
		}

		public FractalSettings CreateSettings(string name)
		{
			FractalSettings s = new FractalSettings();

			s.Type = (int)fractalType;
			s.Name = name;
			s.Iterations = Iterations;
			s.Scale = Scale;
			s.RealCenter = RealCenter;
			s.ImgCenter = ImgCenter;
			s.RealC = RealC;
			s.ImgC = ImgC;
			s.A = A;
			s.H = H;
			s.Style = Style;
			s.Gradient = GetGradient();

			return s;
		}

		public void SaveSettings(string path)
		{
			SaveSettings(path, GetName(fractalType));
		}

		public void SaveSettings(string path, string name)
		{
			using (FileStream fs = File.Create(path))
				new XmlSerializer(typeof(FractalSettings)).Serialize(fs, CreateSettings(name));
		}

		// Gradient strings
		/// <summary>
		/// Reads a gradient string into linearGradient and rebuilds the colour map. Two formats:
		/// '|' separated: 20 colours "R,G,B", 20 positions, count, alternating;
		/// '$' separated: 20 colours, type, count, angle, three numbers the colour map does not
		/// use, 20 positions, alternating, X, Y, 20 opacities.
		/// A colour given as one number is read as a packed RGB value, and a number given as
		/// several is read as its first part. A string that does not fit throws and leaves the
		/// gradient as it was.
		/// </summary>
		public void ReadGradient(string s)
		{
			MCGradient gradient = (MCGradient)linearGradient.Clone();
			int i;

			if (s.IndexOf('$') >= 0)
			{
				string[] t = s.Split('$');

				for (i = 0; i < 20; i++) gradient.Colors[i] = ParseColor(t[i]);
				gradient.GradientType = (GradientType)ParseInt(t[20]);
				gradient.Count = ParseInt(t[21]);
				gradient.Angle = ParseInt(t[22]);
				for (i = 0; i < 20; i++) gradient.Positions[i] = float.Parse(t[26 + i], CultureInfo.InvariantCulture);
				gradient.Alternating = bool.Parse(t[46]);
				gradient.X = ParseInt(t[47]);
				gradient.Y = ParseInt(t[48]);
				for (i = 0; i < 20; i++) gradient.Opacities[i] = ParseInt(t[49 + i]);
			}
			else
			{
				string[] t = s.Split('|');

				for (i = 0; i < 20; i++)
				{
					gradient.Colors[i] = ParseColor(t[i]);
					gradient.Positions[i] = float.Parse(t[20 + i], CultureInfo.InvariantCulture);
					gradient.Opacities[i] = 100;
				}
				gradient.Count = ParseInt(t[40]);
				gradient.Alternating = bool.Parse(t[41]);
			}

			gradient.Count = Math.Max(1, Math.Min(20, gradient.Count));
			linearGradient = gradient;
			CreateColorMap();
		}

		/// <summary>
		/// linearGradient in the '|' format: the colours, positions, count and alternation, which
		/// is all the colour map reads.
		/// </summary>
		private string GetGradient()
		{
			MCGradient gradient = linearGradient;
			string s = "";
			int i;

			for (i = 0; i < 20; i++) s += gradient.Colors[i].R + "," + gradient.Colors[i].G + "," + gradient.Colors[i].B + "|";
			for (i = 0; i < 20; i++) s += gradient.Positions[i].ToString("0.0000", CultureInfo.InvariantCulture) + "|";

			return s + gradient.Count + "|" + gradient.Alternating;
		}

		private static Color ParseColor(string s)
		{
			string[] rgb = s.Split(',');
			if (rgb.Length < 3) return Color.FromArgb(255, Color.FromArgb(int.Parse(rgb[0])));

			return Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
		}

		private static int ParseInt(string s)
		{
			return int.Parse(s.Split(',')[0]);
		}
	}
}
