namespace GraphingLibrary
{
	/// <summary>
	/// Which part of the state a History step holds. A colour step is made as LAYOUT and read back
	/// as COLORS, so the two names are one value.
	/// </summary>
	public enum HisAction
	{
		PLOTTER,
		LAYOUT,
		EXPRESSIONS,
		COLORS = LAYOUT
	}
}
