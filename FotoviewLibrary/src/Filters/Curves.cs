//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Tone curves: controlPointsRgb holds for red, green and blue the points (input, output) a
	/// smooth curve runs through; it keeps its direction between the points, so an S through
	/// (64, 51) and (179, 204) darkens the shadows and brightens the highlights. A channel
	/// without two points stays as it is.
	/// </summary>
	public class Curves : Filter
	{
		public SortedList<int, int>[] controlPointsRgb;

		//===========================================================================================
		public Curves()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Curves;
			info.Initialize(effectType, false, false, true);
			controlPointsRgb = new SortedList<int, int>[3];
			for (int i = 0; i < 3; i++)
				controlPointsRgb[i] = new SortedList<int, int> { { 0, 0 }, { 255, 255 } };
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			Curves curves = new Curves();
			for (int i = 0; controlPointsRgb != null && i < 3 && i < controlPointsRgb.Length; i++)
				curves.controlPointsRgb[i] = controlPointsRgb[i] == null ? null : new SortedList<int, int>(controlPointsRgb[i]);
			return base.Clone(curves);
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			byte[][] tables = new byte[3][];
			for (int c = 0; c < 3; c++)
				tables[c] = Table(controlPointsRgb != null && c < controlPointsRgb.Length ? controlPointsRgb[c] : null);
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, tables[0], tables[1], tables[2]));
		}
		//===========================================================================================
		// The monotone cubic (Fritsch-Carlson) through the points; flat beyond the first and the
		// last point.
		static byte[] Table(SortedList<int, int> points)
		{
			int n = points == null ? 0 : points.Count;
			if (n < 2) return Utility.Table(v => v);
			double[] x = new double[n], y = new double[n], d = new double[n - 1], m = new double[n];
			for (int k = 0; k < n; k++)
			{
				x[k] = points.Keys[k];
				y[k] = points.Values[k];
			}
			for (int k = 0; k < n - 1; k++) d[k] = (y[k + 1] - y[k]) / (x[k + 1] - x[k]);
			m[0] = d[0];
			m[n - 1] = d[n - 2];
			for (int k = 1; k < n - 1; k++) m[k] = d[k - 1] * d[k] <= 0 ? 0 : (d[k - 1] + d[k]) / 2;
			for (int k = 0; k < n - 1; k++)
			{
				if (d[k] == 0) { m[k] = m[k + 1] = 0; continue; }
				double a = m[k] / d[k], b = m[k + 1] / d[k], s = a * a + b * b;
				if (s > 9)
				{
					m[k] = 3 * a * d[k] / Math.Sqrt(s);
					m[k + 1] = 3 * b * d[k] / Math.Sqrt(s);
				}
			}
			return Utility.Table(v =>
			{
				if (v <= x[0]) return y[0];
				if (v >= x[n - 1]) return y[n - 1];
				int k = 0;
				while (v > x[k + 1]) k++;
				double h = x[k + 1] - x[k], t = (v - x[k]) / h, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * y[k] + (t3 - 2 * t2 + t) * h * m[k] + (-2 * t3 + 3 * t2) * y[k + 1] + (t3 - t2) * h * m[k + 1];
			});
		}
	}
}
