/*
 * Applies a fisheye warp centred on the image. For every destination pixel the source sample point
 * stays at the same angle, at a distance that is the square of the pixel's distance divided by the
 * larger half-dimension. This magnifies the middle and squeezes the outer parts. Points whose
 * sample falls outside the image map to (0, 0), and Deform.OffsetFilterAntiAlias resamples the
 * source through the resulting map.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Sphere : Filter
	{
        #region "IFilter Members"

		public override void Init()
		{
			effectType = EffectType.SPHERE_ONLINE_1;

			info.Initialize(
				effectType,
				false, false, true,
				new IntParameter(LanguageItem.EF_INVERT, 1, 0, 100, LanguageItem.VALUE));
		}

		public override IFilter Clone()
		{
			return base.Clone(new Sphere());
		}
        #endregion

        #region "Constructors"

        public Sphere()
		{
			Init();
		}
        #endregion

        #region "Operations"

        public override Bitmap Apply(Bitmap srcImg)
		{
			var srcWidth = srcImg.Width;
			var srcHeight = srcImg.Height;
			// Holds the source x and y to sample for each destination pixel, in index 0 and index
			// 1.
			var mapXY = new double[srcWidth, srcHeight, 2];
			Point center = new Point();
			center.X = srcWidth / 2;
			center.Y = srcHeight / 2;

			for(var i = 0; i < srcWidth; i++)
			{
				for(var j = 0; j < srcHeight; j++)
				{
					var translateX = i - center.X;
					var translateY = j - center.Y;
					var theta = Math.Atan2(translateY, translateX);
					double distance = MyMath.Pythagoras(translateX, translateY);
					// Example: for 200×100 the centre is (100, 50). A pixel 50 px right of centre
					// samples at z = 2500 / 100 = 25, so u = 125; a pixel 100 px right gives u =
					// 200, which is outside the image and maps to (0, 0).
					var z = distance * distance / Math.Max(center.X, center.Y);
					var u = center.X + z * Math.Cos(theta);

					if((u >= 0) && (u < srcWidth))
					{
						mapXY[i, j, 0] = u;
					}
					else
					{
						mapXY[i, j, 0] = 0;
						mapXY[i, j, 1] = 0;
						continue;
					}
					var v = center.Y + z * Math.Sin(theta);

					if((v >= 0) && (v < srcHeight) && (u >= 0) && (u < srcWidth))
					{
						mapXY[i, j, 1] = v;
					}
					else
					{
						mapXY[i, j, 0] = 0;
						mapXY[i, j, 1] = 0;
						continue;
					}
				}
			}
			var dstImg = Deform.OffsetFilterAntiAlias(srcImg, mapXY, false);
			return ApplyBrush(srcImg, dstImg);
		}
		#endregion
	}
}
