//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Draws a line pattern in Color1 over the picture: lines Int1 pixels wide with gaps of Int2
	/// pixels. WavyMorning: lines at Int3 degrees, waving with a wavelength of Int4 and an
	/// amplitude of Int5 pixels. VerticalWaves: such waves running down the picture, crossed by
	/// horizontal ones with Bool2 (a grid). CrossHatchZoomIn: straight lines at Int3 degrees that
	/// swell to twice their width towards the centre. WitheredField: rows of leaning stalks.
	/// </summary>
	public class RenderWaves : Filter
	{
		//===========================================================================================
		public RenderWaves(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Lines, 2, 1, 100, LanguageItem.Width, "px"),
				new IntParameter(LanguageItem.LineGap, 4, 0, 500, LanguageItem.GapBetweenWidth, "px"),
				new IntParameter(LanguageItem.Angle, 30, 0, 360, LanguageItem.Degree, ""),
				new IntParameter(LanguageItem.WaveLength, 200, 5, 1000, LanguageItem.Wavelength, ""),
				new IntParameter(LanguageItem.WaveAmplitude, 20, 0, 1000, LanguageItem.Amplitude, ""), null,
				null, new BoolParameter(LanguageItem.GRID, false, LanguageItem.SquareTiles), null, null, null, null,
				new ColorParameter(LanguageItem.LineColor, Color.Black, LanguageItem.Color), null, null, null, null, null, null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new RenderWaves(effectType));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Bitmap dstImg = MyImage.Clone(srcImg);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite);
			Color c = info.Color1;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double cover = Cover(x + 0.5, y + 0.5, w, h) * c.A / 255;
					dst[0] = (byte)(dst[0] + (c.B - dst[0]) * cover + 0.5);
					dst[1] = (byte)(dst[1] + (c.G - dst[1]) * cover + 0.5);
					dst[2] = (byte)(dst[2] + (c.R - dst[2]) * cover + 0.5);
					dst[3] = (byte)(dst[3] + (255 - dst[3]) * cover + 0.5);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		// How much of the pixel at x, y the pattern covers, 0..1.
		double Cover(double x, double y, int w, int h)
		{
			int width = Math.Max(1, info.Int1), period = width + Math.Max(0, info.Int2);
			if (effectType == EffectType.VerticalWaves)
			{
				double cover = Band(Wave(x, y), width, period);
				return info.Bool2 ? Math.Max(cover, Band(Wave(y, x), width, period)) : cover;
			}
			double a = info.Int3 * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
			// across runs across the lines, along with them.
			double across = x * cos + y * sin, along = y * cos - x * sin;
			if (effectType == EffectType.CrossHatchZoomIn)
			{
				double r = MyMath.Pythagoras(x - w / 2.0, y - h / 2.0) / MyMath.Pythagoras(w / 2.0, h / 2.0);
				return Band(across, width * (2 - r), period);
			}
			if (effectType == EffectType.WitheredField) return Stalk(x, y, width, period);
			return Band(Wave(across, along), width, period);
		}
		//===========================================================================================
		// The position across waving lines that run along the second coordinate.
		double Wave(double across, double along)
		{
			return across + info.Int5 * Math.Sin(2 * Math.PI * along / Math.Max(1, info.Int4));
		}
		//===========================================================================================
		// Lines of the width, one per period, with their edges smoothed over a pixel.
		static double Band(double t, double width, int period)
		{
			double m = ((t % period) + period) % period;
			return Utility.Clamp(Math.Min(m + 0.5, width - m + 0.5), 0, 1) + Utility.Clamp(m - period + 0.5, 0, 1);
		}
		//===========================================================================================
		// Rows of stalks four periods high, one per period across, each leaning and cut to a
		// height of its own.
		static double Stalk(double x, double y, int width, int period)
		{
			double cover = 0;
			int rowHeight = 4 * period, row = (int)Math.Floor(y / rowHeight);
			int i0 = (int)Math.Floor(x / period);
			for (int i = i0 - 2; i <= i0 + 2; i++)
			{
				uint n = (uint)(i * 73856093 ^ row * 19349663);
				n = (n ^ (n >> 13)) * 1274126177;
				double lean = ((n & 255) / 255.0 - 0.5) * 1.2, height = 0.5 + ((n >> 8) & 255) / 510.0;
				// b: height above the stalk's foot, from 0 to 1.
				double b = ((row + 1) * rowHeight - y) / rowHeight;
				if (b > height) continue;
				double footX = (i + 0.5) * period + (((n >> 16) & 255) / 255.0 - 0.5) * period;
				double d = Math.Abs(x - footX - lean * b * rowHeight) / Math.Sqrt(1 + lean * lean);
				cover = Math.Max(cover, Utility.Clamp(width / 2.0 - d + 0.5, 0, 1));
			}
			return cover;
		}
	}
}
