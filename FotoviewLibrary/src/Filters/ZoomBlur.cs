//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Blurs along the lines out from the centre of the image, as a zoom during the exposure
	/// does: RadialBlur's smear over info.Int1 / 400 of each pixel's distance either way. The
	/// centre stays sharp.
	/// </summary>
	public class ZoomBlur : Filter
	{
		//===========================================================================================
		public ZoomBlur()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.ZoomBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Strength, 20, 0, 100, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new ZoomBlur());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			return ApplyBrush(srcImg, new RadialBlur(info.Int1).Apply(srcImg));
		}
	}
}
