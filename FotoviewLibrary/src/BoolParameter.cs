//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A check box.
	/// </summary>
	public class BoolParameter : FilterParameter
	{
		public bool Default;
		public bool Value;

		//===========================================================================================
		public BoolParameter(LanguageItem name, bool defaultValue, LanguageItem description)
			: base(name, description, "")
		{
			Default = Value = defaultValue;
		}
		//===========================================================================================
		/// <summary>
		/// The last flag comes from the dialog layout; the value does not depend on it.
		/// </summary>
		public BoolParameter(LanguageItem name, bool defaultValue, LanguageItem description, bool layout)
			: this(name, defaultValue, description)
		{
		}
		//===========================================================================================
		public string Text(int language)
		{
			return NameValue(language, Value ? "on" : "off");
		}
	}
}
