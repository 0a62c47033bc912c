//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The liquify brush that pushes the picture sideways to the stroke: the brush sets
	/// radAngle to the stroke's direction turned back a quarter turn, and each dab moves the
	/// pixels that way by up to Int1 percent of a quarter of the brush radius, fading out from
	/// the dab's centre.
	/// </summary>
	public class LiquifyPushLeft : Filter
	{
		public double radAngle;

		//===========================================================================================
		public LiquifyPushLeft()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.LiquifyPushLeft;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.Strength, 50, 0, 100, LanguageItem.Percent, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new LiquifyPushLeft());
		}
		//===========================================================================================
		/// <summary>
		/// X and Y place the dab (the size of srcImg) in the deformation map; the pixels there
		/// take their source from the map, shifted, and the map and picture are updated.
		/// </summary>
		public Bitmap Move(Bitmap srcImg, Bitmap orgImg, double[,,] defmap, int X, int Y)
		{
			int width = srcImg.Width, height = srcImg.Height;
			int mapWidth = defmap.GetLength(0), mapHeight = defmap.GetLength(1);
			double cx = width / 2d, cy = height / 2d, range = Math.Min(cx, cy);
			double shift = range * info.Int1 / 400;
			double sx = shift * Math.Cos(radAngle), sy = shift * Math.Sin(radAngle);
			X = Math.Max(0, X);
			Y = Math.Max(0, Y);
			double[,,] map = new double[width, height, 2];
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					double d = MyMath.Pythagoras(x - cx, y - cy) * 2 / range;
					double f = Math.Exp(-d * d * d);
					double[] pt = Deform.ClampBilinear(X + x - sx * f, Y + y - sy * f, defmap, mapWidth, mapHeight);
					map[x, y, 0] = Utility.Clamp(pt[0], 0, mapWidth - 1);
					map[x, y, 1] = Utility.Clamp(pt[1], 0, mapHeight - 1);
				}
			}
			return Deform.UpdateMapAndDeform(srcImg, orgImg, defmap, X, Y, map);
		}
	}
}
