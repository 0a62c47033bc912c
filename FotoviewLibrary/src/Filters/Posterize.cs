//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Fewer tones: each colour channel keeps only level (Int1) tones spread from 0 to 255, so
	/// level 4 leaves 0, 85, 170 and 255. Levels 0 and 1 leave the image as it is.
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
			// Int1 is set after Init, because Init is the call that sets up the parameters.
			info.Int1 = level;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Posterize;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.POSTERIZE, 4, 0, 255, LanguageItem.Level, ""));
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
			// The integer division picks a bucket first and then scales it to 0..255. With level 4
			// and v = 100, 100 * 4 / 256 = 1 and 1 * 255 / 3 = 85. The level <= 1 test also keeps
			// level - 1 from dividing by zero.
			byte[] table = Utility.Table(v => level <= 1 ? v : v * level / 256 * 255 / (level - 1));
			// The one table serves red, green and blue alike, so every channel gets the same
			// steps.
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
