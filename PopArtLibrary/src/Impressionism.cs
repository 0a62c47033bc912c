/*
 * Paints the image by running a fixed Psychedelic pass, then a fixed OilPainting pass, and finally
 * a hue correction driven by Int1. The result and the source go to ApplyBrush.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Impressionism : Filter
	{
		HSLCorrection hslCorrection = new HSLCorrection();
		public override void Init()
		{
			effectType = EffectType.Impressionism;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.ParamEngraving, 30, -180, 180, LanguageItem.DescHue, ""));
		}
		public override IFilter Clone()
		{
			return Clone(new Impressionism());
		}
		public Impressionism()
		{
			Init();
		}
		public override Bitmap Apply(Bitmap srcImg)
		{
			hslCorrection.info.Int1 = info.Int1;
			// A new Psychedelic and OilPainting are built on each call with fixed settings, so
			// only the hue is adjustable.
			Psychedelic psychedelic = new Psychedelic(50, 24);
			Bitmap dstImg = psychedelic.Apply(srcImg);
			OilPainting oilPaint = new OilPainting(2, 50);
			oilPaint.Apply(ref dstImg);
			hslCorrection.Apply(ref dstImg);
			return ApplyBrush(srcImg, dstImg);
		}
		#region IFilter interface 구현
		public override int GetParamCount()
		{
			return 24;
		}
		public override void SetParam(int index)
		{
			// Index 0..23 gives hue -180..165 in steps of 15, for example index 14 gives 30, the
			// default.
			info.Int1 = -180+15*index;
		}
		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}
		#endregion
	}
}
