/*
 * Drives a fractal explorer form and its fractal set classes from xUnit without showing a window.
 * Private fields and handlers are reached by reflection through Get and Call. Drawing is finished
 * by ticking the draw timer by hand in Render. Modal dialogs are answered by a polling timer in
 * Answer, whose ticks run inside the dialog's own message loop. Each test instance gets a fresh
 * temporary folder and reset per-set settings in its constructor. Dispose puts the settings file
 * back to the bytes captured once when the class was first used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FotoviewLibrary;
using FractalLibrary;
using Xunit;

namespace Tests.Fractal
{
	/// <summary>
	/// The explorer's jobs, driven through FormMain's own handlers (it is not shown, so the
	/// strip timer is ticked by hand and modal dialogs are answered from a timer).
	/// </summary>
	public class FractalTests : IDisposable
	{
		/// <summary>
		/// Reaches private as well as public instance members. Get and Call use it, and so do the
		/// reflective calls to protected Control methods such as OnMouseClick.
		/// </summary>
		const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		static readonly string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fotoview", "Fractals.settings");
		/// <summary>
		/// This is a static initializer, so it runs once, before any test constructor writes
		/// settings. A null value means the file did not exist, and Dispose then deletes the file
		/// instead of restoring it.
		/// </summary>
		static readonly byte[] savedSettings = File.Exists(settingsFile) ? File.ReadAllBytes(settingsFile) : null;
		/// <summary>
		/// Every form a test creates is recorded here, so Dispose can release it even when an
		/// assertion fails partway through.
		/// </summary>
		readonly List<FormMain> forms = new List<FormMain>();
		/// <summary>
		/// A GUID-named folder keeps each test instance's saved .fractal files apart from the
		/// others.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "fractal-tests-" + Guid.NewGuid().ToString("N"));

		public FractalTests()
		{
			Directory.CreateDirectory(dir);
			// Each test starts from the first start's settings: Mandelbrot, every set at its defaults.
			FormMain.settings.SetInt32("Fractal Type", 0);
			// These are the same five set names the type menus switch between, so no set stored by
			// an earlier test carries over.
			foreach (string key in new[] { "Mandelbrot", "CubicMandelbrot", "QuarticMandelbrot", "Julia", "Newton" }) FormMain.settings.SetString(key, "");
		}

		/// <summary>
		/// xUnit calls this after each test, because it creates a new instance of the class per
		/// test.
		/// </summary>
		public void Dispose()
		{
			foreach (FormMain form in forms) form.Dispose();
			// The recursive delete also removes any .fractal files the test saved into the folder.
			Directory.Delete(dir, true);
			// The program's settings file is left as it was before the tests.
			if (savedSettings != null) File.WriteAllBytes(settingsFile, savedSettings);
			else File.Delete(settingsFile);
		}

		// ---- driving FormMain ----------------------------------------------------------------

		/// <summary>
		/// Starts the program as Main does, in a small window, up to its first finished picture.
		/// </summary>
		FormMain Start(params string[] args)
		{
			// The arguments stand in for the command line.
			// ParametersSaveAndOpenAgainFromMenuAndArgument passes a path split into two words
			// here.
			FormMain form = new FormMain(args);
			forms.Add(form);
			form.ClientSize = new Size(900, 330);
			// Reading Handle creates the window handle without showing the form, so the code that
			// runs from the idle handler has a handle to work with.
			IntPtr handle = form.Handle;
			// No message loop runs in a test, so the idle event is raised by hand once.
			Call(form, "Application_Idle", null, EventArgs.Empty);
			Render(form);
			return form;
		}

		/// <summary>
		/// 64 iterations from the list, which keeps the deeper views quick.
		/// </summary>
		static void FewIterations(FormMain form)
		{
			// List index i holds i + 1 iterations, so index 63 gives 64. TypedValuesAndListsApply
			// checks the same rule with index 99 giving 100.
			Get<ComboBox>(form, "cmbIterations").SelectedIndex = 63;
			Render(form);
		}

		static void Render(FormMain form)
		{
			System.Windows.Forms.Timer timer = Get<System.Windows.Forms.Timer>(form, "timerDraw");
			// Each tick continues the drawing until the timer disables itself. The cap of 1000
			// ticks keeps a timer that never stops from hanging the run. Render then returns
			// quietly, and a later assertion reports the unfinished picture instead.
			for (int i = 0; timer.Enabled && (i < 1000); i++) Call(form, "timerDraw_Tick", null, EventArgs.Empty);
		}

		static T Get<T>(object o, string name)
		{
			// GetField returns null for an unknown name, and the GetValue call then throws, which
			// fails the test with a NullReferenceException.
			return (T)o.GetType().GetField(name, ALL).GetValue(o);
		}

		static object Call(object o, string name, params object[] args)
		{
			// The first method with this name and argument count wins. Only the first parameter is
			// type-checked, and only when the first argument is not null. A null sender, as passed
			// to event handlers, therefore matches any overload of that arity.
			MethodInfo m = o.GetType().GetMethods(ALL).First(x => (x.Name == name) && (x.GetParameters().Length == args.Length) && ((args.Length == 0) || (args[0] == null) || x.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
			// Invoke wraps any exception the method throws in a TargetInvocationException.
			return m.Invoke(o, args);
		}

		static void Click(FormMain form, string item)
		{
			Get<ToolStripItem>(form, item).PerformClick();
			// The command usually starts a redraw, so Render finishes it before the caller asserts
			// anything.
			Render(form);
		}

		static void Mouse(FormMain form, string what, MouseButtons button, int x, int y)
		{
			// The handler name is built from the suffix, so "Down" calls picFractal_MouseDown. The
			// event carries one click and no wheel delta.
			Call(form, "picFractal_Mouse" + what, null, new MouseEventArgs(button, 1, x, y, 0));
		}

		/// <summary>
		/// Runs act; each modal dialog it opens is handed to the next answer, which closes it.
		/// Returns the types of the dialogs seen.
		/// </summary>
		static List<string> Answer(Action act, params Action<Form>[] answers)
		{
			List<string> seen = new List<string>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// The last modal form in Application.OpenForms is taken to be the dialog now
				// waiting for an answer.
				Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				// If no dialog is open yet, the tick does nothing, and the timer looks again 50 ms
				// later.
				if (dialog == null) return;
				seen.Add(dialog.GetType().Name);
				// The n-th dialog seen gets the n-th answer. Any further dialog is cancelled so it
				// cannot block the test. With no answers given, every dialog is cancelled and only
				// its type name is recorded, which is why the tests can assert Empty.
				if (seen.Count <= answers.Length) answers[seen.Count - 1](dialog);
				else dialog.DialogResult = DialogResult.Cancel;
			};
			// act blocks while ShowDialog runs, and this Windows Forms timer only ticks from a
			// message loop, which the modal dialog supplies.
			timer.Start();
			try { act(); }
			finally { timer.Dispose(); }
			return seen;
		}

		static Action<Form> Press(DialogResult result)
		{
			return f => f.DialogResult = result;
		}

		static T Find<T>(Control c) where T : Control
		{
			if (c is T) return (T)c;
			// The search is depth-first in Controls order: the control itself first, then each
			// child's subtree. It returns null when nothing matches.
			foreach (Control k in c.Controls) { T t = Find<T>(k); if (t != null) return t; }
			return null;
		}

		static Bitmap Picture(FormMain form)
		{
			// The rendered picture is read from the picture box's BackgroundImage.
			return (Bitmap)Get<PictureBox>(form, "picFractal").BackgroundImage;
		}

		static int Colours(Bitmap bm)
		{
			HashSet<int> set = new HashSet<int>();
			// Every third pixel is sampled in both directions. A 30 by 20 bitmap gives 10 by 7 =
			// 70 samples. The count of distinct ARGB values measures how smoothly the picture is
			// coloured.
			for (int x = 0; x < bm.Width; x += 3) for (int y = 0; y < bm.Height; y += 3) set.Add(bm.GetPixel(x, y).ToArgb());
			return set.Count;
		}

		// ---- one test per job ----------------------------------------------------------------

		[Fact]
		public void EachTypeRendersFromTheTypeMenuWithSmoothColours()
		{
			FormMain form = Start();
			// The two arrays are parallel. Mandelbrot is last, so every click changes the type,
			// and the form ends on the type it started with.
			string[] menus = { "menuCubicMandelbrot", "menuQuarticMandelbrot", "menuJulia", "menuNewton", "menuMandelbrot" };
			FractalType[] types = { FractalType.CubicMandelbrot, FractalType.QuarticMandelbrot, FractalType.Julia, FractalType.Newton, FractalType.Mandelbrot };

			for (int i = 0; i < menus.Length; i++)
			{
				Click(form, menus[i]);
				FractalSet filter = form.Filter;
				Assert.Equal(types[i], filter.fractalType);
				Assert.Equal(FractalSet.GetName(types[i]), Get<ToolStripItem>(form, "btnType").Text);
				// mapComplete shows the pass reached the whole picture, and a hisIndex of 0 or
				// more shows the picture entered the history.
				Assert.True(filter.mapComplete && (filter.hisIndex >= 0));
				Assert.True(Colours(Picture(form)) > 100, types[i].ToString());
				// Smooth colouring: the counts of escaping points are fractions.
				Assert.Contains(filter.indexMap.indexMap.Cast<double>(), d => (d < filter.Iterations) && (d != Math.Floor(d)));
			}

			// A new window size draws anew in that size.
			form.ClientSize = new Size(520, 360);
			Render(form);
			// The redraw after the resize must produce a bitmap as wide as the picture box.
			Assert.Equal(Get<PictureBox>(form, "picFractal").Width, Picture(form).Width);
		}

		[Fact]
		public void MandelbrotCentreStaysAndFarPointsEscapeFast()
		{
			// A pixel maps to RealCenter + (x + 0.5 - width / 2) * Scale, and the imaginary axis
			// points up. On this 5 by 5 bitmap, pixel (2, 2) is -0.2 + 0i and pixel (4, 0) is 1.8
			// + 2i.
			Mandelbrot set = new Mandelbrot { RealCenter = -0.2, Scale = 1 };
			Bitmap bm = new Bitmap(5, 5, PixelFormat.Format32bppArgb);
			set.Apply(bm, 0, 5, false, true);

			// The centre point never escapes and is stored with the count 512, which is drawn
			// black.
			Assert.Equal(512, set.indexMap.indexMap[2, 2]);
			Assert.Equal(Color.Black.ToArgb(), bm.GetPixel(2, 2).ToArgb());
			// (1.8, 2) lies far out: it escapes in the first steps.
			Assert.True(set.indexMap.indexMap[4, 0] < 2);
			Assert.NotEqual(Color.Black.ToArgb(), bm.GetPixel(4, 0).ToArgb());
			Assert.True(set.mapComplete);

			// Newton: a root converges at once, z = 0 (no step) never.
			Newton newton = new Newton { Scale = 1, RealCenter = -1 };
			newton.Apply(bm, 0, 5, false, true);
			Assert.True(newton.indexMap.indexMap[4, 2] <= 1);
			Assert.Equal(512, newton.indexMap.indexMap[3, 2]);
		}

		[Fact]
		public void MouseAndZoomCommandsMoveTheView()
		{
			FormMain form = Start();
			FewIterations(form);
			FractalSet filter = form.Filter;
			// Width and height are taken from the index map, which is the grid the click
			// coordinates are converted against.
			int w = filter.indexMap.Width, h = filter.indexMap.Height;
			double scale = filter.Scale, re = filter.RealCenter, im = filter.ImgCenter;

			// A click centres the picture on the point clicked.
			Mouse(form, "Down", MouseButtons.Left, w / 2 + 40, h / 2 - 20);
			Mouse(form, "Up", MouseButtons.Left, w / 2 + 40, h / 2 - 20);
			Render(form);
			// The click is read at the pixel centre, x + 0.5. For w = 900 and a scale of 0.005,
			// the real centre moves by 40.5 * 0.005 = 0.2025.
			Assert.Equal(re + (w / 2 + 40.5 - w / 2.0) * scale, filter.RealCenter, 9);
			// The point is 20 pixels above the centre, so the imaginary part grows, by 19.5 *
			// scale.
			Assert.Equal(im - (h / 2 - 19.5 - h / 2.0) * scale, filter.ImgCenter, 9);

			// A dragged rectangle fills the picture.
			Mouse(form, "Down", MouseButtons.Left, 10, 10);
			// The drag covers a quarter of the width from (10, 10), so the new scale is about a
			// quarter of the old one. The range 0.24 to 0.26 allows for rounding and for the
			// rectangle's aspect.
			Mouse(form, "Move", MouseButtons.Left, 10 + w / 4, 10 + h / 8);
			Mouse(form, "Up", MouseButtons.Left, 10 + w / 4, 10 + h / 8);
			Render(form);
			Assert.InRange(filter.Scale / scale, 0.24, 0.26);

			scale = filter.Scale;
			// A right click zooms out by two without any drag.
			Mouse(form, "Down", MouseButtons.Right, 5, 5);
			Render(form);
			Assert.Equal(scale * 2, filter.Scale, 9);
			Click(form, "menuZoomIn");
			Click(form, "btnZoomIn");
			Click(form, "menuZoomOut");
			// Starting from 2 * scale, two zoom-ins halve it twice and one zoom-out doubles it,
			// which leaves scale.
			Assert.Equal(scale, filter.Scale, 9);

			Click(form, "btnReset");
			// Reset restores the starting view: a scale of 0.005 centred at -0.6 + 0i.
			Assert.Equal(new[] { 0.005, -0.6, 0 }, new[] { filter.Scale, filter.RealCenter, filter.ImgCenter });
		}

		[Fact]
		public void TypedValuesAndListsApply()
		{
			FormMain form = Start();
			Get<TextBox>(form, "txtReal").Text = "-0.75";
			Get<TextBox>(form, "txtImaginary").Text = "0.1";
			// The scale box is read as a reciprocal, so 1000 becomes a scale of 0.001.
			Get<TextBox>(form, "scaleTextBox").Text = "1000";
			Click(form, "menuRefresh");
			Assert.Equal(new[] { -0.75, 0.1, 0.001 }, new[] { form.Filter.RealCenter, form.Filter.ImgCenter, form.Filter.Scale });

			Get<ComboBox>(form, "cmbIterations").SelectedIndex = 99;
			Render(form);
			Assert.Equal(100, form.Filter.Iterations);

			Click(form, "menuJulia");
			Get<TextBox>(form, "realCTextBox").Text = "0.285";
			Get<TextBox>(form, "imaginaryCTextBox").Text = "0.01";
			Click(form, "menuRefresh");
			Assert.Equal(new[] { 0.285, 0.01 }, new[] { form.Filter.RealC, form.Filter.ImgC });

			// Newton's a = 0.60 stays 0.60 when the view is drawn again.
			Click(form, "menuNewton");
			// Index 2 of the list is the text "0.60", and the zoom below redraws the set, which
			// must keep that value of a.
			Get<ComboBox>(form, "cmbA").SelectedIndex = 2;
			Render(form);
			Click(form, "menuZoomIn");
			Assert.Equal(0.6, form.Filter.A, 9);
			Assert.Equal("0.60", Get<ComboBox>(form, "cmbA").Text);
		}

		[Fact]
		public void UndoRedoAndTheHistoryStripGoBackToAView()
		{
			FormMain form = Start();
			FractalSet filter = form.Filter;
			Click(form, "menuZoomIn");
			Click(form, "menuZoomIn");
			// The first picture is entry 0, so two zooms leave the index at 2.
			Assert.Equal(2, filter.hisIndex);

			Click(form, "menuUndo");
			Assert.Equal(0.0025, filter.Scale, 9);
			Click(form, "btnUndo");
			// Each undo doubles the scale back: 0.00125, then 0.0025, then 0.005.
			Assert.Equal(0.005, filter.Scale, 9);
			// At entry 0 there is nothing left to undo, so the button is disabled.
			Assert.False(Get<ToolStripItem>(form, "btnUndo").Enabled);
			Click(form, "btnRedo");
			Click(form, "menuRedo");
			Assert.Equal(0.00125, filter.Scale, 9);
			// The stored history picture has the size of the picture on screen.
			Assert.Equal(filter.history[2].Size, Picture(form).Size);

			// A click on the first thumbnail of the strip.
			FractalControl strip = Get<FractalControl>(form, "fractalControl");
			// OnMouseClick is protected, so it is invoked by reflection. The point (20, 12) lies
			// inside the first thumbnail.
			typeof(Control).GetMethod("OnMouseClick", ALL).Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 12, 0) });
			Assert.Equal(0, filter.hisIndex);
			Assert.Equal(0.005, filter.Scale, 9);

			// A new view after going back drops the entries after it.
			Click(form, "menuZoomOut");
			Assert.Equal(1, filter.hisIndex);
			// The redo entry that was at index 2 is gone once a new view is recorded at index 1.
			Assert.Null(filter.history[2]);
		}

		[Fact]
		public void ColourModesRandomAndPredefinedGradientsRecolour()
		{
			FormMain form = Start();
			FractalSet filter = form.Filter;
			// This pixel is compared after the style changes to show the picture was recoloured.
			int before = Picture(form).GetPixel(5, 5).ToArgb();

			// A style recolours from the complete map at once, without a new pass (Hue hides the
			// gradient bar, so the picture grows and is drawn anew).
			foreach (string menu in new[] { "menuGradient3D", "menuHue", "menuHue3D" })
			{
				int index = filter.hisIndex;
				Get<ToolStripItem>(form, menu).PerformClick();
				if (menu == "menuHue") Render(form);
				else Assert.False(Get<System.Windows.Forms.Timer>(form, "timerDraw").Enabled);
				// Each style change adds exactly one history entry.
				Assert.Equal(index + 1, filter.hisIndex);
			}
			Assert.Equal(FractalColorMode.Hue3D, filter.Style);
			Assert.NotEqual(before, Picture(form).GetPixel(5, 5).ToArgb());

			double hue = filter.H;
			Click(form, "btnRandomColors");
			Assert.NotEqual(hue, filter.H);

			Click(form, "menuGradient");
			filter.linearGradient.Angle = 45;
			Click(form, "menuRandomColors");
			// Random colours reset the gradient to an angle of 0 and the parallel type, even after
			// the angle was set to 45.
			Assert.Equal(0, filter.linearGradient.Angle);
			Assert.Equal(GradientType.Parallel, filter.linearGradient.GradientType);

			// The five predefined gradients, with no error box.
			ToolStripMenuItem predefined = Get<ToolStripMenuItem>(form, "menuPredefinedGradients");
			// These counts match the five drop-down items in order.
			int[] counts = { 20, 19, 20, 20, 12 };
			for (int i = 0; i < 5; i++)
			{
				// No answers are given, so any dialog would be cancelled and listed. An empty list
				// therefore means no error box opened.
				Assert.Empty(Answer(() => predefined.DropDownItems[i].PerformClick()));
				Assert.Equal(counts[i], filter.linearGradient.Count);
			}
			// This is the first colour of the last gradient loaded, the one at index 4.
			Assert.Equal(Color.FromArgb(49, 106, 197).ToArgb(), filter.linearGradient.Colors[0].ToArgb());
		}

		[Fact]
		public void EditGradientKeepsTheEditOnOkOnly()
		{
			FormMain form = Start();
			MCGradient gradient = form.Filter.linearGradient;
			int colour = Picture(form).GetPixel(5, 5).ToArgb();

			Answer(() => Click(form, "btnEditGradient"), f => { Find<NumericUpDown>(f).Value = 7; f.DialogResult = DialogResult.Cancel; });
			// A cancelled edit leaves the same gradient object in place, with its four colours,
			// even though the count box was set to 7.
			Assert.Same(gradient, form.Filter.linearGradient);
			Assert.Equal(4, gradient.Count);

			Answer(() => Click(form, "menuEditGradient"), f =>
			{
				Find<NumericUpDown>(f).Value = 3;
				// The first mark dragged to the middle stops at its neighbour.
				PictureBox bar = f.Controls.OfType<PictureBox>().First(p => p.Width > 500);
				// OnMouseDown is protected and invoked by reflection. x = 1 picks the first mark,
				// and y = 30 lies within the bar.
				typeof(Control).GetMethod("OnMouseDown", ALL).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 30, 0) });
				typeof(Control).GetMethod("OnMouseMove", ALL).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bar.Width - 1, 30, 0) });
				f.DialogResult = DialogResult.OK;
			});
			MCGradient edited = form.Filter.linearGradient;
			Assert.Equal(3, edited.Count);
			// The first mark was dragged to the right edge but stops at 0.5.
			Assert.Equal(0.5f, edited.Positions[0]);
			Assert.NotEqual(colour, Picture(form).GetPixel(5, 5).ToArgb());
		}

		[Fact]
		public void ParametersSaveAndOpenAgainFromMenuAndArgument()
		{
			FormMain form = Start();
			Click(form, "menuQuarticMandelbrot");
			FewIterations(form);
			Click(form, "menuZoomIn");
			Click(form, "menuHue");
			// The space in the file name is used later to test the command line.
			string path = Path.Combine(dir, "a b.fractal");
			form.Filter.SaveSettings(path);

			Click(form, "menuMandelbrot");
			Call(form, "OpenParameters", path, false);
			Render(form);
			Assert.Equal(FractalType.QuarticMandelbrot, form.Filter.fractalType);
			// The quartic set opens zoomed once from 0.005 to 0.0025, centred at 0, with the 64
			// iterations chosen before saving.
			Assert.Equal(new[] { 0.0025, 0.0, 64 }, new[] { form.Filter.Scale, form.Filter.RealCenter, form.Filter.Iterations });
			Assert.Equal(FractalColorMode.Hue, form.Filter.Style);
			Assert.Equal(path, form.Filter.filename);

			// The command line splits the path at its space; the words are joined again.
			FormMain second = Start(path.Substring(0, path.IndexOf(' ')), "b.fractal");
			Assert.Equal(FractalType.QuarticMandelbrot, second.Filter.fractalType);
			Assert.Equal(0.0025, second.Filter.Scale);
		}

		[Fact]
		public void SetsAreStoredInTheSettingsOnClosing()
		{
			FormMain form = Start();
			Click(form, "menuJulia");
			form.Filter.RealC = 0.3;
			Click(form, "menuQuarticMandelbrot");
			form.Filter.Scale = 0.004;
			Click(form, "menuJulia");
			// Closing stores each set's own values and the type last shown, which the next Start
			// reads.
			form.Close();

			FormMain next = Start();
			Assert.Equal(FractalType.Julia, next.Filter.fractalType);
			Assert.Equal(0.3, next.Filter.RealC);
			Click(next, "menuQuarticMandelbrot");
			Assert.Equal(0.004, next.Filter.Scale);

			// A stored set whose text is not ASCII, such as a localized name, loads too.
			FormMain.settings.SetString("Julia", FormMain.settings.GetString("Julia", "").Replace(">Julia<", ">Júlia<"));
			Assert.Contains("Júlia", FormMain.settings.GetString("Julia", ""));
			Assert.Equal(0.3, Start().Filter.RealC);
		}

		[Fact]
		public void GradientOpensFromAFractalFile()
		{
			FormMain form = Start();
			Click(form, "menuJulia");
			// Gradient 4 has 12 colours. The file is saved at the Julia set's unzoomed scale of
			// 0.005.
			Answer(() => Get<ToolStripMenuItem>(form, "menuPredefinedGradients").DropDownItems[4].PerformClick());
			string path = Path.Combine(dir, "g.fractal");
			form.Filter.SaveSettings(path);

			Click(form, "menuZoomIn");
			Answer(() => Get<ToolStripMenuItem>(form, "menuPredefinedGradients").DropDownItems[0].PerformClick());
			// With true, only the gradient is taken from the file. The count becomes 12, while the
			// scale stays at the zoomed 0.0025.
			Call(form, "OpenParameters", path, true);
			Render(form);
			Assert.Equal(12, form.Filter.linearGradient.Count);
			Assert.Equal(0.0025, form.Filter.Scale);
		}

		[Fact]
		public void RecentFilesOpenAndClear()
		{
			FormMain form = Start();
			string path = Path.Combine(dir, "j.fractal");
			Click(form, "menuJulia");
			form.Filter.SaveSettings(path);
			Click(form, "menuMandelbrot");

			MostRecentFiles mru = Get<MostRecentFiles>(form, "mostRecentFiles");
			// The path is added to the list directly and the menu rebuilt, so menuMRU0 holds this
			// most recent file.
			mru.AddMru(FormMain.settings, path, null, false);
			Call(form, "UpdateMRUMenu");
			Click(form, "menuMRU0");
			Assert.Equal(FractalType.Julia, form.Filter.fractalType);
			Assert.Equal(path, form.Filter.filename);

			// Clearing asks a yes or no question in a MessageBoxForm, which is answered Yes.
			Assert.Equal(new[] { "MessageBoxForm" }, Answer(() => Click(form, "menuClearList"), Press(DialogResult.Yes)));
			Assert.Equal(0, mru.Count);
			// Available is false while the item is hidden on an empty list.
			Assert.False(Get<ToolStripItem>(form, "menuClearList").Available);
		}

		[Fact]
		public void ExportImageHasTheChosenSizeTheViewAndTheWatermark()
		{
			FormMain form = Start();
			form.ClientSize = new Size(700, 280);
			FewIterations(form);
			Click(form, "menuZoomIn");
			Bitmap screen = Picture(form);

			Answer(() => Call(form, "GetSaveImage"), f =>
			{
				NumericUpDown[] boxes = f.Controls.OfType<NumericUpDown>().ToArray();
				// The export dialog's first two number boxes are taken as width and height, each
				// set to three times the screen size.
				boxes[0].Value = screen.Width * 3;
				boxes[1].Value = screen.Height * 3;
				f.DialogResult = DialogResult.OK;
			});
			Bitmap saveImg = Get<Bitmap>(form, "saveImg");
			Assert.Equal(new Size(screen.Width * 3, screen.Height * 3), saveImg.Size);

			// The same view at three times the size: the middle of each 3 x 3 block is sampled at
			// the middle of the pixel on screen, up to rounding, which near the set can change a
			// count (compared where the watermark is not).
			Bitmap plain = new Bitmap(saveImg.Width, saveImg.Height, PixelFormat.Format32bppArgb);
			// This draws the same view at export size into a plain bitmap with no watermark. The
			// last argument false leaves the stored map alone.
			form.Filter.Apply(plain, 0, plain.Width, false, false);
			int same = 0, n = 0;
			for (int x = 0; x < screen.Width / 4; x += 2)
				for (int y = 0; y < screen.Height / 3; y += 2, n++)
					if (screen.GetPixel(x, y) == plain.GetPixel(3 * x + 1, 3 * y + 1)) same++;
			Assert.True(same > n * 0.85, same + " of " + n);
			// The corner pixel matches the plain bitmap, so the watermark does not reach it.
			Assert.Equal(plain.GetPixel(3, 3).ToArgb(), saveImg.GetPixel(3, 3).ToArgb());
			int marked = 0;
			// Along the middle row, more than 10 sampled pixels differ from the plain bitmap,
			// which marks the watermark.
			for (int x = 0; x < plain.Width; x += 2) if (plain.GetPixel(x, plain.Height / 2).ToArgb() != saveImg.GetPixel(x, plain.Height / 2).ToArgb()) marked++;
			Assert.True(marked > 10, "watermark " + marked);

			// Printing draws it inside the margins, shrunk to fit.
			using (Bitmap page = new Bitmap(850, 1100))
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				// At 10 dpi the image is far larger than the page in print units, so it has to be
				// shrunk to fit.
				saveImg.SetResolution(10, 10);
				PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), new PageSettings());
				Call(form, "printDocument_PrintPage", null, e);
				Assert.NotEqual(Color.White.ToArgb(), page.GetPixel(110, 110).ToArgb());
				// The margin bounds end at x = 750, so x = 760 lies outside them and must stay
				// white.
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(760, 110).ToArgb());
			}

			// Cancel leaves no image to save, copy or print.
			Answer(() => Call(form, "GetSaveImage"), Press(DialogResult.Cancel));
			// After a cancel, no export bitmap is held.
			Assert.Null(Get<Bitmap>(form, "saveImg"));
		}

		[Fact]
		public void HostedPictureCarriesTheWatermark()
		{
			FormMain form = new FormMain(new StaticVariables((ProgramType)2, ""));
			forms.Add(form);
			// The field is static, so it is reset here. Otherwise forms created later in the run
			// would also see host variables.
			FormMain.staticPasVariables = null;
			using (Bitmap src = new Bitmap(300, 200))
			using (Bitmap picture = form.Filter.Apply(src))
			using (Bitmap plain = new Bitmap(300, 200, PixelFormat.Format32bppArgb))
			{
				form.Filter.Apply(plain, 0, plain.Width, false, false);
				int marked = 0;
				// Row 100 of the picture returned by Apply is compared with a plain rendering of
				// the same set.
				for (int x = 0; x < plain.Width; x += 2) if (plain.GetPixel(x, 100).ToArgb() != picture.GetPixel(x, 100).ToArgb()) marked++;
				Assert.True(marked > 10, "watermark " + marked);
			}
		}

		[Fact]
		public void FavoritesAddPickAndOrganize()
		{
			FormMain form = Start();
			string folder = Application.StartupPath + "\\Fractals";
			// made records whether the test created the folder, so the finally block deletes it
			// only in that case.
			bool made = !Directory.Exists(folder);
			Click(form, "menuJulia");
			Click(form, "menuZoomIn");
			Answer(() => Click(form, "btnAddToFavorites"), f => { ((FractalNameForm)f).FractalName = "Test favourite"; f.DialogResult = DialogResult.OK; });
			int index = form.favorites.FindIndex(x => x.settings.Name == "Test favourite");
			Assert.True(index >= 0);
			string file = form.favorites[index].path;

			try
			{
				Click(form, "menuMandelbrot");
				// The combo entry for a favourite sits one place after its index in the favorites
				// list.
				Get<ToolStripComboBox>(form, "cmbFavorites").SelectedIndex = index + 1;
				Render(form);
				Assert.Equal(FractalType.Julia, form.Filter.fractalType);
				Assert.Equal(0.0025, form.Filter.Scale);

				Answer(() => Click(form, "menuOrganizeFavorites"), f =>
				{
					CheckedListBox list = ((OrganizeFavoritesForm)f).listFavorites;
					// The checked favourite is removed on OK, together with its file.
					list.SetItemChecked(list.Items.IndexOf("Test favourite"), true);
					f.DialogResult = DialogResult.OK;
				});
				Assert.False(File.Exists(file));
				Assert.DoesNotContain(form.favorites, x => x.path == file);
			}
			finally
			{
				File.Delete(file);
				if (made) Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void LanguageIsCheckedAndStored()
		{
			FormMain form = Start();
			try
			{
				// menuGerman2 is a second item for the same language, and both language menus must
				// show the check.
				Click(form, "menuGerman2");
				Assert.Equal(LanguageType.German, FormMain.staticVariables.languageType);
				Assert.True(Get<ToolStripMenuItem>(form, "menuGerman").Checked);
				Assert.False(Get<ToolStripMenuItem>(form, "menuEnglish").Checked);
				Assert.Equal("Datei", Get<ToolStripMenuItem>(form, "menuFile").Text);
				Assert.Equal((int)LanguageType.German, FormMain.settings.GetInt32("Language", 0));
			}
			finally { Click(form, "menuEnglish"); }
		}

		[Fact]
		public void HelpPageShipsBesideTheProgramAndAboutOpens()
		{
			// ShowHelp opens <program folder>\Fractals\Help\help<language>.htm.
			string folder = Path.GetDirectoryName(new Uri(typeof(FormMain).Assembly.CodeBase).LocalPath);
			// The help file name ends with the language's integer value.
			Assert.True(File.Exists(Path.Combine(folder, "Fractals", "Help", "help" + (int)LanguageType.English + ".htm")));

			FormMain form = Start();
			Assert.Equal(new[] { "FormAbout" }, Answer(() => Click(form, "menuAbout"), Press(DialogResult.OK)));
		}

		// ---- the rules the jobs rest on ------------------------------------------------------

		[Fact]
		public void GradientStringsOfBothFormatsAreRead()
		{
			// The predefined gradient strings are read from a started form's field.
			string[] gradients = Get<string[]>(Start(), "gradients");
			Mandelbrot set = new Mandelbrot();

			set.ReadGradient(gradients[1]);
			MCGradient g = set.linearGradient;
			// Gradient 1 has 19 colours, the second placed at position 0.0526.
			Assert.Equal(new object[] { 19, false, Color.FromArgb(255, 215, 0).ToArgb(), 0.0526f, 100 }, new object[] { g.Count, g.Alternating, g.Colors[1].ToArgb(), g.Positions[1], g.Opacities[5] });

			set.ReadGradient(gradients[4]);
			g = set.linearGradient;
			Assert.Equal(new object[] { 12, false, Color.FromArgb(0, 0, 128).ToArgb(), 1f, 50, 100 }, new object[] { g.Count, g.Alternating, g.Colors[1].ToArgb(), g.Positions[19], g.X, g.Opacities[19] });

			// Ocean's odd tokens: a single number is a packed RGB value, "0,0" a number.
			set.ReadGradient(gradients[2]);
			g = set.linearGradient;
			Assert.Equal(new object[] { 20, true, Color.FromArgb(0, 0, 160).ToArgb(), Color.FromArgb(0, 0, 255).ToArgb() }, new object[] { g.Count, g.Alternating, g.Colors[0].ToArgb(), g.Colors[1].ToArgb() });

			// The string the settings store is read back to the same colour map.
			Bitmap a = new Bitmap(40, 30), b = new Bitmap(40, 30);
			set.Apply(a, 0, 40, false, false);
			Mandelbrot copy = new Mandelbrot();
			copy.ReadSettings(set.CreateSettings("x"), 0);
			copy.Apply(b, 0, 40, false, false);
			for (int x = 0; x < 40; x += 3) Assert.Equal(a.GetPixel(x, 7).ToArgb(), b.GetPixel(x, 7).ToArgb());

			// A string that does not fit leaves the gradient as it was.
			Assert.ThrowsAny<Exception>(() => set.ReadGradient("1,2,3|4"));
			Assert.Same(g, set.linearGradient);
		}

		[Fact]
		public void HistoryKeepsOwnCopiesOfAtMostHundredPictures()
		{
			Julia set = new Julia();
			for (int i = 0; i < 105; i++)
			{
				set.Iterations = i;
				// 105 pictures are stored, each disposed right after the call, so the history must
				// keep its own copies.
				using (Bitmap bm = new Bitmap(4, 3)) set.UpdateHistory(bm);
			}
			// At most 100 entries are kept, so the last index is 99 and there is no step forward.
			Assert.Equal(99, set.hisIndex);
			Assert.Equal(new Size(4, 3), set.history[99].Size);
			Assert.Null(set.Back(1));

			// The oldest went: entry 0 is now the sixth picture.
			Assert.NotNull(set.GetHistory(0));
			// The first five pictures were dropped, so entry 0 holds the sixth one, saved with 5
			// iterations. Restoring it leaves the map incomplete.
			Assert.Equal(5, set.Iterations);
			Assert.False(set.mapComplete);
		}

		[Fact]
		public void MapIsCompleteOnlyWhenAPassReachesTheRightEdge()
		{
			Mandelbrot set = new Mandelbrot { Scale = 0.1 };
			Bitmap whole = new Bitmap(30, 20), bm = new Bitmap(30, 20);
			set.Apply(whole, 0, 30, false, true);
			Assert.True(set.mapComplete);
			// The first call covers only part of the width, so the map is not complete. The next
			// call continues from column 10 and completes it.
			set.Apply(bm, 0, 10, false, true);
			Assert.False(set.mapComplete);
			set.Apply(bm, 10, 25, false, true);
			Assert.True(set.mapComplete);
			// The strips make the same picture as one pass.
			for (int x = 0; x < 30; x++) for (int y = 0; y < 20; y++) Assert.Equal(whole.GetPixel(x, y), bm.GetPixel(x, y));

			// An export does not touch the map.
			IndexMap map = set.indexMap;
			set.Apply(new Bitmap(60, 40), 0, 60, false, false);
			// An export with the last argument false keeps the same map object and its complete
			// flag.
			Assert.Same(map, set.indexMap);
			Assert.True(set.mapComplete);
		}

		[Fact]
		public void UnreadableAndTypelessFiles()
		{
			string bad = Path.Combine(dir, "bad.fractal");
			string old = Path.Combine(dir, "old.fractal");
			File.WriteAllText(bad, "not xml");
			File.WriteAllText(old, "<?xml version=\"1.0\"?><FractalSettings><RealC>0.3</RealC><ImgC>0.5</ImgC><Scale>0.002</Scale></FractalSettings>");
			Assert.Null(FractalSet.GetSettings(bad));
			// A file that is not XML and a file that does not exist both give null.
			Assert.Null(FractalSet.GetSettings(Path.Combine(dir, "missing.fractal")));

			FormMain form = Start();
			// A file without a type and with a constant c is a Julia set.
			Call(form, "OpenParameters", old, false);
			Render(form);
			Assert.Equal(FractalType.Julia, form.Filter.fractalType);
			Assert.Equal(0.002, form.Filter.Scale);

			// The unreadable file produces a single MessageBoxForm, which is answered OK.
			Assert.Equal(new[] { "MessageBoxForm" }, Answer(() => Call(form, "OpenParameters", bad, false), Press(DialogResult.OK)));
		}
	}
}
