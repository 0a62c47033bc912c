//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// What a host calls on a filter it holds.
	/// </summary>
	public interface IFilter
	{
		/// <summary>
		/// Returns the filtered picture as a Bitmap.
		/// </summary>
		Bitmap Apply(Bitmap srcImg);
		IFilter Clone();
		EffectType GetEffectType();
		FilterInfo GetFilterInfo();
		EffectBrushType GetEffectBrushType();
		void IsPreview(bool preview);
		void IsOnline(bool online);
		void ServerPath(string path);
		/// <summary>
		/// The caption in the given language number, which is read as a LanguageType value.
		/// </summary>
		string Name(int language);
	}
}
