//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Sharpens with the 3x3 cross: each pixel gains info.Int1 percent of its difference to its
	/// four neighbours (100 is the classic 5/-1 kernel).
	/// </summary>
	public class Sharpen : Filter
	{
		//===========================================================================================
		public Sharpen()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Sharpen;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Amount, 100, 0, 500, LanguageItem.SHARPNESS, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Sharpen());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// Int1 runs from 0 to 500, so a runs from 0 to 5. At 0 the arms are 0 and the centre
			// is 1, so the kernel leaves the image unchanged.
			float a = info.Int1 / 100f;
			// The weights sum to 1 for any a (1 + 4a - 4a), so flat areas keep their value. For
			// example, Int1 = 100 gives a = 1, a centre of 5 and arms of -1; Int1 = 50 gives a
			// centre of 3 and arms of -0.5.
			Bitmap dstImg = MyImage.Convolve3x3(srcImg, new float[] { 0, -a, 0, -a, 1 + 4 * a, -a, 0, -a, 0 }, null, false, false);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
