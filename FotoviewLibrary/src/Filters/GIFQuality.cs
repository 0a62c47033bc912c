//===========================================================================================
using System.Drawing;
using System.IO;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The picture as it comes back from a GIF saved by the GIF step of MyImage.Save: the 216
	/// web colours with info.Int2 tenths of error diffusion, and pixels whose alpha is below
	/// info.Int1 transparent.
	/// </summary>
	public class GIFQuality : Filter
	{
		//===========================================================================================
		public GIFQuality()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.GIFQuality;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Threshold, 128, 0, 255, LanguageItem.Transparency, ""),
				new IntParameter(LanguageItem.Diffuseness, 7, 0, 10, LanguageItem.Level, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new GIFQuality());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg;
			using (MemoryStream stream = new MemoryStream())
			{
				MyImage.SaveGIF(srcImg, stream, info.Int1, info.Int2);
				stream.Position = 0;
				using (Bitmap gif = new Bitmap(stream)) dstImg = MyImage.Clone(gif);
			}
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
