namespace GraphingLibrary
{
	/// <summary>
	/// A function of x that the plotter can draw.
	/// </summary>
	public interface IEvaluatable
	{
		bool IsValid { get; }
		double Evaluate(double x);
	}
}
