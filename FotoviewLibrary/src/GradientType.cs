//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// How an MCGradient runs across its area: once from side to side (Parallel), or in rings
	/// around its centre point (Two).
	/// </summary>
	public enum GradientType
	{
		Parallel,
		Two,
	}
}
