//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The recently used files of a program, oldest first, kept in its settings under "RecentFiles".
	/// </summary>
	public class MostRecentFiles
	{
		/// <summary>
		/// Cap on the entries: once AddMru appends an eleventh, it removes the oldest at index 0.
		/// </summary>
		const int MAX_FILES = 10;
		/// <summary>
		/// Settings key whose value holds the file names joined by newlines, oldest first; Save
		/// writes it and LoadMruList reads it.
		/// </summary>
		const string KEY = "RecentFiles";

		/// <summary>
		/// Ordered oldest to newest. Only names are stored in settings, so entries read back from
		/// them carry no thumbnail.
		/// </summary>
		readonly List<RecentFile> files = new List<RecentFile>();

		//===========================================================================================
		public static void LoadMruList(ref MostRecentFiles mostRecentFiles, Settings settings)
		{
			// Creates the instance on first load so the caller's reference is filled in; a later
			// load refills the same object.
			if (mostRecentFiles == null) mostRecentFiles = new MostRecentFiles();
			mostRecentFiles.files.Clear();

			// A missing or empty value splits into a single empty string, which the test below
			// skips, leaving an empty list.
			foreach (string fileName in settings.GetString(KEY, "").Split('\n'))
			{
				if (fileName != "") mostRecentFiles.files.Add(new RecentFile(fileName));
			}
		}
		//===========================================================================================
		/// <summary>
		/// Makes the file the newest entry. A thumbnail, when given, is shown in the file's menu
		/// item. With onlyIfNew a file that is listed already keeps its place.
		/// </summary>
		public void AddMru(Settings settings, string fileName, Image thumbnail, bool onlyIfNew)
		{
			int i = IndexOf(fileName);
			// A listed name, matched without regard to case, keeps both its place and its old
			// thumbnail here.
			if (i >= 0 && onlyIfNew) return;
			// Removing before appending moves an existing entry to the newest end instead of
			// listing it twice.
			if (i >= 0) files.RemoveAt(i);

			files.Add(new RecentFile(fileName) { thumbnail = thumbnail });
			// Example: with ten entries, adding another makes eleven, so index 0, the oldest, is
			// dropped.
			if (files.Count > MAX_FILES) files.RemoveAt(0);
			Save(settings);
		}
		//===========================================================================================
		public void RemoveMru(Settings settings, string fileName)
		{
			int i = IndexOf(fileName);
			if (i >= 0) files.RemoveAt(i);
			Save(settings);
		}
		//===========================================================================================
		public void ClearMru(Settings settings)
		{
			files.Clear();
			Save(settings);
		}
		//===========================================================================================
		public int Count
		{
			get { return files.Count; }
		}
		//===========================================================================================
		public List<RecentFile> GetFileList()
		{
			// Hands out the internal list itself, so a caller's changes alter the entries without
			// saving them.
			return files;
		}
		//===========================================================================================
		/// <summary>
		/// Menu slot index shows the entry Count - 1 - index, so slot 0 is the newest file. Slots
		/// beyond the list are hidden.
		/// </summary>
		public void UpdateMRUMenuItem(ToolStripMenuItem item, int index)
		{
			item.Visible = index < files.Count;
			if (index >= files.Count) return;

			// Example: with three files, slot 0 shows files[2], the newest, and slot 2 shows
			// files[0]; slot 3 was hidden above.
			RecentFile file = files[files.Count - 1 - index];
			// The digit after the ampersand is the access key: slots 0 to 8 get 1 to 9 and slot 9
			// gets 0. Backslashes become the platform separator so GetFileName finds the name off
			// Windows too.
			item.Text = "&" + ((index + 1) % 10) + " " + Path.GetFileName(file.FileName.Replace('\\', Path.DirectorySeparatorChar));
			item.ToolTipText = file.FileName;
			item.Image = file.thumbnail;
		}
		//===========================================================================================
		int IndexOf(string fileName)
		{
			return files.FindIndex(f => string.Equals(f.FileName, fileName, StringComparison.OrdinalIgnoreCase));
		}
		//===========================================================================================
		void Save(Settings settings)
		{
			settings.SetString(KEY, string.Join("\n", files.ConvertAll(f => f.FileName)));
		}
	}

	//===========================================================================================
	public class RecentFile
	{
		public string FileName;
		/// <summary>
		/// Set only by AddMru; null for entries read from settings.
		/// </summary>
		internal Image thumbnail;

		//===========================================================================================
		public RecentFile(string fileName)
		{
			FileName = fileName;
		}
	}
}
