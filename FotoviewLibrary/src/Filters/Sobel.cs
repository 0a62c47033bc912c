//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Sobel edges drawn dark on white: each channel is 255 less the strength of its gradient
	/// (a step from 0 to 255 gives 0), so flat areas stay white.
	/// </summary>
	public class Sobel : Filter
	{
		internal static readonly float[] kernelX = { -0.25f, 0, 0.25f, -0.5f, 0, 0.5f, -0.25f, 0, 0.25f };
		internal static readonly float[] kernelY = { -0.25f, -0.5f, -0.25f, 0, 0, 0, 0.25f, 0.5f, 0.25f };

		//===========================================================================================
		public Sobel()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Sobel;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Sobel());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Convolve3x3(srcImg, kernelX, kernelY, true, true);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
