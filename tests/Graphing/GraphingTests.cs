/*
 * Drives the function plotter's main form from outside, and checks its expression parser directly.
 * Each GraphingTests test opens a FormMain and reaches its non-public controls, fields and
 * handlers by name through reflection. It clicks buttons or calls handlers, then pumps the message
 * loop so the form's timers and posted events run. It then checks the formula box, the function
 * list, the plotter's range or the pixels of a rendered bitmap. Open must run before Get, Call or
 * Click, because they all act on the form it stores. ExpressionTests needs no form and calls
 * Expression on its own.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FotoviewLibrary;
using GraphingLibrary;
using Xunit;

// Windows Forms and libgdiplus under Mono are not safe to use from two threads at once, and the
// test classes of the parts open forms: the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Graphing
{
	// The jobs of the function plotter, through FormMain as the program joins it. One class, so the
	// forms (which share FormMain's static variables) never run side by side.
	public class GraphingTests : IDisposable
	{
		// A program number no program uses, so the tests keep out of the plotter's real settings.
		static readonly string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fotoview", "Program78.settings");
		FormMain form;

		public GraphingTests()
		{
			// File.Delete does nothing when the file is absent, so each test starts from default
			// settings whether or not an earlier one left a file.
			File.Delete(settingsFile);
			// xUnit builds a new instance per test, so these static variables are replaced before
			// every test and no language or host setting carries over from the one before.
			FormMain.staticVariables = new StaticVariables((ProgramType)78, "");
			FormMain.staticPasVariables = null;
		}

		public void Dispose()
		{
			// Only the form from the most recent Open is held here, so that is the only one this
			// disposes.
			if (form != null) form.Dispose();
			File.Delete(settingsFile);
		}

		/// <summary>
		/// The form's controls and handlers are non-public instance members, which GetField and
		/// GetMethods return only with NonPublic and Instance set.
		/// </summary>
		const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		FormMain Open(FormMain f = null)
		{
			// A caller passes its own form to open a hosted form, or a second form that reads the
			// settings the first one saved.
			form = f ?? new FormMain();
			form.Show();
			Pump();
			return form;
		}

		/// <summary>
		/// A name with no such field makes GetField return null, so the test then fails inside
		/// GetValue.
		/// </summary>
		T Get<T>(string name) { return (T)typeof(FormMain).GetField(name, ALL).GetValue(form); }
		object Call(string name, params object[] args)
		{
			// Methods are matched by name and parameter count only, so the first overload with
			// that many parameters is invoked; First throws when none matches.
			return typeof(FormMain).GetMethods(ALL).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);
		}
		void Click(string name)
		{
			object c = Get<object>(name);
			// Anything that is not a Button is treated as a ToolStripItem, which covers both menu
			// items and toolbar buttons.
			if (c is Button) ((Button)c).PerformClick(); else ((ToolStripItem)c).PerformClick();
			Pump();
		}
		ExpressionPlotter Plotter { get { return Get<ExpressionPlotter>("expPlotter"); } }
		string Box { get { return Get<RichTextBox>("txtExpression").Text; } set { Get<RichTextBox>("txtExpression").Text = value; } }
		CheckedListBox List { get { return Get<CheckedListBox>("listFunctions"); } }
		/// <summary>
		/// The order is StartX, EndX, StartY, EndY, so [1]-[0] is the x span and [3]-[2] is the y
		/// span.
		/// </summary>
		double[] Range { get { return new[] { Plotter.StartX, Plotter.EndX, Plotter.StartY, Plotter.EndY }; } }

		// Lets the refresh timer and the plotter's posted events run.
		static void Pump()
		{
			// Twelve rounds of DoEvents with a 10 ms sleep give the plotter about 120 ms to
			// redraw.
			for (int i = 0; i < 12; i++) { Application.DoEvents(); Thread.Sleep(10); }
		}

		// Answers the next message box with the given button.
		static void Answer(DialogResult answer)
		{
			// Call this before the click that raises the box: the modal box blocks the test
			// thread, and only this timer keeps ticking inside the modal message loop. Setting
			// DialogResult on the modal form then closes it.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal && !(f is FormMain)) { t.Stop(); f.DialogResult = answer; return; }
			};
			t.Start();
		}

		static bool HasColor(Bitmap b, Rectangle r, Color c)
		{
			for (int y = r.Top; y < r.Bottom; y++)
				for (int x = r.Left; x < r.Right; x++)
				{
					Color p = b.GetPixel(x, y);
					// Each channel may differ by up to 39, which lets antialiased or blended
					// pixels still count as the colour; alpha is not compared.
					if (Math.Abs(p.R - c.R) < 40 && Math.Abs(p.G - c.G) < 40 && Math.Abs(p.B - c.B) < 40) return true;
				}
			return false;
		}

		Bitmap Export(int w = 200, int h = 200)
		{
			Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			Plotter.Apply(b);
			return b;
		}

		[Fact]
		public void CalculatorButtonsBuildAFormulaThatEvaluates()
		{
			Open();
			// The clicks add "sin(", "pi", "/", "2", ")", "+", "2", "^", "3", and sin(pi/2)+2^3 is
			// 1+8 = 9.
			foreach (string b in new[] { "btnSin", "btnPi", "btnDivision", "btnDec2", "btnRightParenthesis", "btnPlus", "btnDec2", "btnPow", "btnDec3" })
				Click(b);
			Assert.Equal("sin(pi/2)+2^3", Box);
			Assert.Equal(9, new Expression(Box).Evaluate(0), 10);
		}

		[Fact]
		public void EqualsAddsTheFormulaAndPlotsItInItsColour()
		{
			Open();
			Click("menuFunctionsClearList");
			Box = "x";
			Click("btnEquals");
			Assert.Equal(new[] { "x" }, List.CheckedItems.Cast<string>());
			Pump();
			// x runs along the image diagonal in the first colour; the opposite diagonal is empty.
			Color c = Get<Color[]>("colors")[0];
			using (Bitmap b = Export())
			{
				// Image rows count downwards, so y=x rises from around (50,150) at the bottom left
				// to around (150,50) at the top right. The box at (50,50) sits on the other
				// diagonal.
				Assert.True(HasColor(b, new Rectangle(45, 145, 10, 10), c));
				Assert.True(HasColor(b, new Rectangle(145, 45, 10, 10), c));
				Assert.False(HasColor(b, new Rectangle(45, 45, 10, 10), c));
			}
		}

		[Fact]
		public void EnterAddsATypedFormulaAndALetterAfterADigitMultiplies()
		{
			Open();
			RichTextBox box = Get<RichTextBox>("txtExpression");
			Box = "2";
			box.SelectionStart = 1;
			// The key handler is called directly with no real keystroke. With the caret after "2",
			// typing 'x' puts a '*' in front of the letter.
			Call("txtExpression_KeyPress", box, new KeyPressEventArgs('x'));
			Assert.Equal("2*x", Box);
			// Rewriting the box for its colours leaves the caret with no selection to type over.
			Assert.Equal(0, box.SelectionLength);
			// '\r' is the Enter key, which adds the box's text to the end of the list.
			Call("txtExpression_KeyPress", box, new KeyPressEventArgs('\r'));
			Assert.Equal("2*x", List.Items[List.Items.Count - 1]);
		}

		[Fact]
		public void AnInvalidFormulaAsksAndNoKeepsItOut()
		{
			Open();
			int count = List.Items.Count;
			Box = "x+)";
			// The answer is queued before the click because the click does not return while the
			// question is open.
			Answer(DialogResult.No);
			Click("btnEquals");
			Assert.Equal(count, List.Items.Count);
			Box = "x+)";
			Answer(DialogResult.Yes);
			Click("btnEquals");
			Assert.Equal("x+)", List.Items[count]);
		}

		[Fact]
		public void ListTickRemoveExamplesAndUndo()
		{
			Open();
			Click("btnExamples");
			// The examples fill 45 entries with only "x^2" ticked; entry 0 is "pi", and selecting
			// an entry copies it into the box.
			Assert.Equal(45, List.Items.Count);
			Assert.Equal(new[] { "x^2" }, List.CheckedItems.Cast<string>());
			Click("btnCheckAll");
			Assert.Equal(45, List.CheckedItems.Count);
			List.SelectedIndex = 0;
			Assert.Equal("pi", Box);
			Click("menuRemove");
			Assert.Equal(44, List.Items.Count);
			Click("btnUndo");
			Assert.Equal(45, List.Items.Count);
			Click("btnUncheckAll");
			Assert.Empty(List.CheckedItems);
			Click("btnClearList");
			Assert.Empty(List.Items);
		}

		[Fact]
		public void ZoomPanResetAndUndoOfTheRange()
		{
			Open();
			Click("btnReset");
			double[] start = Range;
			Click("btnZoomIn");
			Assert.True(Plotter.EndX - Plotter.StartX < start[1] - start[0]);
			Assert.Equal(101, Get<MyTrackbar>("trackZoom").Value);
			Click("menuZoomOutX");
			// Take a start height H. The button zoom makes it H/1.2, and menuZoomOutX leaves y
			// alone, so H equals the current height times 1.2.
			Assert.Equal(start[3] - start[2], (Plotter.EndY - Plotter.StartY) * 1.2, 6);
			Click("btnUp");
			Assert.True(Plotter.StartY > start[2] / 1.2);
			double[] moved = Range;
			Click("btnUndo");
			// Undo must give a different range and Redo the exact moved one, so each step stores
			// the whole range.
			Assert.NotEqual(moved, Range);
			Click("btnRedo");
			Assert.Equal(moved, Range);
			Assert.Contains("X:", Get<StatusBarPanel>("rangePanel").Text);

			// The slider zooms relative to its last value, and Reset brings back the start range.
			Get<MyTrackbar>("trackZoom").Value = 110;
			// Moving the slider from 101 to 110 counts as zooming in further from the panned
			// range, not from the reset one.
			Assert.True(Plotter.EndX - Plotter.StartX < moved[1] - moved[0]);
			Click("btnReset");
			Assert.Equal(start, Range);
			// After a button zoom the slider goes on from where the button left it.
			Click("btnZoomIn");
			Get<MyTrackbar>("trackZoom").Value = 102;
			// Reset and then a button zoom leave the slider at 101, so 102 is one more step: the x
			// span is the start span / 1.2 / 1.2 = /1.44.
			Assert.Equal((start[1] - start[0]) / 1.44, Plotter.EndX - Plotter.StartX, 6);
		}

		[Fact]
		public void CursorPositionAndAspectRatio()
		{
			Open();
			Click("btnReset");
			// OnMouseMove is protected on Control and is invoked by reflection with the cursor at
			// the centre. After Reset that maps near (0,0), and the pattern allows "-0" and either
			// decimal separator.
			typeof(Control).GetMethod("OnMouseMove", ALL).Invoke(Plotter, new object[] { new MouseEventArgs(MouseButtons.None, 0, Plotter.Width / 2, Plotter.Height / 2, 0) });
			Assert.Matches(": -?0[.,]?\\d*, -?0", Get<StatusBarPanel>("cursorPanel").Text);
			Get<CheckBox>("chkMaintainAspectRatio").Checked = true;
			// With the box ticked, the y span over the x span must equal the control's height over
			// its width, to three places.
			Assert.Equal((double)Plotter.Height / Plotter.Width, (Plotter.EndY - Plotter.StartY) / (Plotter.EndX - Plotter.StartX), 3);
			// Zooming one axis gives the aspect ratio up, and the box follows.
			Click("btnZoomInY");
			Assert.False(Get<CheckBox>("chkMaintainAspectRatio").Checked);
		}

		[Fact]
		public void ViewTogglesKeepMenuAndButtonInStep()
		{
			Open();
			foreach (string n in new[] { "Grid", "Axes", "Labels", "Legend", "Derivative" })
			{
				// Each view option has a menu item, a toolbar button and a plotter property under
				// the same suffix, so one loop checks all five.
				ToolStripMenuItem menu = Get<ToolStripMenuItem>("menuView" + n);
				bool was = menu.Checked;
				Click("menuView" + n);
				Assert.Equal(!was, Get<ToolStripButton>("btnView" + n).Checked);
				Assert.Equal(!was, (bool)typeof(ExpressionPlotter).GetProperty(n).GetValue(Plotter));
			}
			Click("btnMultiplesOfPi");
			Assert.Equal(Plotter.MultiplesOfPi, Get<ToolStripMenuItem>("menuMultiplesOfPi").Checked);
		}

		[Fact]
		public void ColourStepsUndoAndDefaultValues()
		{
			Open();
			Color[] colors = Get<Color[]>("colors");
			Color first = colors[0];
			colors[0] = Color.Gold;
			// Writing into the form's own colour array records nothing; UpdateHistory with LAYOUT
			// records the step that Undo then reverses.
			Call("UpdateHistory", HisAction.LAYOUT);
			Click("menuUndo");
			Assert.Equal(first, colors[0]);
			Assert.Equal(first, Get<Button>("btnColor1").BackColor);
			Click("menuRedo");
			Assert.Equal(Color.Gold.ToArgb(), Get<Button>("btnColor1").BackColor.ToArgb());
			// Nothing left to redo: the menu item is off like the button.
			Assert.False(Get<ToolStripMenuItem>("menuRedo").Enabled);
			// Undo after two colour steps goes back to the first one, not to the start.
			colors[0] = Color.Silver;
			Call("UpdateHistory", HisAction.LAYOUT);
			Click("menuUndo");
			Assert.Equal(Color.Gold.ToArgb(), colors[0].ToArgb());

			Get<NumericUpDown>("penWidth").Value = 5;
			Click("menuDefaultValues");
			// The default values are a pen width of 2 and blue as the first colour.
			Assert.Equal(2, Get<NumericUpDown>("penWidth").Value);
			Assert.Equal(Color.Blue.ToArgb(), Get<Button>("btnColor1").BackColor.ToArgb());
		}

		[Fact]
		public void OpenAFileAddsItsFormulaAndARecentFile()
		{
			Open();
			string path = Path.Combine(Path.GetTempPath(), "graphing-test.txt");
			// The file holds an unclosed "cos(x", and the test expects the list entry to come back
			// as "cos(x)".
			File.WriteAllText(path, "cos(x\n");
			try
			{
				Call("Open", path, true);
				Assert.Equal("cos(x)", List.Items[List.Items.Count - 1]);
				Assert.True(Get<ToolStripMenuItem>("menuMRU0").Available);
				Assert.Contains("graphing-test", Get<ToolStripMenuItem>("menuMRU0").Text);
			}
			finally { File.Delete(path); }
		}

		[Fact]
		public void PrintingDrawsThePlotOnThePage()
		{
			Open();
			Box = "x";
			Click("btnEquals");
			Pump();
			// No printer here: the page is a bitmap, with margins around the graph.
			using (Bitmap b = new Bitmap(300, 300, PixelFormat.Format32bppArgb))
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				// The margin bounds run from 50 to 250 on a 300-pixel page. The box at the centre
				// lies on the plotted line, and the box at (20,270) lies outside the margins.
				PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 200, 200), new Rectangle(0, 0, 300, 300), null);
				Call("printDocument_PrintPage", Get<PrintDocument>("printDocument"), e);
				Assert.False(e.HasMorePages);
				Assert.True(HasColor(b, new Rectangle(140, 140, 20, 20), Get<Color[]>("colors")[0]));
				Assert.False(HasColor(b, new Rectangle(20, 270, 20, 20), Get<Color[]>("colors")[0]));
			}
		}

		[Fact]
		public void LanguageDockAndSettingsPersist()
		{
			Open();
			Click("menuGerman2");
			Assert.Equal(LanguageType.German, FormMain.staticVariables.languageType);
			Assert.True(Get<ToolStripMenuItem>("menuGerman").Checked);
			Assert.Equal("Datei", Get<ToolStripMenuItem>("menuFile").Text);
			// The language is stored in the settings as its integer value under "Language".
			Assert.Equal((int)LanguageType.German, FormMain.settings.GetInt32("Language", 0));
			Click("menuDockRight");
			Assert.Equal(DockStyle.Right, Get<Panel>("panelLeft").Dock);
			Box = "tan(x)";
			Click("btnEquals");
			// Closing the form must write the list, dock side and language, because the new form
			// below finds them again.
			form.Close();

			Open(new FormMain());
			Assert.Equal("tan(x)", List.Items[List.Items.Count - 1]);
			Assert.Equal(DockStyle.Right, Get<Panel>("panelLeft").Dock);
			Assert.True(Get<ToolStripMenuItem>("menuGerman").Checked);
			Click("menuEnglish");
			Click("menuDockLeft");
		}

		[Fact]
		public void HostedFormHasOkCancelAndTakesTheHostsLanguage()
		{
			// A host's StaticVariables with French makes the form start in French, and passing
			// them selects the OK/Cancel layout.
			StaticVariables host = new StaticVariables((ProgramType)78, "") { language = (int)LanguageType.French };
			Open(new FormMain(host));
			Assert.True(Get<Button>("btnOK").Visible);
			Assert.Equal(DialogResult.OK, Get<Button>("btnOK").DialogResult);
			Assert.Equal(DialogResult.Cancel, Get<Button>("btnCancel").DialogResult);
			Assert.True(Get<ToolStripMenuItem>("menuFrench").Checked);
			form.Init(LanguageType.Italian);
			Assert.True(Get<ToolStripMenuItem>("menuItalian").Checked);
		}

		[Fact]
		public void GraphFilterDrawsOntoACopyAfterTheFormClosed()
		{
			Open();
			Box = "x";
			Click("btnEquals");
			Pump();
			// The filter is taken before the form closes and must still work after the form is
			// disposed.
			Graph graph = form.Filter;
			Color c = Get<Color[]>("colors")[0];
			form.Close();
			form.Dispose();
			// A host's image has a resolution, which the filter keeps (a new libgdiplus bitmap has none).
			using (Bitmap src = MyImage.NewImage(100, 100, Color.Yellow, 96, 96))
			{
				using (Bitmap result = graph.Apply(src))
				{
					// The result gets the line near (75,25) while the top-left corner stays
					// yellow, and the source keeps yellow at (75,25), so Apply draws on a copy.
					Assert.True(HasColor(result, new Rectangle(70, 20, 10, 10), c));
					Assert.Equal(Color.Yellow.ToArgb(), result.GetPixel(20, 20).ToArgb());
					Assert.Equal(Color.Yellow.ToArgb(), src.GetPixel(75, 25).ToArgb());
				}
			}
		}
	}

	public class ExpressionTests
	{
		[Theory]
		[InlineData("1+2*3", 7)]
		[InlineData("(1+2)*3", 9)]
		[InlineData("-x^2", -4)]
		[InlineData("2^3^2", 512)]
		[InlineData("2^-1", 0.5)]
		[InlineData("8/2/2", 2)]
		[InlineData("7%3*2", 2)]
		[InlineData("10-4-3", 3)]
		[InlineData("sin(x)^2+cos(x)^2", 1)]
		[InlineData("SQRT(X*8)", 4)]
		[InlineData("log(100)+ln(e)", 3)]
		[InlineData("deg*180/pi", 1)]
		[InlineData("pow(x)", 100)]
		[InlineData("sign(-x)+abs(-x)+floor(2.5)+round(0.4)", 3)]
		[InlineData("arcsinh(sinh(x))+arctanh(tanh(1))", 3)]
		[InlineData("sec(0)+cosec(pi/2)+cot(pi/4)", 3)]
		public void PrecedenceAndFunctionsAtTwo(string text, double value)
		{
			// Every row evaluates at x=2. For example, "-x^2" gives -4, so ^ binds tighter than
			// unary minus. "2^3^2" gives 512, so ^ groups from the right as 2^9. "7%3*2" gives 2,
			// so % and * run left to right. "SQRT(X*8)" shows that names ignore case.
			Expression e = new Expression(text);
			Assert.True(e.IsValid);
			Assert.Equal(value, e.Evaluate(2), 9);
		}

		[Theory]
		[InlineData("")]
		[InlineData("(x")]
		[InlineData("x)")]
		[InlineData("x**2")]
		[InlineData("x+")]
		[InlineData("sin()")]
		[InlineData("sin x")]
		[InlineData("foo(x)")]
		[InlineData("1.2.3")]
		[InlineData("2x")]
		[InlineData("y")]
		public void UnreadableTextIsInvalid(string text)
		{
			// Implicit products such as "2x" come only from the formula box's key handler, and any
			// name other than x, like y or foo, is rejected. Every invalid text evaluates to NaN
			// instead of throwing.
			Expression e = new Expression(text);
			Assert.False(e.IsValid);
			Assert.True(double.IsNaN(e.Evaluate(1)));
		}

		[Fact]
		public void UndefinedPointsGiveNaNNotAnError()
		{
			// Square and log roots of negatives yield NaN, which sign passes on. Division by zero
			// follows floating-point rules and gives infinity rather than NaN.
			Assert.True(double.IsNaN(new Expression("sqrt(x)").Evaluate(-1)));
			Assert.True(double.IsNaN(new Expression("sign(ln(x))").Evaluate(-1)));
			Assert.True(double.IsInfinity(new Expression("1/x").Evaluate(0)));
		}
	}
}
