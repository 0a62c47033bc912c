//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A colour button. The forms without a name of their own use the description as the name.
	/// </summary>
	public class ColorParameter : FilterParameter
	{
		public Color Default;
		public Color Value;

		//===========================================================================================
		public ColorParameter(LanguageItem name, Color defaultValue, LanguageItem description)
			: base(name, description, "")
		{
			Default = Value = defaultValue;
		}
		//===========================================================================================
		/// <summary>
		/// The last flag comes from the dialog layout; the value does not depend on it.
		/// </summary>
		public ColorParameter(LanguageItem name, Color defaultValue, LanguageItem description, bool layout)
			: this(name, defaultValue, description)
		{
		}
		//===========================================================================================
		public ColorParameter(Color defaultValue, LanguageItem description)
			: this(description, defaultValue, description)
		{
		}
		//===========================================================================================
		public ColorParameter(Color defaultValue, LanguageItem description, bool layout)
			: this(description, defaultValue, description)
		{
		}
		//===========================================================================================
		public ColorParameter(LanguageItem name, Color defaultValue)
			: this(name, defaultValue, name)
		{
		}
	}
}
