//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Laplace edges: each channel becomes the size of its second derivative over the eight
	/// neighbours, light edges on black; info.Bool1 inverts that to dark edges on white.
	/// </summary>
	public class Laplace : Filter
	{
		/// <summary>
		/// The kernel's weights add up to zero, so flat areas give 0 and only changes show. With
		/// the centre at 8 and every neighbour at -1, a ground of 100 gives 8·100 − 8·100 = 0,
		/// while a lone pixel of 110 in it gives 880 − 800 = 80.
		/// </summary>
		static readonly float[] kernel = { -1, -1, -1, -1, 8, -1, -1, -1, -1 };

		//===========================================================================================
		public Laplace()
		{
			Init();
		}
		//===========================================================================================
		public Laplace(bool invert)
		{
			// Init runs first so the parameters have their defaults; the invert flag is then set
			// on top of them.
			Init();
			info.Bool1 = invert;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Laplace;
			info.Initialize(effectType, false, false, true, (IntParameter)null,
				new BoolParameter(LanguageItem.Invert, false, LanguageItem.EF_INVERT));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Laplace());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// The kernel and the invert flag go to MyImage.Convolve3x3, which builds the new
			// bitmap. ApplyBrush then takes both the original and the result, and its return value
			// is what Apply gives back.
			Bitmap dstImg = MyImage.Convolve3x3(srcImg, kernel, null, true, info.Bool1);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
