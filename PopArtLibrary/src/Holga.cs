/*
 * Gives the image a toy-camera look by laying a processed copy over a processed base, then adding
 * optional hue and vignette passes. For HolgaCross the base is a CyanMagentaYellowKey result and
 * the overlay an RGB-adjusted copy. Otherwise the base is RGB-adjusted and
 * brightness/contrast-boosted, and the overlay is that base after a 180 hue pass. In both branches
 * the overlay goes through the gradient and is drawn shifted right by Int1 percent of the width.
 * Apply then optionally rotates hue by Int2, vignettes when Bool1 is set, and hands source and
 * result to ApplyBrush.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Holga : Filter
	{
		/// <summary>
		/// These helper filters are reused on every Apply call, and Apply rewrites the settings it
		/// needs before each use.
		/// </summary>
		RedGreenBlue redGreenBlue = new RedGreenBlue();
		CyanMagentaYellowKey cyanMagentaYellowKey = new CyanMagentaYellowKey();
		BrightnessContrast brightnessContrast = new BrightnessContrast();
		HSLCorrection hslCorrection = new HSLCorrection();
		Gradient gradient = new Gradient(EffectType.VignettingFree);
		Vignette vignette = new Vignette();
		
		public override void Init()
		{
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.ParamVignetting, 10, 0, 100, LanguageItem.DescVignetting, "%"), 
				new IntParameter(LanguageItem.ParamChannelMixer, 0, -180, 180, LanguageItem.DescHue, ""),
			                new BoolParameter(LanguageItem.ParamLightLeak, true, LanguageItem.DescLightLeak),
			                (BoolParameter)null, (ColorParameter)null, (ColorParameter)null);
		}
		public override void RandomValues()
		{
			info.RandomValues(rand);
			// About half the time there is no horizontal overlay offset; otherwise a small random
			// offset is chosen.
			if(Utility.Rand(rand, 100)>50)info.Int1 = 0;
			else info.Int1 = Utility.Rand(rand, 21);
		}
		public override IFilter Clone()
		{
			return Clone(new Holga(effectType));
		}
		public Holga (EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		#region IFilter interface 구현
		public override int GetParamCount()
		{
			return 18;
		}
		public override int GetParamMainIndex()
		{
			return 9;
		}
		public override void SetParam(int index)
		{
			// Index 0..17 maps to hue -180..160 in steps of 20, so the main index 9 gives 0, which
			// means no extra hue pass.
			info.Int2= -180+20*index;
		}
		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			// SetParam runs first so the label text reflects the hue for this index.
			return info.TextInt1(language, 2);
		}
		#endregion
		
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg;

			
			if(effectType == EffectType.HolgaCross)
			{
				cyanMagentaYellowKey.info.Int3 = 50;
				dstImg = cyanMagentaYellowKey.Apply(srcImg);
				redGreenBlue.info.Int1 = -50;
				redGreenBlue.info.Int3 = 25;
				Bitmap b2 = redGreenBlue.Apply(srcImg);
				gradient.info.List2 = 0;
				gradient.info.List3 = 100;
				gradient.Apply(ref b2);
				Graphics g = Graphics.FromImage(dstImg);
				// The overlay is offset by Int1 percent of the width, for example Int1 = 10 on an
				// 800 px image gives 80 px.
				g.DrawImage(b2, info.Int1*dstImg.Width/100f, 0);
				g.Dispose();
				g=null;
				Utility.DisposeImage(ref b2);
			}
			else
			{
				redGreenBlue.info.Int1 = -100;
				dstImg= redGreenBlue.Apply(srcImg);
				brightnessContrast.info.Int1 = 30;
				brightnessContrast.info.Int2 = 140;
				brightnessContrast.Apply(ref dstImg);
				hslCorrection.info.Int1 = 180;
				Bitmap b = hslCorrection.Apply(dstImg);
				gradient.info.List2 = 0;
				gradient.info.List3 = 100;
				gradient.Apply(ref b);
				Graphics g = Graphics.FromImage(dstImg);
				g.DrawImage(b, info.Int1*dstImg.Width/100f, 0);
				g.Dispose();
				g=null;
				Utility.DisposeImage(ref b);
			}

			
			// An Int2 of zero skips the second HSL pass entirely.
			if(info.Int2 != 0)
			{
				hslCorrection.info.Int1  = info.Int2;
				hslCorrection.Apply(ref dstImg);
			}
			if(info.Bool1)vignette.Apply(ref dstImg);
			return ApplyBrush(srcImg, dstImg);
		}
		
	}
}
