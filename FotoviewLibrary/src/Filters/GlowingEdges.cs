//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Bright edges on black: each channel becomes the strength of its Sobel gradient (a step
	/// from 0 to 255 gives 255), so flat areas go black and edges glow in their own colours.
	/// </summary>
	public class GlowingEdges : Filter
	{
		//===========================================================================================
		public GlowingEdges()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.GlowingEdges;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new GlowingEdges());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Convolve3x3(srcImg, Sobel.kernelX, Sobel.kernelY, true, false);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
