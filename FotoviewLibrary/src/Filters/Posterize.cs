//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Fewer tones: each colour channel falls to the multiple of the level (Int1) below it, so
	/// level 64 leaves 0, 64, 128 and 192. Levels 0 and 1 leave the image as it is.
	/// </summary>
	public class Posterize : Filter
	{
		//===========================================================================================
		public Posterize()
		{
			Init();
		}
		//===========================================================================================
		public Posterize(int level)
		{
			Init();
			info.Int1 = level;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Posterize;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.POSTERIZE, 64, 0, 255, LanguageItem.Level, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Posterize());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int level = info.Int1;
			byte[] table = Utility.Table(v => level <= 1 ? v : v / level * level);
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
