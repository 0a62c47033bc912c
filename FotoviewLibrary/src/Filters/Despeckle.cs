//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The median at its smallest size: each colour channel becomes the median of the 3x3
	/// neighbourhood, which takes out single-pixel specks.
	/// </summary>
	public class Despeckle : Median
	{
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Despeckle;
			info.Initialize(effectType, false, false, true);
			info.Int1 = 1;
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Despeckle());
		}
	}
}
