//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A choice: one of a list of labels, effects or strings, or a number in Minimum..Maximum.
	/// The value is the index (or the number) and is kept in range.
	/// </summary>
	public class ListParameter : IntParameter
	{
		/// <summary>
		/// At most one of items, effects and strings is set, by the constructor that takes it. The
		/// range constructors leave all three null, so Text falls back to the number itself.
		/// </summary>
		LanguageItem[] items;
		EffectType[] effects;
		string[] strings;

		//===========================================================================================
		public ListParameter(LanguageItem name, int defaultValue, LanguageItem description, string unit, bool layout, params LanguageItem[] items)
			: base(name, defaultValue, 0, items.Length - 1, description, unit)
		{
			// The base range becomes 0..items.Length - 1. With three labels, for example, the
			// value runs 0..2 and indexes this array directly.
			this.items = items;
		}
		//===========================================================================================
		public ListParameter(LanguageItem name, int defaultValue, LanguageItem description, string unit, EffectType[] items)
			: base(name, defaultValue, 0, items.Length - 1, description, unit)
		{
			// As with the labels, the range is 0..effects.Length - 1, and each index names one
			// effect.
			effects = items;
		}
		//===========================================================================================
		public ListParameter(LanguageItem name, int defaultValue, LanguageItem description, string unit, string[] items)
			: base(name, defaultValue, 0, items.Length - 1, description, unit)
		{
			strings = items;
		}
		//===========================================================================================
		public ListParameter(LanguageItem name, int defaultValue, int minimum, int maximum, LanguageItem description, string unit, bool layout = false)
			: base(name, defaultValue, minimum, maximum, description, unit)
		{
		}
		//===========================================================================================
		public ListParameter(LanguageItem name, int defaultValue, int minimum, int maximum, LanguageItem description)
			: base(name, defaultValue, minimum, maximum, description, "")
		{
		}
		//===========================================================================================
		/// <summary>
		/// The text of entry index: its label, its effect name, its string, or the number itself.
		/// </summary>
		public string Text(int language, int index)
		{
			// The lists are checked in the order labels, effects, strings. An index outside the
			// array gives an empty string rather than an exception.
			if (items != null) return index >= 0 && index < items.Length ? Text(language, items[index]) : "";
			if (effects != null) return index >= 0 && index < effects.Length ? LP.Name(language, effects[index]) : "";
			if (strings != null) return index >= 0 && index < strings.Length ? strings[index] : "";
			// With no list, index 7 simply gives "7".
			return index.ToString();
		}
		//===========================================================================================
		public new string Text(int language)
		{
			// Passes the current Value as the index. A list parameter shows its chosen entry, and
			// a range parameter shows its number.
			return Text(language, Value);
		}
	}
}
