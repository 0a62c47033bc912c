//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// One parameter a filter offers in its dialog: its label, its description and its unit.
	/// </summary>
	public class FilterParameter
	{
		/// <summary>
		/// The label and the description are stored as language items and become text only when
		/// Name or Description is asked for a given language.
		/// </summary>
		protected LanguageItem name;
		protected LanguageItem description;
		public string Unit;

		//===========================================================================================
		public FilterParameter(LanguageItem name, LanguageItem description, string unit)
		{
			this.name = name;
			this.description = description;
			// A null unit becomes the empty string, so NameValue can join it without a null check.
			Unit = unit ?? "";
		}
		//===========================================================================================
		public string Name(int language)
		{
			return Text(language, name);
		}
		//===========================================================================================
		public string Description(int language)
		{
			return Text(language, description);
		}
		//===========================================================================================
		/// <summary>
		/// "Name = value unit", the form the preset names use.
		/// </summary>
		protected string NameValue(int language, string value)
		{
			// TrimEnd drops the trailing space that an empty unit leaves. For example, "Size", "4"
			// and unit "px" give "Size = 4 px", while an empty unit gives "Size = 4".
			return (Name(language) + " = " + value + " " + Unit).TrimEnd();
		}
		//===========================================================================================
		protected static string Text(int language, LanguageItem item)
		{
			// Name and Description both resolve their items through this method. Because it is
			// protected and static, derived parameter types can use it too.
			return LP.Text(language, item);
		}
	}
}
