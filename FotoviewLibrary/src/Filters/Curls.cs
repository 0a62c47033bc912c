//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Curls the picture into a grid of small whirls: Int1 whirls across the width, each turning
	/// its centre by Int2 tens of degrees and nothing at its rim. Neighbouring whirls turn the
	/// other way, so the curls mesh like a chequerboard.
	/// </summary>
	public class Curls : Filter
	{
		//===========================================================================================
		public Curls()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Curls;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Count, 9, 1, 100, LanguageItem.COUNT, ""),
				new IntParameter(LanguageItem.Strength, 11, 0, 36, LanguageItem.DescAngle, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Curls());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double size = (double)w / Math.Max(1, info.Int1), radius = size / 2;
			double turn = info.Int2 * 10 * Math.PI / 180;
			double[,,] map = new double[w, h, 2];
			for (int x = 0; x < w; x++)
			{
				int i = (int)((x + 0.5) / size);
				double cx = (i + 0.5) * size;
				for (int y = 0; y < h; y++)
				{
					int j = (int)((y + 0.5) / size);
					double cy = (j + 0.5) * size;
					double dx = x + 0.5 - cx, dy = y + 0.5 - cy;
					double f = Math.Max(0, 1 - MyMath.Pythagoras(dx, dy) / radius);
					double a = ((i + j) % 2 == 0 ? turn : -turn) * f * f;
					double cos = Math.Cos(a), sin = Math.Sin(a);
					map[x, y, 0] = cx + dx * cos - dy * sin - 0.5;
					map[x, y, 1] = cy + dx * sin + dy * cos - 0.5;
				}
			}
			return ApplyBrush(srcImg, Deform.OffsetFilterAntiAlias(srcImg, map, false));
		}
	}
}
