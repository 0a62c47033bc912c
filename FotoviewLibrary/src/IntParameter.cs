//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A whole number within Minimum..Maximum; the value is kept in that range.
	/// </summary>
	public class IntParameter : FilterParameter
	{
		/// <summary>
		/// Unlike Value, Default is stored as given and not clamped to the range.
		/// </summary>
		public int Default;
		int minimum, maximum, value;

		//===========================================================================================
		public IntParameter(LanguageItem name, int defaultValue, int minimum, int maximum, LanguageItem description, string unit)
			: base(name, description, unit)
		{
			// Minimum and maximum are set before Value, because the Value setter clamps against
			// them; with both still 0, the default would clamp to 0.
			this.minimum = minimum;
			this.maximum = maximum;
			Default = defaultValue;
			Value = defaultValue;
		}
		//===========================================================================================
		public IntParameter(LanguageItem name, int defaultValue, int minimum, int maximum, LanguageItem description)
			: this(name, defaultValue, minimum, maximum, description, "")
		{
		}
		//===========================================================================================
		public IntParameter(LanguageItem name, int defaultValue, int minimum, int maximum)
			: this(name, defaultValue, minimum, maximum, name, "")
		{
		}
		//===========================================================================================
		/// <summary>
		/// A level without a range of its own: 0..255, starting at the middle.
		/// </summary>
		public IntParameter(LanguageItem name, LanguageItem description)
			: this(name, 128, 0, 255, description, "")
		{
		}
		//===========================================================================================
		/// <summary>
		/// Keeps a slot taken without offering it in the dialog; it holds any value.
		/// </summary>
		public static IntParameter Dummy()
		{
			// The full int range means no value is ever clamped. Its name is the default
			// LanguageItem.
			return new IntParameter(default(LanguageItem), 0, int.MinValue, int.MaxValue) { dummy = true };
		}
		/// <summary>
		/// The flag is internal, so only code in this library can mark a parameter as a dummy.
		/// </summary>
		internal bool dummy;
		//===========================================================================================
		public int Minimum
		{
			get { return minimum; }
			// Changing either bound does not re-clamp the current value; it can lie outside the
			// new range until Value is next set.
			set { minimum = value; }
		}
		//===========================================================================================
		public int Maximum
		{
			get { return maximum; }
			set { maximum = value; }
		}
		//===========================================================================================
		public int Value
		{
			get { return value; }
			// Clamps first to maximum, then to minimum. With 0..255, 300 becomes 255 and -5
			// becomes 0. If minimum is above maximum, the result is always minimum.
			set { this.value = System.Math.Max(minimum, System.Math.Min(maximum, value)); }
		}
		//===========================================================================================
		public string Text(int language)
		{
			// The name and value are joined by the base class's NameValue; the value is written
			// with int.ToString.
			return NameValue(language, value.ToString());
		}
	}
}
