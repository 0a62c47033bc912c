//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A line of text.
	/// </summary>
	public class StringParameter : FilterParameter
	{
		/// <summary>
		/// This is the text the parameter starts with, kept beside the current Value.
		/// </summary>
		public string Default;
		public string Value;

		//===========================================================================================
		public StringParameter(LanguageItem name, string defaultValue, LanguageItem description)
			: base(name, description, "")
		{
			// A null default is stored as the empty string, so neither field starts out null; both
			// begin as the same text.
			Default = Value = defaultValue ?? "";
		}
		//===========================================================================================
		public StringParameter(string defaultValue)
			: this(default(LanguageItem), defaultValue, default(LanguageItem))
		{
		}
	}
}
