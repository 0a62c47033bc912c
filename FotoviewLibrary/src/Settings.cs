//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The settings of one program, kept between runs in a plain file under the user's
	/// application-data folder: one "key=value" line each, with backslash, line breaks and "="
	/// escaped, so any text (multi-line XML too) comes back as it was stored.
	/// </summary>
	public partial class Settings
	{
		/// <summary>
		/// Created once, when the class is first used; null if drawing the icon failed.
		/// </summary>
		public static Icon ICON_PRINT_PREVIEW = CreatePrintPreviewIcon();
		public static Cursor CURSOR_COLORPICKER = Cursors.Cross;
		public static Cursor CURSOR_PENCIL = Cursors.Cross;
		public static Cursor CURSOR_PAINTBUCKET = Cursors.Hand;

		/// <summary>
		/// Used by MyMsgBox as the caption of every box.
		/// </summary>
		public readonly string NAME_VERSION;
		readonly string path;
		/// <summary>
		/// Holds every key read at load or set since; Write saves them all, so keys this program
		/// never touches are kept.
		/// </summary>
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		//===========================================================================================
		internal Settings(ProgramType programType)
		{
			string name;
			switch (programType)
			{
				case ProgramType.PLOTTER: name = "Graphing"; NAME_VERSION = "Fotoview Graphing 2.1"; break;
				case ProgramType.FRACTAL: name = "Fractals"; NAME_VERSION = "Fotoview Fractals 1.0"; break;
				// Any other program type gets a file named after its enum number, e.g. value 3
				// gives "Program3.settings".
				default: name = "Program" + (int)programType; NAME_VERSION = "Fotoview"; break;
			}
			// All programs share one folder under the application-data folder, with one file each,
			// e.g. Fotoview\Graphing.settings.
			path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fotoview"), name + ".settings");

			// Any failure while reading leaves the dictionary empty or partly filled; getters then
			// fall back to their defaults.
			try
			{
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
					{
						// Split at the first raw '='; Escape writes '=' as \e, so only the
						// separator stays raw. Lines with no '=' or starting with it are skipped,
						// and a later duplicate key replaces an earlier one.
						int i = line.IndexOf('=');
						if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
					}
				}
			}
			catch { }
		}
		//===========================================================================================
		public string GetString(string key, string defaultValue)
		{
			string s;
			return values.TryGetValue(key, out s) ? s : defaultValue;
		}
		//===========================================================================================
		public void SetString(string key, string value)
		{
			// A null value is stored as an empty string; every change rewrites the whole file at
			// once.
			values[key] = value ?? "";
			Write();
		}
		//===========================================================================================
		public int GetInt32(string key, int defaultValue)
		{
			int i;
			// A missing key yields "", which fails to parse and returns the default; the invariant
			// culture matches what SetInt32 writes.
			return int.TryParse(GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		//===========================================================================================
		public void SetInt32(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}
		//===========================================================================================
		public bool GetBoolean(string key, bool defaultValue)
		{
			bool b;
			// bool.ToString writes "True" or "False", which TryParse reads back regardless of
			// case.
			return bool.TryParse(GetString(key, ""), out b) ? b : defaultValue;
		}
		//===========================================================================================
		public void SetBoolean(string key, bool value)
		{
			SetString(key, value.ToString());
		}
		//===========================================================================================
		public Color GetColor(string key, Color defaultValue)
		{
			int i;
			// The colour is kept as its ARGB integer, so opaque white is stored as -1.
			return int.TryParse(GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? Color.FromArgb(i) : defaultValue;
		}
		//===========================================================================================
		public void SetColor(string key, Color value)
		{
			SetInt32(key, value.ToArgb());
		}
		//===========================================================================================
		void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
				sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');

			// CreateDirectory does nothing when the folder exists; write errors are not caught
			// here and reach the caller of the Set method.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
		}
		//===========================================================================================
		static string Escape(string s)
		{
			// The backslash is escaped first, otherwise the backslashes added for \r, \n and =
			// would be doubled. E.g. a=b followed by a line break becomes a\eb\n.
			return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("=", "\\e");
		}
		//===========================================================================================
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				// A single backslash at the very end has nothing to escape and is kept as it is.
				if (s[i] != '\\' || i == s.Length - 1) { sb.Append(s[i]); continue; }
				char c = s[++i];
				// Any other escaped character is copied as it is, so a doubled backslash gives one
				// backslash.
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}
		//===========================================================================================
		/// <summary>
		/// A sheet with a magnifier, drawn in code.
		/// </summary>
		static Icon CreatePrintPreviewIcon()
		{
			try
			{
				using (Bitmap bm = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bm))
					{
						g.FillRectangle(Brushes.White, 2, 1, 10, 13);
						g.DrawRectangle(Pens.Gray, 2, 1, 10, 13);
						g.DrawEllipse(Pens.Navy, 6, 6, 5, 5);
						g.DrawLine(Pens.Navy, 11, 11, 14, 14);
					}
					// The icon comes from the bitmap's icon handle, so the bitmap can be disposed
					// when the using block ends.
					return Icon.FromHandle(bm.GetHicon());
				}
			}
			catch
			{
				// Callers get no icon rather than an exception during static initialisation.
				return null;
			}
		}
	}
}
