//===========================================================================================
using System;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Gamma in percent (Int1): 100 keeps the image, more lightens the middle tones, less darkens
	/// them; black and white stay.
	/// </summary>
	public class GammaCorrection : Filter
	{
		//===========================================================================================
		public GammaCorrection()
		{
			Init();
		}
		//===========================================================================================
		public GammaCorrection(int gamma)
		{
			Init();
			info.Int1 = gamma;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.GammaCorrection;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.GAMMA_CORRECTION, 100, 10, 500, LanguageItem.CORRECTION_PERCENT, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new GammaCorrection());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// The exponent is 100 / Int1. For example, Int1 200 gives 0.5, which lifts 64 to 255 *
			// sqrt(64 / 255), about 128. Max guards against a zero divisor.
			double exponent = 100.0 / Math.Max(1, info.Int1);
			// 0 and 1 raised to any positive power stay 0 and 1, so black and white keep their
			// values. One table serves all three colour channels.
			byte[] table = Utility.Table(v => 255 * Math.Pow(v / 255.0, exponent));
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
