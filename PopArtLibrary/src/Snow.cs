/*
 * Overlays snow on a picture. Noise is generated on a black image shrunk by Int1, scaled back up
 * so the specks grow, thresholded at Int2 into white flakes on black, and blurred. The blurred
 * mask's red channel then blends Color1 into a copy of the source pixel by pixel. SetParam fixes
 * the scale at 2 and moves the threshold from 3 to 14; the main preset (index 7) uses 10.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Snow : Filter
	{
        #region "IFilter Members"

		public override void Init()
		{
			effectType = EffectType.SNOW;

			info.Initialize(
				effectType,
				false, true, true,
				new IntParameter(LanguageItem.PAL_PREC, 2, 1, 10, LanguageItem.PERCENT),
				new IntParameter(LanguageItem.CO_THRESHOLD, 8, 1, 20, LanguageItem.CO_PERCENT),
                null, null, 
				new ColorParameter(LanguageItem.EF_FOREGROUND, Color.White, LanguageItem.COLOR));
		}

		public override IFilter Clone()
		{
			return base.Clone(new Snow());
		}

		public override int GetParamCount()
		{
			return 12;
		}

		public override int GetParamMainIndex()
		{
			return 7;
		}

		public override void SetParam(int index)
		{
            info.Int1 = 2;
            info.Int2 = 3 + index;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt12(language);
		}
		#endregion

        #region "Constructors"  
        
		public Snow()
		{
			Init();
		}
        #endregion

        #region "Operations"    

        public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			var width = srcImg.Width;
			var height = srcImg.Height;
			var a = info.Int1;
			// A larger Int1 means a smaller noise image and therefore bigger flakes once it is
			// enlarged. Example: with Int1 2, a 800×600 photo gets 400×300 noise.
			var img = a == 1 ? MyImage.NewImage(srcImg, Color.Black) : MyImage.NewImage(srcImg, width / a, height / a, Color.Black);
			var noise = new AddNoise();
			noise.info.Int1 = 300;
			noise.Apply(ref img);

			if((img.Width != width) || (img.Height != height))
			{
				var resize = new Resize(width, height, InterpolationMode.Bilinear);
				resize.Apply(ref img);
			}
			// Flake density depends on this threshold. The white/black colour pair keeps flakes
			// white so they can serve as blend weights.
			var threshold = new Threshold(info.Int2);
			threshold.Color1 = Color.White;
			threshold.Color2 = Color.Black;
			threshold.Apply(ref img);
			// The blur radius grows with the scale so that larger flakes get softer edges.
			var gblur = new GaussianBlur(6 + a);
			gblur.Apply(ref img);
			var dstImg = (Bitmap)srcImg.Clone();
			var bitsImg = Utility.LockBits(dstImg, width, height);
			var bitsImg2 = img.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			var images2OffsetBytes = bitsImg2.Stride - width * 4;
			var p = (byte*)bitsImg2.Scan0.ToPointer();
			var p2 = (byte*)bitsImg.Scan0.ToPointer();

			var red = info.Color1.R;
			var green = info.Color1.G;
			var blue = info.Color1.B;

			for(var j = 0; j < height; j++)
			{
				for(var i = 0; i < width; i++, p += 4, p2 += 4)
				{
					// Apply.
					var r = *(p + 2);
					var ir = 255 - r;
					*(p2 + 2) = Utility.ClampToByte((ir * *(p2 + 2) + r * red) / 255);
					*(p2 + 1) = Utility.ClampToByte((ir * *(p2 + 1) + r * green) / 255);
					*p2 = Utility.ClampToByte((ir * *p2 + r * blue) / 255);
				}
				// Skips the row padding. The same count advances both pointers.
				p += images2OffsetBytes;
				p2 += images2OffsetBytes;
			}
			Utility.UnlockBits(dstImg, bitsImg);
			Utility.UnlockBits(img, bitsImg2);
			Utility.DisposeImage(ref img);
			return ApplyBrush(srcImg, dstImg);
		}
		#endregion
	}
}
