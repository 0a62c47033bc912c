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
			if (parent == null) return null;
			if (save) return (XmlElement)parent.AppendChild(xmlDoc.CreateElement(name));
			return parent[name];
		}
		//===========================================================================================
		static bool Value(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref string value)
		{
			XmlElement e = GetElement(save, xmlDoc, parent, name);
			if (e == null) return false;
			if (save) e.InnerText = value;
			else value = e.InnerText;
			return true;
		}
		//===========================================================================================
		public static void SetString(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref string value, string defaultValue)
		{
			string s = value ?? defaultValue;
			if (!Value(save, xmlDoc, parent, name, ref s) && !save) s = defaultValue;
			value = s;
		}
		//===========================================================================================
		public static void SetInt(bool save, XmlDocument xmlDoc, XmlElement parent, string name, ref int value)
		{
			string s = value.ToString();
			int v;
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
			if (Value(save, xmlDoc, parent, name, ref s) && Enum.TryParse(s, out v)) value = v;
		}
		//===========================================================================================
		public static void SetEnum<T>(bool save, XmlDocument xmlDoc, XmlElement parent, ref T value) where T : struct, Enum
		{
			SetEnum(save, xmlDoc, parent, typeof(T).Name, ref value);
		}
		//===========================================================================================
		/// <summary>
		/// A filter held by another: its parameter values, then its own data (SetXML).
		/// </summary>
		public static void SetFilter(bool save, XmlDocument xmlDoc, XmlElement parent, string name, Filter filter)
		{
			XmlElement e = GetElement(save, xmlDoc, parent, name);
			if (e == null || filter == null) return;
			FilterInfo info = filter.info;
			for (int i = 0; i < 6; i++) { int v = info.GetInt(i); SetInt(save, xmlDoc, e, "Int" + (i + 1), ref v); info.SetInt(i, v); }
			for (int i = 0; i < 5; i++) { bool v = info.GetBool(i); SetBool(save, xmlDoc, e, "Bool" + (i + 1), ref v); info.SetBool(i, v); }
			for (int i = 0; i < 7; i++) { int v = info.GetColor(i).ToArgb(); SetInt(save, xmlDoc, e, "Color" + (i + 1), ref v); info.SetColor(i, System.Drawing.Color.FromArgb(v)); }
			for (int i = 0; i < 3; i++) { int v = info.GetList(i); SetInt(save, xmlDoc, e, "List" + (i + 1), ref v); info.SetList(i, v); }
			string s = info.String1;
			SetString(save, xmlDoc, e, "String1", ref s, s);
			info.String1 = s;
			filter.SetXML(save, xmlDoc, e);
		}
	}
}
