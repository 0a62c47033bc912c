//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The negative: every colour channel becomes 255 minus its value; alpha stays.
	/// </summary>
	public class Invert : Filter
	{
		//===========================================================================================
		public Invert()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Invert;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Invert());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// The table maps v to 255 - v, so 0 becomes 255 and 200 becomes 55, and mapping twice
			// gives the original value back.
			byte[] table = Utility.Table(v => 255 - v);
			// The same table is passed for each of the three colour channels, so the order of the
			// arguments makes no difference here.
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
