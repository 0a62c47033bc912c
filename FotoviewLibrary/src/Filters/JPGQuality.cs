//===========================================================================================
using System.Drawing;
using System.IO;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The picture as it comes back from a JPEG of quality info.Int1 (1..100): saved by the JPG
	/// step of MyImage.Save and read again. JPEG keeps no transparency.
	/// </summary>
	public class JPGQuality : Filter
	{
		//===========================================================================================
		public JPGQuality()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.JPGQuality;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Level, 10, 1, 100, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new JPGQuality());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg;
			using (MemoryStream stream = new MemoryStream())
			{
				MyImage.SaveJPG(srcImg, stream, info.Int1);
				stream.Position = 0;
				using (Bitmap jpg = new Bitmap(stream)) dstImg = MyImage.Clone(jpg);
			}
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
