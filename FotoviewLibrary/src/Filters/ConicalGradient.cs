//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A gradient that turns round the centre of the image: the colours of the MCGradient in
	/// info.filter1 (black to white at first) run once round clockwise, starting in the
	/// direction of Int1 degrees (0 to the right, 90 downwards).
	/// </summary>
	public class ConicalGradient : Filter
	{
		//===========================================================================================
		public ConicalGradient()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.ConicalGradient;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Direction, 0, 0, 360, LanguageItem.Degrees, ""));
			info.filter1 = new MCGradient();
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new ConicalGradient());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double rx = w / 2.0, ry = h / 2.0;
			MCGradient gradient = (MCGradient)info.filter1;
			// The colours of 1024 steps round the circle.
			Color[] map = new Color[1024];
			for (int i = 0; i < map.Length; i++) map[i] = gradient.GetColor(i / (map.Length - 1f));
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double a = Math.Atan2(y + 0.5 - ry, x + 0.5 - rx) * 180 / Math.PI - info.Int1;
					double t = ((a % 360) + 360) % 360 / 360;
					Color c = map[(int)(t * (map.Length - 1) + 0.5)];
					dst[0] = c.B;
					dst[1] = c.G;
					dst[2] = c.R;
					dst[3] = c.A;
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
