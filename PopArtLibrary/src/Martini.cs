/*
 * Turns a picture into a two-colour image framed like a glass viewed from above. A Threshold
 * reduces the source to background and image colours. The result is centred on a white square 1.5
 * times the shorter side, then drawn through InsideCircles with 16 rings and finally through an
 * OutsideFrame of the ring width.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Martini : Filter
	{
		#region "IFilter Members"

		public override void Init()
		{
			effectType = EffectType.MARTINI;

			info.Initialize(
				effectType,
				false, false, true,
				new IntParameter(LanguageItem.EF_THRSHOLD, LanguageItem.PIXEL),
				null,
				new BoolParameter(LanguageItem.EF_REVERSE, false, LanguageItem.E_FILL),
				null,
				new ColorParameter(LanguageItem.COL_BACKGROUND, Color.Black, LanguageItem.BACKGROUND),
				new ColorParameter(LanguageItem.COL_IMAGE, Color.White, LanguageItem.IMAGE));
		}
		

		public override IFilter Clone()
		{
			return base.Clone(new Martini());
		}

		public override int GetParamCount()
		{
			return 20;
		}

		/// <summary>
		/// 20 presets, with thresholds from 50 to 145 in steps of 5.
		/// </summary>
		public override void SetParam(int index)
		{
			info.Int1 = 50 + 5 * index;
			info.Bool1 = false;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}
		#endregion

        #region "Constructors" 
        
		public Martini()
		{
			Init();
		}
        #endregion

        #region "Operations"

        public override Bitmap Apply(Bitmap srcImg)
		{
			var th = new Threshold(info.Int1, info.Color1, info.Color2, false, true, info.Bool1, false);
			var img = th.Apply(srcImg);
			th.Dispose(); th = null;
			var width = img.Width;
			var height = img.Height;				
			// Example: a 400×300 result gives a 450×450 square with the image placed at (25, 75).
			// The longer side is cropped only when it exceeds 1.5 times the shorter one.
			var imS = Math.Min(width, height) * 6 / 4;
			var image = MyImage.NewImage(srcImg, imS, imS);
			var g = Graphics.FromImage(image);
			g.Clear(Color.White);
			g.DrawImage(img, new Rectangle((imS - width) / 2, (imS - height) / 2, width, height), 0, 0, width - 1, height, GraphicsUnit.Pixel);
			g.Dispose(); g = null;
			var r = (imS * 2) / 3;
			// The ring width divides the distance from a circle of two thirds of the square out to
			// its diagonal across 2 × 16 rings. Example: 450 gives floor((636.4 − 300) / 32) + 1 =
			// 11.
			var step = (int)Math.Floor((Math.Sqrt(2 * imS * imS) - r) / (2f * 16)) + 1;
			var circles = new InsideCircles(EffectType.CIRCLES, 16, step, info.Color1, info.Color2);
			var img1 = circles.Apply(image);
			circles.Dispose(); circles = null;
			var frame = new OutsideFrame(step, step, info.Color1);
			var img2 = frame.Apply(img1);
			frame.Dispose(); frame = null;
			Utility.DisposeImage(ref img); Utility.DisposeImage(ref image); Utility.DisposeImage(ref img1);
			return ApplyBrush(srcImg, img2);
		}
		#endregion
	}
}
