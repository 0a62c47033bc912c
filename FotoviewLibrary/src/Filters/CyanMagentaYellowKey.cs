//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Colour balance in print inks: Int1, Int2 and Int3 add (plus) or take away (minus) that
	/// percent of cyan, magenta and yellow, which are the opposites of red, green and blue; Int4
	/// does the same with black.
	/// </summary>
	public class CyanMagentaYellowKey : Filter
	{
		//===========================================================================================
		public CyanMagentaYellowKey()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.CyanMagentaYellowKey;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Cyan, 0, -100, 100, LanguageItem.Cyan, "%"),
				new IntParameter(LanguageItem.Magenta, 0, -100, 100, LanguageItem.Magenta, "%"),
				new IntParameter(LanguageItem.YELLOW, 0, -100, 100, LanguageItem.YELLOW, "%"),
				new IntParameter(LanguageItem.BLACK, 0, -100, 100, LanguageItem.BLACK, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new CyanMagentaYellowKey());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int key = info.Int4;
			int[] amount = { info.Int1, info.Int2, info.Int3 };
			byte[][] tables = new byte[3][];
			for (int c = 0; c < 3; c++)
			{
				// The ink is the complement of the channel: more ink, less light.
				int percent = amount[c];
				tables[c] = Utility.Table(v => 255 - Utility.Toward(Utility.Toward(255 - v, percent), key));
			}
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, tables[0], tables[1], tables[2]));
		}
	}
}
