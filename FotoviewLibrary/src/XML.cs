//===========================================================================================
using System;
using System.Xml;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Saves (save = true) or loads a value as a child element of the same name, so one list of
	/// calls does both. A missing element leaves the value as it is.
	/// </summary>
	public static class XML
	{
		//===========================================================================================
		public static XmlElement GetElement(bool save, XmlDocument xmlDoc, XmlElement parent, string name)
		{
			// A null parent returns null, so every call below it does nothing. On load, a missing
			// section therefore skips all its children.
			if (parent == null) return null;
			// Each save appends a new child, so two calls with the same name write two elements.
			if (save) return (XmlElement)parent.AppendChild(xmlDoc.CreateElement(name));
			// On load, the indexer returns the first child element with that name, or null.
			return parent[name];
		}
		//===========================================================================================
		static bool Value(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref string value)
		{
			XmlElement e = GetElement(save, xmlDoc, parent, name);
			// False tells the caller there was no element, so it keeps its own value.
			if (e == null) return false;
			if (save) e.InnerText = value;
			else value = e.InnerText;
			return true;
		}
		//===========================================================================================
		public static void SetString(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref string value, string defaultValue)
		{
			// On save, a null value is written as defaultValue.
			string s = value ?? defaultValue;
			// Unlike the other setters, a missing element on load gives defaultValue instead of
			// keeping the old value.
			if (!Value(save, xmlDoc, parent, name, ref s) && !save) s = defaultValue;
			value = s;
		}
		//===========================================================================================
		public static void SetInt(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref int value)
		{
			string s = value.ToString();
			int v;
			// On load, text that does not parse leaves value unchanged. On save, the string round
			// trip assigns the same value back.
			if (Value(save, xmlDoc, parent, name, ref s) && int.TryParse(s, out v)) value = v;
		}
		//===========================================================================================
		public static void SetBool(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref bool value)
		{
			string s = value.ToString();
			bool v;
			if (Value(save, xmlDoc, parent, name, ref s) && bool.TryParse(s, out v)) value = v;
		}
		//===========================================================================================
		public static void SetEnum<T>(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref T value) where T : struct, Enum
		{
			string s = value.ToString();
			T v;
			// The value is written by name; text that does not parse leaves value as it is.
			if (Value(save, xmlDoc, parent, name, ref s) && Enum.TryParse(s, out v)) value = v;
		}
		//===========================================================================================
		public static void SetEnum<T>(bool save, XmlDocument xmlDoc, XmlElement parent, ref T value) where T : struct, Enum
		{
			// The element is named after the enum type itself.
			SetEnum(save, xmlDoc, parent, typeof(T).Name, ref value);
		}
		//===========================================================================================
		/// <summary>
		/// A filter held by another, as a child element holding the filter element.
		/// </summary>
		public static void SetFilter(bool save, XmlDocument xmlDoc, XmlElement parent, string name, Filter filter)
		{
			XmlElement e = GetElement(save, xmlDoc, parent, name);
			// With a null filter, a save still writes the empty named element.
			if (e == null || filter == null) return;
			XmlElement f = GetElement(save, xmlDoc, e, "Filter");
			if (f != null) SetFilterData(save, xmlDoc, f, filter);
		}
		//===========================================================================================
		/// <summary>
		/// The filter element: name attribute, FilterData (the parameter values, the text and font
		/// and the base data) and CustomData (the filter's own SetXML).
		/// </summary>
		internal static void SetFilterData(bool save, XmlDocument xmlDoc, XmlElement filterElement, Filter filter)
		{
			FilterInfo info = filter.info;
			if (save) filterElement.SetAttribute("name", filter.GetType().Name);
			XmlElement data = GetElement(save, xmlDoc, filterElement, "FilterData");
			XmlElement e = GetElement(save, xmlDoc, data, "Int");
			// Slot returns true only on load when the element exists. Info is therefore changed
			// only by values read from the file: 6 ints, 5 bools, 7 colours and 3 lists.
			for (int i = 0; i < 6; i++) { int v = info.GetInt(i); if (Slot(save, xmlDoc, e, "Int", i, info.intPar[i], ref v)) info.SetInt(i, v); }
			e = GetElement(save, xmlDoc, data, "Bool");
			for (int i = 0; i < 5; i++) { bool v = info.GetBool(i); if (Slot(save, xmlDoc, e, "Bool", i, info.boolPar[i], ref v)) info.SetBool(i, v); }
			e = GetElement(save, xmlDoc, data, "Color");
			for (int i = 0; i < 7; i++) { System.Drawing.Color v = info.GetColor(i); if (Slot(save, xmlDoc, e, "Color", i, info.colorPar[i], ref v)) info.SetColor(i, v); }
			e = GetElement(save, xmlDoc, data, "List");
			for (int i = 0; i < 3; i++) { int v = info.GetList(i); if (Slot(save, xmlDoc, e, "List", i, info.listPar[i], ref v)) info.SetList(i, v); }
			e = GetElement(save, xmlDoc, data, "String");
			string s = info.String1;
			// The current text is its own default, so a missing String1 keeps it.
			SetString(save, xmlDoc, e, "String1", ref s, s);
			info.String1 = s;
			e = GetElement(save, xmlDoc, data, "Font");
			SetString(save, xmlDoc, e, "Family", ref info.FamilyName, info.FamilyName);
			SetEnum(save, xmlDoc, e, "FontStyle", ref info.fontStyle);
			e = GetElement(save, xmlDoc, data, "BaseData");
			SetInt(save, xmlDoc, e, "Opacity", ref info.Opacity);
			SetInt(save, xmlDoc, e, "BrushIndex", ref filter.brushIndex);
			SetBool(save, xmlDoc, e, "BrushInvert", ref filter.brushInvert);
			// CustomData comes after the base data, and AfterOpen runs only once everything has
			// been loaded.
			filter.SetXML(save, xmlDoc, GetElement(save, xmlDoc, filterElement, "CustomData"));
			if (!save) filter.AfterOpen();
		}
		//===========================================================================================
		// One value slot, e.g. <Int1 name="Count">9</Int1>; colours are written "r,g,b" or "a,r,g,b".
		// Only declared slots are saved.
		static bool Slot<T>(bool save, XmlDocument xmlDoc, XmlElement parent, string kind, int i, FilterParameter p, ref T value)
		{
			// Undeclared slots are skipped on save, but on load any present element is read into
			// its slot.
			if (parent == null || (save && p == null)) return false;
			// Element names count from 1, so slot 0 is Int1, Bool1 and so on.
			XmlElement e = GetElement(save, xmlDoc, parent, kind + (i + 1));
			if (e == null) return false;
			if (save)
			{
				e.SetAttribute("name", p.Name(0));
				// An opaque red gives "255,0,0", and alpha 128 gives "128,255,0,0".
				e.InnerText = value is System.Drawing.Color c ? (c.A == 255 ? c.R + "," + c.G + "," + c.B : c.A + "," + c.R + "," + c.G + "," + c.B) : value.ToString();
				// False on save stops the caller writing the value back into info.
				return false;
			}
			string t = e.InnerText.Trim();
			object v;
			if (typeof(T) == typeof(System.Drawing.Color))
			{
				// Text that is not a number throws out of the whole load.
				int[] n = Array.ConvertAll(t.Split(','), int.Parse);
				// Four parts are read as a,r,g,b. Any other count is read as r,g,b, and fewer than
				// three parts throw.
				v = n.Length == 4 ? System.Drawing.Color.FromArgb(n[0], n[1], n[2], n[3]) : System.Drawing.Color.FromArgb(n[0], n[1], n[2]);
			}
			else if (typeof(T) == typeof(bool)) v = bool.Parse(t);
			else v = int.Parse(t);
			value = (T)v;
			return true;
		}
	}
}
