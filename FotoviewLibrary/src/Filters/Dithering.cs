//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The picture in black and white by Floyd-Steinberg error diffusion of its luminance: each
	/// pixel goes black below 128, else white, and passes what that gets wrong on to its right
	/// (7/16) and lower neighbours (3/16, 5/16, 1/16), so the grey of an area lives on in the
	/// share of white pixels. Alpha stays. Built with the code the registry gives it.
	/// </summary>
	public class Dithering : Filter
	{
		//===========================================================================================
		public Dithering(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Dithering(effectType));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			// Errors of the current and the next row, with one column of margin on each side.
			float[] err = new float[width + 2], next = new float[width + 2];
			for (int y = 0; y < height; y++)
			{
				Array.Clear(next, 0, next.Length);
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					float v = GrayscaleBT709.GetGrayscaleBT709(p[RGB.R], p[RGB.G], p[RGB.B]) + err[x + 1];
					byte q = (byte)(v < 128 ? 0 : 255);
					float d = v - q;
					err[x + 2] += d * 7 / 16;
					next[x] += d * 3 / 16;
					next[x + 1] += d * 5 / 16;
					next[x + 2] += d / 16;
					p[RGB.R] = p[RGB.G] = p[RGB.B] = q;
				}
				float[] t = err; err = next; next = t;
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
