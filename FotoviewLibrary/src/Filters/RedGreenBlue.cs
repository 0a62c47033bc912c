//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Colour balance: Int1, Int2 and Int3 move the red, green and blue channel, and Int4 all
	/// three, that percent (-100..100) of the way to full (plus) or to none (minus).
	/// </summary>
	public class RedGreenBlue : Filter
	{
		//===========================================================================================
		public RedGreenBlue()
		{
			Init();
		}
		//===========================================================================================
		public RedGreenBlue(int red, int green, int blue, int all = 0)
		{
			Init();
			// all defaults to 0, so the three-argument form leaves the overall shift at none.
			info.Int1 = red;
			info.Int2 = green;
			info.Int3 = blue;
			info.Int4 = all;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.RedGreenBlue;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.RED, 0, -100, 100, LanguageItem.Red, "%"),
				new IntParameter(LanguageItem.GREEN, 0, -100, 100, LanguageItem.Green, "%"),
				new IntParameter(LanguageItem.BLUE, 0, -100, 100, LanguageItem.Blue, "%"),
				new IntParameter(LanguageItem.BRIGHTNESS, 0, -100, 100, LanguageItem.LIGHT, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new RedGreenBlue());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int all = info.Int4;
			// The order is red, green, blue, matching tables[0..2] as they are handed to
			// MapChannels.
			int[] amount = { info.Int1, info.Int2, info.Int3 };
			byte[][] tables = new byte[3][];
			for (int c = 0; c < 3; c++)
			{
				// percent is declared inside the loop, so each lambda captures its own copy; c is
				// a single variable shared by every pass of the for loop.
				int percent = amount[c];
				// The channel's own shift runs first and the overall shift then acts on its
				// result, so the two chain rather than add.
				tables[c] = Utility.Table(v => Utility.Toward(Utility.Toward(v, percent), all));
			}
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, tables[0], tables[1], tables[2]));
		}
	}
}
