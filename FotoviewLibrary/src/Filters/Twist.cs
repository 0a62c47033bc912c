//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Twists the whole picture about its centre: the centre turns by Int1 tens of degrees
	/// (negative turns the other way), the turn falling off evenly to nothing at the corners.
	/// </summary>
	public class Twist : Filter
	{
		//===========================================================================================
		public Twist()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Twist;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.Angle, 10, -100, 100, LanguageItem.DescAngle, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Twist());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// Pixel centres sit at x + 0.5, so with the centre at w / 2 the offsets dx are
			// symmetric about the middle. The - 0.5 when storing the result turns them back into
			// pixel indices.
			double cx = w / 2.0, cy = h / 2.0;
			// The radius is the centre-to-corner distance, so the falloff factor reaches 0 exactly
			// at the corners. Math.Max keeps it from going negative.
			double radius = MyMath.Pythagoras(cx, cy);
			// Int1 counts tens of degrees: 10 gives 100 degrees (about 1.745 radians), and the
			// range of ±100 allows up to ±1000 degrees at the centre.
			double turn = info.Int1 * 10 * Math.PI / 180;
			// map[x, y] holds the rotated position computed for pixel (x, y), x in slot 0 and y in
			// slot 1, which Deform.OffsetFilterAntiAlias then uses.
			double[,,] map = new double[w, h, 2];
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					double dx = x + 0.5 - cx, dy = y + 0.5 - cy;
					// The angle falls linearly with distance. A pixel halfway between the centre
					// and a corner turns by half of turn.
					double a = turn * Math.Max(0, 1 - MyMath.Pythagoras(dx, dy) / radius);
					double cos = Math.Cos(a), sin = Math.Sin(a);
					map[x, y, 0] = cx + dx * cos - dy * sin - 0.5;
					map[x, y, 1] = cy + dx * sin + dy * cos - 0.5;
				}
			}
			return ApplyBrush(srcImg, Deform.OffsetFilterAntiAlias(srcImg, map, false));
		}
	}
}
