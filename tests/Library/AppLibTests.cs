/*
 * Tests of the application library. They check that settings and the recent-files list written
 * through one StaticVariables come back in a fresh one, that the language number and enum stay in
 * step, that a picture saved in each format loads back, and that registration refuses a key. The
 * tests that write settings run inside WithTestSettings, which clears the test program's settings
 * file before and after, so no run sees values from an earlier one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FotoviewLibrary;
using Xunit;

namespace Tests.Library
{
	public class AppLibTests
	{
		// A program number no program uses, so the tests keep out of the real settings files.
		const ProgramType TEST_PROGRAM = (ProgramType)77;

		/// <summary>
		/// Hands the test a factory rather than one instance, so each create() builds a new
		/// StaticVariables that must read back from disk whatever an earlier instance wrote. The
		/// path must match the file the library uses for program 77, or the deletes would miss it.
		/// File.Delete does nothing when the file is absent, so a first run does not fail.
		/// </summary>
		static void WithTestSettings(Action<Func<StaticVariables>> test)
		{
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fotoview", "Program77.settings");
			File.Delete(path);
			try { test(() => new StaticVariables(TEST_PROGRAM, "")); }
			finally { File.Delete(path); }
		}

		[Fact]
		public void SettingsComeBackInANewInstance()
		{
			WithTestSettings(create =>
			{
				// The value mixes CR LF and LF line ends, single and double quotes, backslashes, a
				// literal backslash-n and '='. The key holds spaces and '='. A storage format that
				// escaped or trimmed any of these would fail the round trip.
				string xml = "<?xml version=\"1.0\"?>\r\n<A x='1'>\n  a=b \\n \\\\ \"q\"\n</A>\n";
				Settings settings = create().settings;
				settings.SetString("Key = with spaces", xml);
				settings.SetInt32("Language", 3);
				settings.SetBoolean("Bold", true);
				settings.SetColor("Color0", Color.FromArgb(10, 20, 30, 40));

				// Nothing is saved explicitly, so this passes only if each Set call above has
				// already reached the file.
				StaticVariables sv = create();
				Assert.Equal(xml, sv.settings.GetString("Key = with spaces", ""));
				Assert.Equal(3, sv.settings.GetInt32("Language", 0));
				Assert.True(sv.settings.GetBoolean("Bold", false));
				// Compared through ToArgb because Color equality also weighs the colour's name and
				// kind, which a colour read back need not share with one made by FromArgb.
				Assert.Equal(Color.FromArgb(10, 20, 30, 40).ToArgb(), sv.settings.GetColor("Color0", Color.Empty).ToArgb());
				// An absent key gives the default that was passed in.
				Assert.Equal(7, sv.settings.GetInt32("Missing", 7));
			});
		}

		[Fact]
		public void LanguageAndLanguageTypeAreOneValue()
		{
			StaticVariables sv = new StaticVariables(ProgramType.PLOTTER, "");
			// A write through either view must read back through the other. The asserts fix German
			// as the same number as GERMAN, and Polish as 8.
			sv.language = (int)LanguageType.German;
			Assert.Equal(LanguageType.GERMAN, sv.languageType);
			sv.languageType = LanguageType.Polish;
			Assert.Equal(8, sv.language);
		}

		[Fact]
		public void RecentFilesKeepOrderAndClear()
		{
			WithTestSettings(create =>
			{
				Settings settings = create().settings;
				MostRecentFiles mru = null;
				MostRecentFiles.LoadMruList(ref mru, settings);
				// Trace: after f0 to f11 the cap of ten has pushed out f0 and f1, leaving f2 to
				// f11. Adding f5 again moves it from the middle to the end.
				for (int i = 0; i < 12; i++) mru.AddMru(settings, "f" + i, null, false);
				mru.AddMru(settings, "f5", null, false);

				// Ten files at most, oldest first; a file added again becomes the newest.
				MostRecentFiles loaded = null;
				MostRecentFiles.LoadMruList(ref loaded, create().settings);
				Assert.Equal(new[] { "f2", "f3", "f4", "f6", "f7", "f8", "f9", "f10", "f11", "f5" }, loaded.GetFileList().ConvertAll(f => f.FileName));

				ToolStripMenuItem item = new ToolStripMenuItem();
				// Menu index 0 shows f5, the last entry of GetFileList, so the menu counts from
				// the newest file. No other name here contains "f5".
				loaded.UpdateMRUMenuItem(item, 0);
				Assert.Contains("f5", item.Text);

				// Works on mru, the instance that did the writing, not on loaded. With f5 gone,
				// f11 is the newest again.
				mru.RemoveMru(settings, "f5");
				Assert.Equal("f11", mru.GetFileList()[mru.Count - 1].FileName);
				mru.ClearMru(settings);
				loaded = null;
				MostRecentFiles.LoadMruList(ref loaded, create().settings);
				Assert.Equal(0, loaded.Count);
				loaded.UpdateMRUMenuItem(item, 0);
				// With an empty list the menu item is hidden, not just left blank.
				Assert.False(item.Available);
			});
		}

		[Theory]
		[InlineData("BMP")]
		[InlineData("JPG")]
		[InlineData("GIF")]
		[InlineData("PNG")]
		[InlineData("TIFF")]
		public void SavedImageLoadsBack(string ext)
		{
			StaticVariables sv = new StaticVariables(ProgramType.PLOTTER, "");
			string path = Path.Combine(Path.GetTempPath(), "applib-test." + ext.ToLower());
			using (Bitmap bm = MyImage.NewImage(40, 30, Color.FromArgb(255, 200, 40, 40), 150, 150))
			{
				using (Graphics g = Graphics.FromImage(bm))
				{
					// SourceCopy makes the fully transparent fill replace the red pixels. Blending
					// an alpha-0 colour would leave them unchanged.
					g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
					g.FillRectangle(new SolidBrush(Color.FromArgb(0, 0, 0, 255)), 0, 0, 10, 10);
				}
				MyImage.Save(sv, bm, path, ext, 90, 128, 7);
			}
			try
			{
				using (Bitmap loaded = new Bitmap(path))
				{
					Assert.Equal(new Size(40, 30), loaded.Size);
					// (30, 20) lies outside the 10 by 10 transparent corner, so it must still be
					// the red fill. The tolerances leave room for lossy JPEG and for GIF's
					// palette.
					Color c = loaded.GetPixel(30, 20);
					Assert.True(Math.Abs(c.R - 200) < 30 && c.G < 70 && c.B < 70, ext + " " + c);
					// Only GIF is held to keeping the transparent corner. The other formats are
					// checked for size and colour alone.
					if (ext == "GIF") Assert.Equal(0, loaded.GetPixel(2, 2).A);
				}
			}
			finally { File.Delete(path); }
		}

		[Fact]
		public void RegistrationRefusesAndLeavesUnregistered()
		{
			// Starting from a non-empty name and a registered type shows that Register overwrote
			// both, rather than leaving defaults that merely matched.
			StaticVariables sv = new StaticVariables(ProgramType.FRACTAL, "") { regName = "x", regType = RegistrationType.FreeEdition };
			Assert.False(new Registration().Register(sv, "Any Name", "ABCD-1234"));
			Assert.Equal(RegistrationType.UNREGISTERED, sv.regType);
			Assert.Equal("", sv.regName);
		}
	}
}
