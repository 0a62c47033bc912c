//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// How an MCGradient runs across its area: once from side to side (Parallel), or from the
	/// centre point out to both sides (Two).
	/// </summary>
	public enum GradientType
	{
		Parallel,
		Two,
	}
}
