//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Reads the comma separated lines filters are saved in (OpenCSV). A field that holds a
	/// whole line of another filter is written in parentheses.
	/// </summary>
	public class FilterIO
	{
		//===========================================================================================
		/// <summary>
		/// The fields of a line: split at the commas outside parentheses, each trimmed, the
		/// parentheses around a nested line taken off.
		/// </summary>
		public string[] Split(string line)
		{
			List<string> fields = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= line.Length; i++)
			{
				char c = i < line.Length ? line[i] : ',';
				if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0)
				{
					string s = line.Substring(start, i - start).Trim();
					if (s.Length > 1 && s[0] == '(' && s[s.Length - 1] == ')') s = s.Substring(1, s.Length - 2);
					fields.Add(s);
					start = i + 1;
				}
			}
			return fields.ToArray();
		}
		//===========================================================================================
		/// <summary>
		/// "x;y" to a point.
		/// </summary>
		public PointF StringToPointF(string s)
		{
			string[] xy = s.Split(';');
			return new PointF(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}
		//===========================================================================================
		/// <summary>
		/// "#rrggbb", "#aarrggbb" or a colour name to a colour.
		/// </summary>
		public static Color StringToColor(string s)
		{
			s = s.Trim();
			if (s.Length == 9 && s[0] == '#') return Color.FromArgb(int.Parse(s.Substring(1), NumberStyles.HexNumber));
			return ColorTranslator.FromHtml(s);
		}
	}
}
