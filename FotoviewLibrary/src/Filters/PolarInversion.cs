//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Mirrors the picture through a circle round its centre: the point at distance r from the
	/// centre shows what lay at R * R / r on the same ray, so the inside of the circle turns out
	/// and the outside in. R is info.Int1 percent of half the shorter side; what would come from
	/// beyond the picture takes its edge.
	/// </summary>
	public class PolarInversion : Filter
	{
		//===========================================================================================
		public PolarInversion()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.PolarInversion;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Radius, 100, 1, 200, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new PolarInversion());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double cx = w / 2.0, cy = h / 2.0;
			double radius = Math.Min(cx, cy) * info.Int1 / 100;
			double[,,] map = new double[w, h, 2];
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					double dx = x + 0.5 - cx, dy = y + 0.5 - cy;
					// R * R / r along the ray: the offset scaled by R * R / (r * r).
					double s = radius * radius / Math.Max(1e-6, dx * dx + dy * dy);
					map[x, y, 0] = cx + dx * s - 0.5;
					map[x, y, 1] = cy + dy * s - 0.5;
				}
			}
			return ApplyBrush(srcImg, Deform.OffsetFilterAntiAlias(srcImg, map, false));
		}
	}
}
