//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A two-colour gradient from Color1 to Color2 in the shape List1 (linear, circular,
	/// elliptical, square or diamond, from the centre outwards), turned by Int1 degrees; 0 runs
	/// from left to right, 90 from top to bottom. VignettingFree keeps the picture and fades it
	/// instead, from List2 percent opacity at the start to List3 percent at the end.
	/// </summary>
	public class Gradient : Filter
	{
		//===========================================================================================
		public Gradient(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Direction, 0, 0, 360, LanguageItem.Degrees, ""), null, null, null, null, null,
				null, null, null, null, null, null,
				new ColorParameter(LanguageItem.ForeColor, Color.Black, LanguageItem.Foreground),
				new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.Background), null, null, null, null,
				new ListParameter(LanguageItem.Shape, 0, LanguageItem.Form, "", false,
					LanguageItem.Linear, LanguageItem.Circular, LanguageItem.Elliptical, LanguageItem.Square, LanguageItem.Diamond),
				new ListParameter(LanguageItem.Opacity, 0, 0, 100, LanguageItem.Percent, "%"),
				new ListParameter(LanguageItem.Opacity, 100, 0, 100, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Gradient(effectType));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double a = info.Int1 * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
			double rx = w / 2.0, ry = h / 2.0;
			// Half the length of the linear axis: the corners' farthest projection onto it.
			double reach = Math.Max(1e-6, Math.Abs(rx * cos) + Math.Abs(ry * sin));
			bool fade = effectType == EffectType.VignettingFree;
			Color c1 = info.Color1, c2 = info.Color2;
			Bitmap dstImg = fade ? MyImage.Clone(srcImg) : MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite);
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double dx = x + 0.5 - rx, dy = y + 0.5 - ry;
					// u, v: the point turned back by the angle, in halves of the picture.
					double u = (dx * cos + dy * sin) / rx, v = (dy * cos - dx * sin) / ry, t;
					switch (info.List1)
					{
						case 1: t = MyMath.Pythagoras(dx, dy) / MyMath.Pythagoras(rx, ry); break;
						case 2: t = MyMath.Pythagoras(u, v) / Math.Sqrt(2); break;
						case 3: t = Math.Max(Math.Abs(u), Math.Abs(v)); break;
						case 4: t = (Math.Abs(u) + Math.Abs(v)) / 2; break;
						default: t = 0.5 + (dx * cos + dy * sin) / (2 * reach); break;
					}
					t = Utility.Clamp(t, 0, 1);
					if (fade)
					{
						dst[3] = (byte)(dst[3] * (info.List2 + (info.List3 - info.List2) * t) / 100 + 0.5);
						continue;
					}
					dst[0] = (byte)(c1.B + (c2.B - c1.B) * t + 0.5);
					dst[1] = (byte)(c1.G + (c2.G - c1.G) * t + 0.5);
					dst[2] = (byte)(c1.R + (c2.R - c1.R) * t + 0.5);
					dst[3] = (byte)(c1.A + (c2.A - c1.A) * t + 0.5);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
