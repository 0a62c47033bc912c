//===========================================================================================
namespace FotoviewLibrary
{
	/// <summary>
	/// Opens the help page for an effect or command.
	/// </summary>
	public delegate void HelpDelegate(EffectType effectType);
}
