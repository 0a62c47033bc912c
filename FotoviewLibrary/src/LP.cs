//===========================================================================================
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Captions and labels. The caption table Captions.txt (embedded, UTF-8, tab-separated) holds a
	/// row per member the two programs put on screen: the member's name, then its text in each
	/// LanguageType from English to Polish. A name shared by EffectType and LanguageItem shares its
	/// row. Any other member gets English text made from its own name ("ZOOM_IN_XY" gives
	/// "Zoom In XY", "LBL_AMOUNT" gives "Amount"). The first row, named "#", heads the columns.
	/// </summary>
	public partial class LP
	{
		readonly int language;

		static readonly Regex prefix = new Regex("^(LBL|IDS_EFFECT|IDE_HELP|IDS|IDE|PARAM|UTILS|AS|L|EP|EF|E|PN|KC|CO|COL|PEF|GLOBAL|GLOBA|Filter)_(?=.)");
		static readonly Regex words = new Regex("[A-Z]+(?![a-z])|[A-Z]?[a-z]+|[0-9]+(?:D(?![a-z]))?");
		static readonly Dictionary<string, string[]> table = ReadTable();

		//===========================================================================================
		public LP(int language)
		{
			this.language = language;
		}
		//===========================================================================================
		public string Name(EffectType effectType)
		{
			return Name(language, effectType);
		}
		//===========================================================================================
		public string MenuName(EffectType effectType)
		{
			return Name(language, effectType);
		}
		//===========================================================================================
		public string Text(LanguageItem item)
		{
			return Text(language, item);
		}
		//===========================================================================================
		public static string Text(int language, LanguageItem item)
		{
			return Lookup(language, item.ToString());
		}
		//===========================================================================================
		public static string Name(int language, EffectType effectType)
		{
			return Lookup(language, effectType.ToString());
		}
		//===========================================================================================
		public static LanguageType GetLanguageType(int language)
		{
			return Enum.IsDefined(typeof(LanguageType), language) && language >= 0 ? (LanguageType)language : LanguageType.English;
		}
		//===========================================================================================
		static string Lookup(int language, string name)
		{
			string[] row;
			return table.TryGetValue(name, out row) ? row[1 + (int)GetLanguageType(language)] : FromName(name);
		}
		//===========================================================================================
		static Dictionary<string, string[]> ReadTable()
		{
			Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
			using (StreamReader reader = new StreamReader(typeof(LP).Assembly.GetManifestResourceStream("FotoviewLibrary.Captions.txt"), Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] row = line.Split('\t');
					rows[row[0]] = row;
				}
			}
			return rows;
		}
		//===========================================================================================
		/// <summary>
		/// Words of a member name: split at underscores, case changes and digits; an upper-case
		/// name is written in title case except for words without vowels ("XY", "BMP", "3D").
		/// </summary>
		static string FromName(string name)
		{
			name = prefix.Replace(name, "");
			bool question = name.EndsWith("Question") && name.Length > 8;
			if (question) name = name.Substring(0, name.Length - 8);
			bool upper = name.ToUpperInvariant() == name;

			StringBuilder sb = new StringBuilder();
			foreach (Match m in words.Matches(name))
			{
				string w = m.Value;
				if (upper && w.Length > 1 && w.IndexOfAny("AEIOU".ToCharArray()) >= 0) w = w[0] + w.Substring(1).ToLowerInvariant();
				if (sb.Length == 0) w = char.ToUpperInvariant(w[0]) + w.Substring(1);
				else sb.Append(' ');
				sb.Append(w);
			}
			if (sb.Length == 0) sb.Append(name);
			if (question) sb.Append('?');
			return sb.ToString();
		}
	}
}
