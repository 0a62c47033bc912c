//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Smooths with the 3x3 bell kernel (1 2 1 / 2 4 2 / 1 2 1), info.Int1 times over; it takes
	/// out single-pixel specks and softens hard steps.
	/// </summary>
	public class Smooth : Filter
	{
		/// <summary>
		/// The weights total 16/16 = 1, so flat areas are unchanged and only differences between
		/// neighbours are averaged out. The array is shared by all instances and is only read.
		/// </summary>
		static readonly float[] kernel = { 1 / 16f, 2 / 16f, 1 / 16f, 2 / 16f, 4 / 16f, 2 / 16f, 1 / 16f, 2 / 16f, 1 / 16f };

		//===========================================================================================
		public Smooth()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Smooth;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Smoothness, 1, 1, 10, LanguageItem.Smooth, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Smooth());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Convolve3x3(srcImg, kernel, null, false, false);
			// The loop starts at 1 because the first pass is done above. Int1 = 1 (its minimum)
			// gives exactly one pass, and Int1 = 3 gives three.
			for (int i = 1; i < info.Int1; i++)
			{
				Bitmap next = MyImage.Convolve3x3(dstImg, kernel, null, false, false);
				// Each intermediate image is disposed once its successor exists. srcImg is never
				// disposed here, because dstImg is always a new image from Convolve3x3.
				Utility.DisposeImage(ref dstImg);
				dstImg = next;
			}
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
