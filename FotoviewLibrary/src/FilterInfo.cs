//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The parameters of a filter.
	/// </summary>
	public class FilterInfo
	{
		/// <summary>
		/// The editor previews the filter alone, not over an image.
		/// </summary>
		public bool previewSingle;
	}
}
