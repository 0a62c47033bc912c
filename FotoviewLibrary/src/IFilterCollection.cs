//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// What a host calls on a plug-in's registry of filters: the filter of a code (made on first
	/// use, then the same one), and storing or clearing (null) the filter of a code.
	/// </summary>
	public interface IFilterCollection
	{
		IFilter GetFilter(EffectType effectType);
		void SetFilter(EffectType effectType, IFilter filter);
	}
}
