using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Main window. It holds one FractalSet per fractal type, keeps the controls in step with the
	/// active set, renders progressively on a timer, and handles files, favourites, printing,
	/// export and language.
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		public static StaticVariables staticVariables = new StaticVariables(ProgramType.FRACTAL, Application.StartupPath);
		public static FotoviewLibrary.StaticVariables staticPasVariables = null;

		private MostRecentFiles mostRecentFiles;
		/// <summary>
		/// Set after a file is chosen in the open dialog and cleared when that file's draw
		/// completes.
		/// </summary>
		private bool addMru;
		private FormAbout formAbout;

		private Mandelbrot mandelbrot;
		private CubicMandelbrot cubicMandelbrot;
		private QuarticMandelbrot quarticMandelbrot;
		private Julia julia;
		private Newton newton;
		private FractalType fractalType;
		private bool updating;
		private Point lastPoint;
		private bool mousedown;
		private Bitmap image;
		/// <summary>
		/// Next column for the strip renderer; 0 also means no pass has begun.
		/// </summary>
		private int left;
		private NewImageForm newImageForm;
		private Bitmap saveImg;
		private PreviewForm1 jpgForm;
		private PreviewForm2 gifForm;
		private OrganizeFavoritesForm organizeFavoritesForm;
		private FractalNameForm fractalNameForm;
		private LinearGradientForm linearGradientForm;
		private Bitmap linearGradientImg;

		/// <summary>
		/// Width of the current strip; the first tick resets it to 5.
		/// </summary>
		private int width = 10;
		private string imageFile = "";
		private int quality = 100;
		private int threshold = 128;
		private int dithering = 7;
		private string args0 = "";

		public List<Favorite> favorites = new List<Favorite>();
		/// <summary>
		/// One remembered favourite name per fractal type, indexed by (int)fractalType.
		/// </summary>
		private string[] favoritesNames = new string[] { "", "", "", "", "" };

		/// <summary>
		/// Predefined gradients in the format ReadGradient reads. Order must match gradientNames,
		/// since each menu item's Tag indexes this array.
		/// </summary>
		private string[] gradients = new string[]{"224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|224,32,0|255,255,0|0.0000|0.0526|0.1053|0.1579|0.2105|0.2632|0.3158|0.3684|0.4211|0.4737|0.5263|0.5789|0.6316|0.6842|0.7368|0.7895|0.8421|0.8947|0.9474|1.0000|20|True","128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|128,0,0|255,215,0|0.0000|0.0526|0.1053|0.1579|0.2105|0.2632|0.3158|0.3684|0.4211|0.4737|0.5263|0.5789|0.6316|0.6842|0.7368|0.7895|0.8421|0.8947|0.9474|1.0000|19|False","0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0,160$255$0,0$20$0$100$67$0$0.0000$0.0526$0.1053$0.1579$0.2105$0.2632$0.3158$0.3684$0.4211$0.4737$0.5263$0.5789$0.6316$0.6842$0.7368$0.7895$0.8421$0.8947$0.9474$1.0000$True$50$50$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$","0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0,128,255|224,224,224|0.0000|0.0526|0.1053|0.1579|0.2105|0.2632|0.3158|0.3684|0.4211|0.4737|0.5263|0.5789|0.6316|0.6842|0.7368|0.7895|0.8421|0.8947|0.9474|1.0000|20|True","49,106,197$0,0,128$255,0,0$72,209,204$255,105,180$127,255,0$155,48,28$107,112,43$30,144,255$193,56,40$50,205,50$49,106,197$219,112,147$2,40,58$124,45,35$205,133,63$160,145,81$58,119,40$249,232,20$58,119,40$0$12$0$100$67$0$0.0000$0.0526$0.1053$0.1579$0.2105$0.2632$0.3158$0.3684$0.4211$0.4737$0.5263$0.5789$0.6316$0.6842$0.7368$0.7895$0.8421$0.8947$0.9474$1.0000$False$50$50$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$100$"};

		private LanguageItem[] gradientNames = new LanguageItem[] { LanguageItem.Fire, LanguageItem.Gold, LanguageItem.Ocean, LanguageItem.Sky, LanguageItem.Colors };

		#region Controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupBoxJulia;
		private System.Windows.Forms.Label lblCY;
		private System.Windows.Forms.Label lblCX;
		private System.Windows.Forms.TextBox imaginaryCTextBox;
		private System.Windows.Forms.TextBox realCTextBox;
		private System.Windows.Forms.Label lblIterations;
		private System.Windows.Forms.GroupBox groupBoxDisplayCenter;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.TextBox txtImaginary;
		private System.Windows.Forms.TextBox txtReal;
		private System.Windows.Forms.TextBox scaleTextBox;
		private System.Windows.Forms.Label lblScale;
		private System.Windows.Forms.PictureBox picFractal;
		private System.Windows.Forms.GroupBox groupBoxParameters;
		private System.Windows.Forms.Timer timerDraw;
		private FractalControl fractalControl;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripMenuItem menuOpen;
		private System.Windows.Forms.ToolStripMenuItem menuSaveParameters;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		private System.Windows.Forms.ToolStripMenuItem menuHelp;
		private System.Windows.Forms.ToolStripMenuItem menuOrder;
		private System.Windows.Forms.ToolStripMenuItem menuRegister;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem menuAbout;
		private System.Windows.Forms.ToolStripMenuItem menuSaveImage;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuUndo;
		private System.Windows.Forms.ToolStripMenuItem menuRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem menuReset;
		private System.Windows.Forms.ToolStripMenuItem menuView;
		private System.Windows.Forms.ToolStripMenuItem menuZoomIn;
		private System.Windows.Forms.ToolStripMenuItem menuZoomOut;
		private System.Windows.Forms.PictureBox picDraw;
		private System.Windows.Forms.ToolStripMenuItem menuOptions;
		private System.Windows.Forms.ToolStripMenuItem menuPageSetup;
		private System.Windows.Forms.ToolStripMenuItem menuPrint;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem menuColors;
		private System.Windows.Forms.ToolStripMenuItem menuHue;
		private System.Windows.Forms.ToolStripMenuItem menuGradient3D;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog;
		private System.Drawing.Printing.PrintDocument printDocument;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Windows.Forms.ToolStripMenuItem menuRandomColors;
		private System.Windows.Forms.ToolStripMenuItem menuRefresh;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem menuPrintPreview;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		private System.Windows.Forms.ToolStripMenuItem menuRecentFiles;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem menuMRU0;
		private System.Windows.Forms.ToolStripMenuItem menuMRU1;
		private System.Windows.Forms.ToolStripMenuItem menuMRU2;
		private System.Windows.Forms.ToolStripMenuItem menuMRU3;
		private System.Windows.Forms.ToolStripMenuItem menuMRU4;
		private System.Windows.Forms.ToolStripMenuItem menuMRU5;
		private System.Windows.Forms.ToolStripMenuItem menuMRU6;
		private System.Windows.Forms.ToolStripMenuItem menuMRU7;
		private System.Windows.Forms.ToolStripMenuItem menuMRU8;
		private System.Windows.Forms.ToolStripMenuItem menuMRU9;
		private System.Windows.Forms.ToolStripSeparator menuClearListSeperator;
		private System.Windows.Forms.ToolStripMenuItem menuClearList;
		private System.Windows.Forms.ToolStripMenuItem menuGradient;
		private System.Windows.Forms.ToolStripMenuItem menuEditGradient;
		private System.Windows.Forms.PictureBox picGradient;
		private System.Windows.Forms.ComboBox cmbIterations;
		private System.Windows.Forms.ToolStripMenuItem menuHelpHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem menuHue3D;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem menuAddToFavorites;
		private System.Windows.Forms.ToolStripMenuItem menuOrganizeFavorites;
		private System.Windows.Forms.ToolStripSeparator menuSeparatorGradient;
		private System.Windows.Forms.ToolStripMenuItem menuOpenGradient;
		private System.Windows.Forms.ToolStripMenuItem menuPredefinedGradients;
		private System.Windows.Forms.ToolStripButton btnOpen;
		private System.Windows.Forms.ToolStripButton btnSaveParameters;
		private System.Windows.Forms.ToolStripButton btnSaveImage;
		private System.Windows.Forms.ToolStripButton btnPrint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton btnUndo;
		private System.Windows.Forms.ToolStripButton btnRedo;
		private System.Windows.Forms.ToolStripButton btnReset;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnZoomIn;
		private System.Windows.Forms.ToolStripButton btnZoomOut;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnEditGradient;
		private System.Windows.Forms.ToolStripButton btnRandomColors;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton btnAddToFavorites;
		private System.Windows.Forms.ToolStripButton btnOrganizeFavorites;
		private System.Windows.Forms.ToolStripComboBox cmbFavorites;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripDropDownButton btnType;
		private System.Windows.Forms.ToolStripMenuItem menuJulia;
		private System.Windows.Forms.ToolStripMenuItem menuMandelbrot;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton btnHelp;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem menuLanguage;
		private System.Windows.Forms.ToolStripMenuItem menuEnglish;
		private System.Windows.Forms.ToolStripMenuItem menuFrench;
		private System.Windows.Forms.ToolStripMenuItem menuGerman;
		private System.Windows.Forms.ToolStripMenuItem menuSpanish;
		private System.Windows.Forms.ToolStripMenuItem menuItalian;
		private System.Windows.Forms.ToolStripMenuItem menuPortuguese;
		private System.Windows.Forms.ToolStripMenuItem menuDutch;
		private System.Windows.Forms.ToolStripDropDownButton btnLanguage;
		private System.Windows.Forms.ToolStripMenuItem menuEnglish2;
		private System.Windows.Forms.ToolStripMenuItem menuFrench2;
		private System.Windows.Forms.ToolStripMenuItem menuGerman2;
		private System.Windows.Forms.ToolStripMenuItem menuSpanish2;
		private System.Windows.Forms.ToolStripMenuItem menuItalian2;
		private System.Windows.Forms.ToolStripMenuItem menuPortuguese2;
		private System.Windows.Forms.ToolStripMenuItem menuDutch2;
		private System.Windows.Forms.ToolStripButton btnEnterKey;
		private System.Windows.Forms.ToolStripMenuItem menuEnterKey;
		private System.Windows.Forms.ToolStripMenuItem menuNewton;
		private System.Windows.Forms.GroupBox groupBoxNewton;
		private System.Windows.Forms.ComboBox cmbA;
		private System.Windows.Forms.Label lblA;
		private System.Windows.Forms.ToolStripMenuItem menuCubicMandelbrot;
		private System.Windows.Forms.ToolStripMenuItem menuQuarticMandelbrot;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ToolStripMenuItem menuRussian;
		private System.Windows.Forms.ToolStripMenuItem menuPolish;
		private System.Windows.Forms.ToolStripMenuItem menuRussian2;
		private System.Windows.Forms.ToolStripMenuItem menuPolish2;
		#endregion

		public static Settings settings
		{
			get { return staticVariables.settings; }
		}
		public FormMain(StaticVariables sv)
		{
			staticPasVariables = sv;

			Init(null);
		}

		public FormMain(string[] args)
		{
			Init(args);
		}

		/// <summary>
		/// Public entry point: applies a language, switches type unless ft is None, and draws.
		/// Language does nothing when the language is unchanged.
		/// </summary>
		public void Init(LanguageType language, FractalType ft)
		{
			Language(language, false);

			if (ft != FractalType.None) fractalType = ft;

			Draw();
		}

		private void Init(string[] args)
		{
			try
			{
				// When constructed with FotoviewLibrary variables, the language comes from them
				// instead of the saved setting; either way it is written back.
				staticVariables.language = (staticPasVariables == null) ? settings.GetInt32("Language", 0) : staticPasVariables.language;
				settings.SetInt32("Language", staticVariables.language);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
			}

			// Registration is read into whichever variables object is in use, and the name and
			// type are copied into this tool's own.
			if (staticPasVariables == null)
				new Registration().GetRegCode(staticVariables);
			else
			{
				new Registration().GetRegCode(staticPasVariables);

				staticVariables.regName = staticPasVariables.regName;
				staticVariables.regType = staticPasVariables.regType;
			}

			try
			{
				formAbout = new FormAbout(staticVariables);
				// Shown as a start-up splash with its buttons hidden. It is closed at the end of
				// Init when constructed with FotoviewLibrary variables, or on the first idle
				// otherwise.
				formAbout.btnOK.Visible = formAbout.btnSystemInfo.Visible = false;
				formAbout.TopMost = true;

				formAbout.Show();
				formAbout.Update();
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, staticVariables);
			}

			int i;
			// Arguments are joined with single spaces, so a path the shell split at its spaces
			// becomes one path again.
			if (args != null) for (i = 0; i < args.Length; i++) args0 += ((i == 0) ? "" : " ") + args[i];
			
			InitializeComponent();

			// The Newton box sits exactly over the Julia box; GetFractalParams shows at most one
			// of them.
			groupBoxNewton.Top = groupBoxJulia.Top;
			groupBoxNewton.Left = groupBoxJulia.Left;

			// OK and Cancel appear only when constructed with FotoviewLibrary variables; the
			// designer gives them DialogResult values.
			btnOK.Visible = btnCancel.Visible = (staticPasVariables != null);

			#region Gradient Menus
			try
			{
				string name;
				ToolStripMenuItem menu;

				// gradients and gradientNames are parallel arrays. This menu and the renaming loop
				// in Language use one index for both, so the arrays must keep the same length and
				// order.
				for (i = 0; i < gradients.GetLength(0); i++)
				{
					// Math.Max keeps a negative language value from reaching LP.Text.
					name = LP.Text(Math.Max(0, staticVariables.language), gradientNames[i]);

					menu = new ToolStripMenuItem();
					menu.Name = "menu" + name;
					menu.Size = new System.Drawing.Size(118, 22);
					menu.Text = name;
					menu.Tag = i;
					menu.Click += new System.EventHandler(this.menuGradients_Click);

					menuPredefinedGradients.DropDownItems.Add(menu);
				}
			}
			catch { }
			#endregion

			try
			{
				updating = true;

				picDraw.Left = panel1.ClientRectangle.Right - picDraw.Width - 12;

				this.Text = settings.NAME_VERSION;

				fractalControl.FractalForm = this;

				mandelbrot = new Mandelbrot();
				cubicMandelbrot = new CubicMandelbrot();
				quarticMandelbrot = new QuarticMandelbrot();
				julia = new Julia();
				newton = new Newton();

				fractalType = FractalType.Mandelbrot;

				cmbIterations.Items.Clear();

				for (i = 1; i <= 10000; i++) cmbIterations.Items.Add(i.ToString());

				cmbIterations.SelectedIndex = 512 - 1;

				cmbA.Items.Clear();

				// GetFractalParams and SetFractalParams depend on this exact spacing of 0.05 from
				// 0.50.
				for (i = 0; i <= 10; i++)
				{
					float angle = 0.5f + i * 0.05f;
					cmbA.Items.Add(angle.ToString("F2"));
				}

				cmbA.SelectedIndex = 5;


				FotoviewLibrary.MostRecentFiles.LoadMruList(ref mostRecentFiles, settings);
				UpdateMRUMenu();

				LoadSettings();
				LoadFavorites();

				if (staticPasVariables == null) Language(staticVariables.languageType, true);
				else Language(staticPasVariables.languageType, true);

				// Any draw that the selection changes above started is stopped here. The first
				// real draw comes from Application_Idle or from the public Init.
				timerDraw.Enabled = false;
			}
			catch { }

			updating = false;

			if (staticPasVariables == null)
				Application.Idle += new EventHandler(Application_Idle);
			else if (formAbout != null)
			{
				formAbout.Close();
				formAbout.Dispose();
				formAbout = null;
			}
		}

		/// <summary>
		/// Runs once, on the first idle after the window handle exists. It closes the splash form,
		/// opens the command-line file or does the first draw, then unsubscribes. Removing a new
		/// delegate instance works because delegates compare by target and method.
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			try
			{
				if (this.IsHandleCreated)
				{
					if (formAbout != null)
					{
						formAbout.Close();
						formAbout.Dispose();
						formAbout = null;
					}

					if (args0.Length > 0)
					{
						this.Refresh();
						string path = args0;
						args0 = "";
						OpenParameters(path, false);
					}
					else Draw();

					Application.Idle -= new EventHandler(Application_Idle);
				}
			}
			catch { }
		}

		private void LoadSettings()
		{
			try
			{
				fractalType = (FractalType)settings.GetInt32("Fractal Type", 0);
			}
			catch
			{
				fractalType = FractalType.Mandelbrot;
			}

			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(FractalSettings));
				// Needs the five sets to exist, so LoadSettings is called only after Init
				// constructs them.
				OpenXML(serializer, mandelbrot, "Mandelbrot");
				OpenXML(serializer, cubicMandelbrot, "CubicMandelbrot");
				OpenXML(serializer, quarticMandelbrot, "QuarticMandelbrot");
				OpenXML(serializer, julia, "Julia");
				OpenXML(serializer, newton, "Newton");
			}
			catch { }
		}

		private void OpenXML(XmlSerializer serializer, FractalSet fractalSet, string key)
		{
			// Each key is read in its own try, so one unreadable entry does not stop the others
			// from loading.
			try
			{
				string xml = settings.GetString(key, "");
				if (xml != "")
				{
					// The stored string is turned back into bytes for the deserializer. An empty
					// string means nothing was stored, and the set keeps its constructed defaults.
					MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
					ms.Position = 0;

					fractalSet.ReadSettings((FractalSettings)serializer.Deserialize(ms), 0);

					ms.Dispose();
					ms = null;
				}
			}
			catch { }
		}

		private void GetFractalParams()
		{
			FractalSet filter = Filter;

			btnType.Text = FractalSet.GetName(fractalType);

			groupBoxJulia.Visible = (fractalType == FractalType.Julia);
			groupBoxNewton.Visible = (fractalType == FractalType.Newton);

			// The box shows the reciprocal of Scale rounded to a whole number, and
			// SetFractalParams inverts it again, so a Scale of 0.004 shows as 250. The rounding
			// loses precision: 0.3 shows as 3 and comes back as 0.3333.
			scaleTextBox.Text = (1 / filter.Scale).ToString("F0");
			txtReal.Text = filter.RealCenter.ToString();
			txtImaginary.Text = filter.ImgCenter.ToString();

			// The list holds 1 to 10000 at indexes 0 to 9999, hence the minus one.
			cmbIterations.SelectedIndex = Math.Max(0, filter.Iterations - 1);

			realCTextBox.Text = filter.RealC.ToString();
			imaginaryCTextBox.Text = filter.ImgC.ToString();

			// Inverse of the list built in Init, index = (A - 0.5) / 0.05 rounded, so A = 0.75
			// selects index 5. Values below 0.5 are clamped to index 0.
			cmbA.SelectedIndex = (int)Math.Max(0, Math.Round((filter.A - 0.5) / 0.05));

			this.Text = settings.NAME_VERSION + ((filter.filename == "") ? "" : " - " + filter.filename);

			UpdateUndoRedo();
			UpdateStyle();
			UpdateGradientImage();
		}

		private void SetFractalParams()
		{
			FractalSet filter = Filter;

			filter.RealC = double.Parse(realCTextBox.Text);
			filter.ImgC = double.Parse(imaginaryCTextBox.Text);

			filter.RealCenter = double.Parse(txtReal.Text);
			filter.ImgCenter = double.Parse(txtImaginary.Text);
			filter.Scale = 1 / double.Parse(scaleTextBox.Text);

			filter.Iterations = cmbIterations.SelectedIndex + 1;

			// Index i maps to 0.5 + 0.05 * i, so the 11 entries cover 0.50 to 1.00.
			filter.A = 0.5 + cmbA.SelectedIndex * 0.05;
		}

		public FractalSet Filter
		{
			get
			{
				// Every access reinitialises the Julia set when its constant is exactly 0 + 0i, so
				// that value cannot be kept for Julia even when typed in.
				if ((julia.RealC == 0) && (julia.ImgC == 0)) julia.Init();

				switch (fractalType)
				{
					case FractalType.Mandelbrot: return mandelbrot;
					case FractalType.CubicMandelbrot: return cubicMandelbrot;
					case FractalType.QuarticMandelbrot: return quarticMandelbrot;
					case FractalType.Julia: return julia;
					case FractalType.Newton: return newton;

					// An unknown type falls back to the Mandelbrot set, while fractalType itself
					// keeps the unknown value.
					default: return mandelbrot;
				}
			}
		}

		private void Save()
		{
			try
			{
				FractalSet filter = Filter;

				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Fractal Files (*.fractal)|*.fractal|All files (*.*)|*.*";
				dlg.FileName = filter.filename;

				if (dlg.ShowDialog() == DialogResult.OK && dlg.FileName != "")
				{
					this.Refresh();

					filter.SaveSettings(dlg.FileName);
					filter.filename = dlg.FileName;
					
					if (mostRecentFiles != null)
					{
						mostRecentFiles.AddMru(settings, dlg.FileName, null, false);
						UpdateMRUMenu();
					}
				}
			}
			catch { }
		}

		private void OpenParameters(bool gradientOnly)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Title = "Open Parameters";
				dlg.Filter = "Fractal Files (*.fractal)|*.fractal|All files (*.*)|*.*";

				FractalSet filter = Filter;
				dlg.FileName = filter.filename;

				if (dlg.ShowDialog() == DialogResult.OK && dlg.FileName != "")
				{
					OpenParameters(dlg.FileName, gradientOnly);
					if (!gradientOnly) addMru = true;
				}
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, staticVariables);
			}
		}

		private void OpenParameters(string path, bool gradientOnly)
		{
			try
			{
				FractalSet filter = Filter;
				FractalSettings settings = FractalSet.GetSettings(path);

				if (settings == null)
				{
					MyMsgBox.ErrorBoxOpen(this, path, staticVariables);
					return;
				}

				// Type -1 marks settings without a stored type. A nonzero constant c then means
				// Julia, otherwise Mandelbrot.
				if (settings.Type == -1)
				{
					if ((settings.RealC != 0) || (settings.ImgC != 0)) fractalType = FractalType.Julia;
					else fractalType = FractalType.Mandelbrot;
				}
				else fractalType = (FractalType) settings.Type;

				// Fetched again because fractalType may just have changed, and the set fetched
				// above may belong to the previous type.
				filter = Filter;
				
				this.Refresh();
				// Gradient-only opens pass mode 2 to ReadSettings; full opens pass mode 0.
				filter.ReadSettings(settings, gradientOnly ? 2 : 0);
				filter.filename = path;
				
				// A gradient-only open asks for a recolour, which reuses the index map when it is
				// complete and still sized to the picture box.
				Draw(true, gradientOnly);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxOpen(this, ex, path, staticVariables);
			}
		}

		private void FormMain_Resize(object sender, System.EventArgs e)
		{
		   Draw();
		}

		private void Draw()
		{
			Draw(true, false);
		}

		private void RefreshFractal()
		{
			Draw(false, false);
		}

		/// <summary>
		/// getFractalParams sets the direction: true copies the active set's values into the
		/// controls, false parses the controls into the set. useIndexMap asks for a recolour only.
		/// That is possible only when the stored index map is complete and matches the picture box
		/// size; otherwise a new map is made and the timer recomputes the whole picture.
		/// </summary>
		private void Draw(bool getFractalParams, bool useIndexMap)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// With getFractalParams false, double.Parse reads the text boxes in the current
				// culture. Text that does not parse throws, and the catch below skips the whole
				// redraw.
				if (getFractalParams) GetFractalParams();
				else SetFractalParams();

				ClearSelection();
				picFractal.Refresh();

				FractalSet filter = Filter;

				// Recolouring from a complete index map runs in one pass and goes into history at
				// once, without the timer.
				if (useIndexMap && filter.mapComplete && (filter.indexMap != null) && (filter.indexMap.Width == picFractal.Width) && (filter.indexMap.Height == picFractal.Height))
				{
					image = new Bitmap(picFractal.Width, + picFractal.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					filter.Apply(image, 0, image.Width, true, false);
					SetImage(image);
					// A recolour goes into history at once, as the timer does for a full pass.
					filter.UpdateHistory(image);

					fractalControl.Invalidate();
					
					UpdateUndoRedo();

					left = 0;
					timerDraw.Enabled = false;
				}
				else
				{
					// The old map is disposed before a new one is made at the current picture box
					// size, which the timer then fills strip by strip.
					if (filter.indexMap != null)
					{
						filter.indexMap.Dispose();
						filter.indexMap = null;
					}

					filter.indexMap = new IndexMap(picFractal.Width, picFractal.Height);

					left = 0;
					timerDraw.Enabled = true;
				}
			}
			catch { }

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// BackgroundImage holds the rendered fractal, and Image is a transparent overlay of the
		/// same size for the selection rectangle and watermark. Each replaced bitmap is disposed
		/// only after the control has been given its successor.
		/// </summary>
		private void SetImage(Bitmap bm)
		{
			if (bm == null) return;

			Image img = picFractal.BackgroundImage;
			picFractal.BackgroundImage = bm;

			if (img != null)
			{
				img.Dispose();
				img = null;
			}

			// The overlay is rebuilt only when it is missing or its size differs from the new
			// picture. It is then cleared so the watermark is redrawn.
			if ((picFractal.Image == null) || (picFractal.Image.Width != bm.Width) || (picFractal.Image.Height != bm.Height))
			{
				img = picFractal.Image;
				picFractal.Image = new Bitmap(bm.Width, bm.Height);

				if (img != null)
				{
					img.Dispose();
					img = null;
				}

				ClearSelection();
			}
		}

		private void picFractal_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The right button zooms out at once and clears mousedown, so the matching MouseUp is
			// ignored.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				mousedown = false;
				ZoomOut();
				return;
			}

			mousedown = true;
			lastPoint = new Point(e.X, e.Y);
		}

		private void picFractal_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			picFractal.Cursor = Cursors.Cross;

			if (mousedown)
			{
				// These locals shadow the left and width fields that drive the strip renderer, so
				// dragging does not disturb a draw in progress. The rectangle is normalised so a
				// drag in any direction gives positive width and height.
				int left = Math.Min(e.X, lastPoint.X);
				int top = Math.Min(e.Y, lastPoint.Y);

				int width = Math.Max(e.X, lastPoint.X) - left;
				int height = Math.Max(e.Y, lastPoint.Y) - top;

				Rectangle rect = new Rectangle(left, top, width, height);
				DrawSelection(rect);
			}
		}

		private void picFractal_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!mousedown) return;

			mousedown = false;

			try
			{
				// A release at the press point counts as a click and goes to Select at that point
				// instead of zooming.
				if ((e.X == lastPoint.X) && (e.Y == lastPoint.Y))
				{
					Filter.Select(e.X, e.Y);
					Draw();
				}
				else
				{
					int left = Math.Min(e.X, lastPoint.X);
					int right = Math.Max(e.X, lastPoint.X);
					int top = Math.Min(e.Y, lastPoint.Y);
					int bottom = Math.Max(e.Y, lastPoint.Y);

					// A drag of no more than 4 pixels in both directions only clears the
					// rectangle; a 3 × 10 drag still zooms.
					if ((Math.Abs(left - right) <= 4) && (Math.Abs(top - bottom) <= 4))
						ClearSelection();
					else
					{
						Filter.Zoom(left, top, right, bottom);
						Draw();
					}
				}
			}
			catch { }
		}

		private void DrawSelection(Rectangle ZoomRect)
		{
			if (picFractal.Image == null) return;

			Graphics g = Graphics.FromImage(picFractal.Image);
			ClearSelection(g);

			Pen pen = new Pen(Color.LightGray, 1);
			pen.DashStyle = DashStyle.Dash;
			
			g.DrawRectangle(pen, ZoomRect);
			pen.Dispose();
			pen = null;

			g.Dispose();
			g = null;

			picFractal.Refresh();
		}

		private void ClearSelection(Graphics g)
		{
			// Wiping the overlay also wipes the watermark, so it is redrawn each time while
			// regType is 0.
			g.Clear(Color.Transparent);
			if (staticVariables.regType == 0) Watermarker.Draw(g, picFractal.Image.Width, picFractal.Image.Height);
		}

		private void ClearSelection()
		{
			if (picFractal.Image == null) return;

			Graphics g = Graphics.FromImage(picFractal.Image);
			ClearSelection(g);

			g.Dispose();
			g = null;
		}

		private void Back(int count)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// The history bitmap is cloned because SetImage disposes whatever background it
				// replaces. Handing over the history bitmap itself would dispose it on the next
				// redraw.
				Bitmap bm = Filter.Back(count);
				if (bm != null) SetImage(bm.Clone() as Bitmap);

				GetFractalParams();
				fractalControl.Invalidate();
			}
			catch {}

			this.Cursor = Cursors.Default;
		}

		public void UndoRedo(int index)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// Cloned for the same reason as in Back: SetImage takes ownership and later
				// disposes it.
				Bitmap bm = Filter.GetHistory(index);
				if (bm != null) SetImage(bm.Clone() as Bitmap);

				GetFractalParams();
				fractalControl.Invalidate();
			}
			catch { }

			this.Cursor = Cursors.Default;
		}

		private void btnSaveParameters_Click(object sender, EventArgs e)
		{
			Save();
		}

		private void menuSaveParameters_Click(object sender, EventArgs e)
		{
			Save();
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			OpenParameters(false);
		}

		private void menuOpen_Click(object sender, EventArgs e)
		{
			OpenParameters(false);
		}

		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			ZoomIn();
		}

		private void ZoomIn()
		{
			try
			{
				Filter.ZoomIn();
				Draw();
			}
			catch { }
		}

		private void btnZoomOut_Click(object sender, EventArgs e)
		{
			ZoomOut();
		}

		private void ZoomOut()
		{
			try
			{
				Filter.ZoomOut();
				Draw();
			}
			catch { }
		}

		private void menuMandelbrot_Click(object sender, EventArgs e)
		{
			SetFractalDrawMode(FractalType.Mandelbrot);
		}

		private void menuCubicMandelbrot_Click(object sender, EventArgs e)
		{
			SetFractalDrawMode(FractalType.CubicMandelbrot);
		}

		private void menuQuarticMandelbrot_Click(object sender, EventArgs e)
		{
			SetFractalDrawMode(FractalType.QuarticMandelbrot);
		}

		private void menuJulia_Click(object sender, EventArgs e)
		{
			SetFractalDrawMode(FractalType.Julia);
		}

		private void menuNewton_Click(object sender, EventArgs e)
		{
			SetFractalDrawMode(FractalType.Newton);
		}

		private void SetFractalDrawMode(FractalType newDrawMode)
		{
			if (fractalType != newDrawMode)
			{
				fractalType = newDrawMode;
				Draw();
			}
		}

		private void btnDraw_Click(object sender, EventArgs e)
		{
			RefreshFractal();
		}

		/// <summary>
		/// Renders the picture progressively in vertical strips, one per tick. The first strip is 5
		/// columns wide and each later one is a column wider, up to 10, so strips start at columns
		/// 0, 5, 11, 18, 26, 35, 45, 55 and so on. The last strip is clamped to the columns that
		/// remain.
		/// </summary>
		private void timerDraw_Tick(object sender, EventArgs e)
		{
			FractalSet filter = Filter;

			try
			{
				if (left < picFractal.Width)
				{
					// On the first tick the previous picture is cloned when it has the same size.
					// Columns not yet redrawn then keep showing the old image instead of going
					// blank.
					if (left == 0)
					{
						width = 5;

						if ((picFractal.BackgroundImage != null) && (picFractal.BackgroundImage.Width == picFractal.Width) && (picFractal.BackgroundImage.Height == picFractal.Height))
							image = (Bitmap)picFractal.BackgroundImage.Clone();
						else
							image = new Bitmap(picFractal.Width, picFractal.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

						filter.Apply(image, left, Math.Min(image.Width - left, width), false, true);
						SetImage(image);
					}
					else
					{
						width = Math.Min(10, width + 1);
						filter.Apply(image, left, Math.Min(image.Width - left, width), false, true);
						picFractal.Refresh();
					}

					left += width;
				}
			}
			catch
			{
				// Any failure resets left to 0. That stops the timer below without recording
				// history or a recent-file entry.
				left = 0;
			}

			if ((left == 0) || (left >= picFractal.Width))
			{
				timerDraw.Enabled = false;

				// Only a pass that reached the right edge records history, so undo never holds a
				// partly drawn picture.
				if (left >= picFractal.Width)
				{
					filter.UpdateHistory(image);

					// addMru is set by the open dialog after OpenParameters returns. That still
					// comes before the first tick, because ticks run on the same message loop. The
					// file enters the recent list only once it has drawn completely.
					if (addMru && (mostRecentFiles != null))
					{
						mostRecentFiles.AddMru(settings, filter.filename, null, false);
						UpdateMRUMenu();
						addMru = false;
					}

					fractalControl.Invalidate();
				}

				UpdateUndoRedo();
				// left == 0 also marks that no pass is running, and the next Draw starts a fresh
				// pass from here.
				left = 0;
			}
		}

		private void UpdateUndoRedo()
		{
			FractalSet filter = Filter;

			btnUndo.Enabled = menuUndo.Enabled = (filter.hisIndex > 0);
			// Redo needs a stored entry after the current one; the bound of 99 keeps hisIndex + 1
			// at most 99.
			btnRedo.Enabled = menuRedo.Enabled = (filter.hisIndex >= 0) && (filter.hisIndex < 99) && (filter.history[filter.hisIndex + 1] != null);
		}

		private void UpdateStyle()
		{
			FractalColorMode style = Filter.Style;

			menuEditGradient.Visible = btnEditGradient.Visible = menuOpenGradient.Visible = menuSeparatorGradient.Visible = menuPredefinedGradients.Visible = picGradient.Visible = (style == FractalColorMode.Gradient) || (style == FractalColorMode.Gradient3D);

			menuGradient.Checked = (style == FractalColorMode.Gradient);
			menuGradient3D.Checked = (style == FractalColorMode.Gradient3D);
			menuHue.Checked = (style == FractalColorMode.Hue);
			menuHue3D.Checked = (style == FractalColorMode.Hue3D);
		}

		private void GetSaveImage()
		{
			try
			{
				if (newImageForm == null) newImageForm = new NewImageForm(staticVariables, new HelpDelegate(ShowHelp));

				newImageForm.Init();

				if (newImageForm.ShowDialog() != DialogResult.OK)
				{
					// Cancelling leaves saveImg null, which SaveImage, Print and the preview check
					// before going on.
					Utility.DisposeImage(ref saveImg);
					saveImg = null;
					return;
				}

				Utility.DisposeImage(ref saveImg);
				saveImg = new Bitmap(newImageForm.ImageWidth, newImageForm.ImageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				saveImg.SetResolution(newImageForm.ImageResolution, newImageForm.ImageResolution);

				this.Refresh();
				this.Cursor = Cursors.WaitCursor;

				Filter.Apply(saveImg, 0, saveImg.Width, false, false);

				// While unregistered, the watermark is drawn into the exported bitmap itself, so
				// saves, copies and prints carry it.
				if (staticVariables.regType == 0)
				{
					Graphics g = Graphics.FromImage(saveImg);
					if (staticVariables.regType == 0) Watermarker.Draw(g, saveImg.Width, saveImg.Height);
					g.Dispose();
					g = null;
				}
			}
			catch { }

			this.Cursor = Cursors.Default;
		}

		private void btnSaveImage_Click(object sender, EventArgs e)
		{
			SaveImage(false);
		}

		private void SaveImage(bool clipBoard)
		{
			this.Refresh();

			try
			{
				this.Cursor = Cursors.WaitCursor;

				GetSaveImage();

				if (saveImg == null)
				{
					this.Cursor = Cursors.Default;
					return;
				}

				if (clipBoard)
				{
					Clipboard.SetImage(saveImg);
					return;
				}

				// The extension is the text after the last dot. A name without one, or with a dot
				// only at index 0, defaults to BMP.
				int index = imageFile.LastIndexOf(".");
				string ext = (index > 0) ? imageFile.Substring(index + 1).ToUpper() : "BMP";

				saveFileDialog.FileName = imageFile;
				saveFileDialog.AddExtension = true;
				saveFileDialog.Filter = MyFilter.SaveDialogFilterSimple();
				saveFileDialog.FilterIndex = MyFilter.SaveDialogFilterIndexSimple(ext);

				this.Cursor = Cursors.Default;

				if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;
				if (saveFileDialog.FileName == "") return;

				this.Refresh();

				imageFile = saveFileDialog.FileName;
				// The format comes from the chosen file name, not the filter. JPG and GIF first
				// ask for quality settings, and cancelling that dialog cancels the save.
				index = imageFile.LastIndexOf(".");
				ext = (index > 0) ? imageFile.Substring(index + 1).ToUpper() : "BMP";

				if (ext == "JPG")
				{
					this.Refresh();
					if (!MyImage.JPGQuality(this, ref jpgForm, staticVariables, saveImg, ref quality)) return;
				}
				else if (ext == "GIF")
				{
					this.Refresh();
					if (!MyImage.GIFQuality(this, ref gifForm, staticVariables, saveImg, ref threshold, ref dithering)) return;
				}

				this.Refresh();
				this.Cursor = Cursors.WaitCursor;

				MyImage.Save(staticVariables, saveImg, imageFile, ext, quality, threshold, dithering);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxSave(this, ex, imageFile, staticVariables);
			}

			this.Cursor = Cursors.Default;
		}

		private void RandomizeColors()
		{
			FractalColorMode style = Filter.Style;
			Random random;

			// Seeded from the background image's hash code; the gradient branch below does not use
			// this generator.
			if (picFractal.BackgroundImage == null) random = new Random();
			else random = new Random(picFractal.BackgroundImage.GetHashCode());

			if ((style == FractalColorMode.Gradient) || (style == FractalColorMode.Gradient3D))
			{
				Filter.linearGradient.RandomValues();
				Filter.linearGradient.GradientType = 0;
				Filter.linearGradient.Angle = 0;
				// The colour map is rebuilt before the recolour, which reads it.
				Filter.CreateColorMap();
				Draw(true, true);
				return;
			}

			if ((style == FractalColorMode.Hue) || (style == FractalColorMode.Hue3D))
			{
				// GetHue returns degrees from 0 to 360 for a random RGB colour.
				Filter.H = Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)).GetHue();
				Draw(true, true);
			}
		}

		private void menuOrder_Click(object sender, EventArgs e)
		{
			Utility.Order(staticVariables.language);
		}

		private void menuRegister_Click(object sender, EventArgs e)
		{
			Register();
		}

		private void menuAbout_Click(object sender, EventArgs e)
		{
			try
			{
				formAbout = new FormAbout(staticVariables);
				formAbout.Loading = "";
				formAbout.ShowDialog();
				formAbout.Dispose();
				formAbout = null;
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, staticVariables);
			}
		}

		private void menuRefresh_Click(object sender, EventArgs e)
		{
			RefreshFractal();
		}

		private void menuSaveImage_Click(object sender, EventArgs e)
		{
			SaveImage(false);
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void menuUndo_Click(object sender, EventArgs e)
		{
			Back(-1);
		}

		private void btnUndo_Click(object sender, EventArgs e)
		{
			Back(-1);
		}

		private void menuRedo_Click(object sender, EventArgs e)
		{
			Back(1);
		}

		private void btnRedo_Click(object sender, EventArgs e)
		{
			Back(1);
		}

		private void menuCopy_Click(object sender, EventArgs e)
		{
			SaveImage(true);
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			SaveImage(true);
		}

		private void menuReset_Click(object sender, EventArgs e)
		{
			Filter.Init();
			Draw();
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			Filter.Init();
			Draw();
		}

		private void menuZoomIn_Click(object sender, EventArgs e)
		{
			ZoomIn();
		}

		private void menuZoomOut_Click(object sender, EventArgs e)
		{
			ZoomOut();
		}

		private void menuGradient_Click(object sender, EventArgs e)
		{
			SetStyle(FractalColorMode.Gradient);
		}

		private void menuGradient3D_Click(object sender, EventArgs e)
		{
			SetStyle(FractalColorMode.Gradient3D);
		}

		private void menuHue_Click(object sender, EventArgs e)
		{
			SetStyle(FractalColorMode.Hue);
		}

		private void menuHue3D_Click(object sender, EventArgs e)
		{
			SetStyle(FractalColorMode.Hue3D);
		}

		private void SetStyle(FractalColorMode style)
		{
			// A style change only recolours through the index map.
			if (Filter.Style != style)
			{
				Filter.Style = style;
				Draw(true, true);
			}
		}

		private void menuRandomColors_Click(object sender, EventArgs e)
		{
			RandomizeColors();
		}

		private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveSettings();
		}

		private void SaveSettings()
		{
			try
			{
				settings.SetInt32("Fractal Type", (int)fractalType);

				XmlSerializer serializer = new XmlSerializer(typeof(FractalSettings));
				// All five sets are serialized with the active type's name, each under its own
				// key, the keys LoadSettings reads.
				string name = FractalSet.GetName(fractalType);

				SaveXML(serializer, mandelbrot, name, "Mandelbrot");
				SaveXML(serializer, cubicMandelbrot, name, "CubicMandelbrot");
				SaveXML(serializer, quarticMandelbrot, name, "QuarticMandelbrot");
				SaveXML(serializer, julia, name, "Julia");
				SaveXML(serializer, newton, name, "Newton");
			}
			catch { }
		}

		private void SaveXML(XmlSerializer serializer, FractalSet fractalSet, string name, string key)
		{
			try
			{
				// Serialized to memory and read back as a string because the settings store holds
				// strings.
				MemoryStream ms = new MemoryStream();
				serializer.Serialize(ms, fractalSet.CreateSettings(name));
				ms.Position = 0;

				StreamReader reader = new StreamReader(ms);
				string xml = reader.ReadToEnd();
				settings.SetString(key, xml);

				reader.Close();
				reader.Dispose();
				ms.Dispose();
			}
			catch { }
		}

		private void menuEnterKey_Click(object sender, EventArgs e)
		{
			Register();
		}

		private void btnEnterKey_Click(object sender, EventArgs e)
		{
			Register();
		}

		private void Register()
		{
			try
			{
				FormSignUp form = new FormSignUp(staticVariables);
				form.ShowDialog();

				// A language picked in the sign-up form is applied to this form as well.
				if (form.language != staticVariables.language) Language(LP.GetLanguageType(form.language), false);
				// Redrawing after registration rebuilds the overlay through ClearSelection, which
				// leaves out the watermark once regType is nonzero.
				if (staticVariables.regType != 0) RefreshFractal();

				form.Dispose();
				form = null;
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
			}
		}

		private void FormMain_Shown(object sender, EventArgs e)
		{
			picFractal.Focus();

			// While unregistered, the registration name is cleared and the sign-up form opens on
			// every start.
			if (staticVariables.regType == 0)
			{
				staticVariables.regName = "";
				Register();
			}
		}

		private void menuPageSetup_Click(object sender, EventArgs e)
		{
			try
			{
				pageSetupDialog.Document = printDocument;
				pageSetupDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, LanguageItem.ErrorPrinting, staticVariables);
			}
		}

		private void menuPrintPreview_Click(object sender, EventArgs e)
		{
			try
			{
				GetSaveImage();
				if (saveImg == null) return;

				printPreviewDialog.Icon = FotoviewLibrary.Settings.ICON_PRINT_PREVIEW;
				printPreviewDialog.Document = printDocument;
				printPreviewDialog.SetBounds(0, 0, 800, 600);
				printDocument.PrintController = new PreviewPrintController();
				printPreviewDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, LanguageItem.ErrorPrinting, staticVariables);
			}
		}

		private void menuPrint_Click(object sender, EventArgs e)
		{
			Print();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			Print();
		}

		private void Print()
		{
			try
			{
				GetSaveImage();
				if (saveImg == null) return;

				printDialog.Document = printDocument;
				printDialog.UseEXDialog = true;

				DialogResult result = printDialog.ShowDialog();
				printDocument.PrintController = new StandardPrintController();
				// Print raises PrintPage, which draws saveImg.
				if (result == DialogResult.OK) printDocument.Print();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, settings.NAME_VERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			this.Cursor = Cursors.Default;
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			e.HasMorePages = false;

			try
			{
				Graphics g = e.Graphics;
				Rectangle margins = e.MarginBounds;

				// Image size in hundredths of an inch, the unit of MarginBounds, so 3000 pixels at
				// 300 dpi gives 1000, ten inches. An image larger than the margins in either
				// direction is shrunk by one ratio to keep its aspect. For example, 1000 × 500
				// into 650 × 900 gives 0.65 and 650 × 325. Smaller images print at natural size
				// and are never enlarged.
				float w = saveImg.Width / saveImg.HorizontalResolution * 100;
				float h = saveImg.Height / saveImg.VerticalResolution * 100;

				if ((w > margins.Width) || (h > margins.Height))
				{
					float ratio = Math.Min(margins.Width / w, margins.Height / h);
					w = ratio * w;
					h = ratio * h;
				}

				Rectangle rect = new Rectangle(margins.Left, margins.Top, (int)w, (int)h);
				g.DrawImage(saveImg, rect);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, settings.NAME_VERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void panel1_Resize(object sender, EventArgs e)
		{
			picDraw.Left = panel1.ClientRectangle.Right - picDraw.Width - 12;
		}

		private void menuMRU0_Click(object sender, EventArgs e)
		{
			OpenRecentFile(0);
		}

		private void menuMRU1_Click(object sender, EventArgs e)
		{
			OpenRecentFile(1);
		}

		private void menuMRU2_Click(object sender, EventArgs e)
		{
			OpenRecentFile(2);
		}

		private void menuMRU3_Click(object sender, EventArgs e)
		{
			OpenRecentFile(3);
		}

		private void menuMRU4_Click(object sender, EventArgs e)
		{
			OpenRecentFile(4);
		}

		private void menuMRU5_Click(object sender, EventArgs e)
		{
			OpenRecentFile(5);
		}

		private void menuMRU6_Click(object sender, EventArgs e)
		{
			OpenRecentFile(6);
		}

		private void menuMRU7_Click(object sender, EventArgs e)
		{
			OpenRecentFile(7);
		}

		private void menuMRU8_Click(object sender, EventArgs e)
		{
			OpenRecentFile(8);
		}

		private void menuMRU9_Click(object sender, EventArgs e)
		{
			OpenRecentFile(9);
		}

		private void menuClearList_Click(object sender, EventArgs e)
		{
			if (mostRecentFiles == null) return;

			if (MyMsgBox.AskYesNo(this, LP.Text(staticVariables.language, LanguageItem.ClearListQuestion), staticVariables) == DialogResult.Yes)
			{
				mostRecentFiles.ClearMru(settings);
				UpdateMRUMenu();
			}
		}

		private void OpenRecentFile(int index)
		{
			try
			{
				this.Refresh();
				this.Cursor = Cursors.WaitCursor;

				if (mostRecentFiles == null) return;

				// Menu item 0 shows the last entry of the file list: with 4 entries, item 0 opens
				// entry 3 and item 3 opens entry 0.
				string path = mostRecentFiles.GetFileList()[mostRecentFiles.Count - 1 - index].FileName;

				try
				{
					OpenParameters(path, false);
				}
				catch (Exception ex)
				{
					MyMsgBox.ErrorBoxOpen(this, ex, path, staticVariables);
					if (mostRecentFiles != null) mostRecentFiles.RemoveMru(settings, path);
					UpdateMRUMenu();
				}
			}
			catch { }

			this.Cursor = Cursors.Default;
		}

		private void UpdateMRUMenu()
		{
			try
			{
				if (mostRecentFiles == null) FotoviewLibrary.MostRecentFiles.LoadMruList(ref mostRecentFiles, settings);

				// Clear List and its separator appear only when the list has entries.
				menuClearList.Visible = menuClearListSeperator.Visible = (mostRecentFiles.Count > 0);

				mostRecentFiles.UpdateMRUMenuItem(menuMRU0, 0);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU1, 1);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU2, 2);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU3, 3);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU4, 4);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU5, 5);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU6, 6);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU7, 7);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU8, 8);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU9, 9);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
			}
		}

		private void picGradient_Click(object sender, EventArgs e)
		{
			EditGradient();
		}

		private void menuEditGradient_Click(object sender, EventArgs e)
		{
			EditGradient();
		}

		private void btnEditGradient_Click(object sender, EventArgs e)
		{
			EditGradient();
		}

		private void EditGradient()
		{
			try
			{
				this.Refresh();
				this.Cursor = Cursors.WaitCursor;

				if (linearGradientForm == null) linearGradientForm = new LinearGradientForm();
				linearGradientForm.Init(staticVariables, new HelpDelegate(ShowHelp));

				// The dialog edits a clone, so Cancel leaves the active gradient untouched; the
				// clone replaces it only on OK.
				MCGradient gradient = (MCGradient)Filter.linearGradient.Clone();
				gradient.info.previewSingle = true;
				linearGradientForm.Filter = gradient;

				// The preview bitmap is made once and reused each time the dialog opens.
				if (linearGradientImg == null) linearGradientImg = MyImage.NewImage(1024, 768, Color.White, 180, 180);
				linearGradientForm.Image = linearGradientImg;

				if (linearGradientForm.ShowDialog() == DialogResult.OK)
				{
					this.Cursor = Cursors.Default;

					Filter.linearGradient = gradient;
					Filter.CreateColorMap();
					Draw(true, true);
				}
			}
			catch { }

			this.Cursor = Cursors.Default;
		}

		private void UpdateGradientImage()
		{
			try
			{
				// The bitmap is made with the box's height and width in swapped order and turned
				// 90 degrees after drawing. A 20 × 482 box thus gets a gradient drawn 482 × 20
				// that ends up 20 × 482.
				Bitmap bm = MyImage.NewImage(picGradient.Height, picGradient.Width, 180, 180);
				Graphics g = Graphics.FromImage(bm);
				Filter.linearGradient.Draw(g, new RectangleF(0, 0, bm.Width, bm.Height));
				g.Dispose();
				g = null;

				bm.RotateFlip(RotateFlipType.Rotate90FlipNone);

				Image img = picGradient.Image;
				picGradient.Image = bm;

				if (img != null)
				{
					img.Dispose();
					img = null;
				}
			}
			catch { }
		}

		private void menuOpenGradient_Click(object sender, EventArgs e)
		{
			OpenParameters(true);
		}

		private void menuGradients_Click(object sender, EventArgs e)
		{
			try
			{
				// Tag holds the index into gradients given when the menu was built in Init.
				Filter.ReadGradient(gradients[(int)((ToolStripMenuItem)sender).Tag]);
				Draw(true, true);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
			}
		}

		private void btnRandomColors_Click(object sender, EventArgs e)
		{
			RandomizeColors();
		}

		private void cmbIterations_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any list change reads every control back into the active set and redraws.
			RefreshFractal();
		}

		private void menuHelpHelp_Click(object sender, EventArgs e)
		{
			ShowHelp(EffectType.Main);
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			ShowHelp(EffectType.Main);
		}

		public static void ShowHelp(EffectType effectType = EffectType.Main)
		{
			Utility.StartProcess(Application.StartupPath + "\\Fractals\\Help\\help" + staticVariables.language + ".htm");
		}

		private static int CompareTo(Favorite x, Favorite y)
		{
			return x.settings.Name.CompareTo(y.settings.Name);
		}

		private string FavoritesPath
		{
			get { return Application.StartupPath + "\\Fractals\\Favorites"; }
		}

		private void LoadFavorites()
		{
			try
			{
				cmbFavorites.Items.Clear();
				cmbFavorites.Items.Add("");

				FileInfo[] files;
				string path = FavoritesPath;

				if (!Directory.Exists(path))
				{
					cmbFavorites.SelectedIndex = 0;
					return;
				}

				DirectoryInfo dir = new DirectoryInfo(path);
				files = dir.GetFiles("*.fractal");
				dir = null;

				favorites.Clear();

				for (int i = 0; i < files.Length; i++)
				{
					FractalSettings fs = FractalSet.GetSettings(files[i].FullName);
					if (fs != null) favorites.Add(new Favorite(fs, files[i].FullName));
				}

				// Sorted before the combo is filled, so combo order and list order stay aligned
				// for the index arithmetic in cmbFavorites_SelectedIndexChanged.
				favorites.Sort(new Comparison<Favorite>(CompareTo));

				for (int i = 0; i < favorites.Count; i++) cmbFavorites.Items.Add(favorites[i].settings.Name);

				cmbFavorites.SelectedIndex = 0;
			}
			catch { }
		}

		private void cmbFavorites_SelectedIndexChanged(object sender, EventArgs e)
		{
			// LoadFavorites sets SelectedIndex during Init while updating is true; this keeps that
			// from loading a favourite at start-up.
			if (updating) return;

			picFractal.Focus();
			this.Refresh();

			// Combo entry 0 is the blank placeholder, so combo index n shows favorites[n - 1].
			int index = cmbFavorites.SelectedIndex - 1;

			if (index >= 0)
			{
				FractalSettings fs = favorites[index].settings;
				if (fs == null) return;

				if (fs.Type == -1)
				{
					if ((fs.RealC != 0) || (fs.ImgC != 0)) fractalType = FractalType.Julia;
					else fractalType = FractalType.Mandelbrot;
				}
				else fractalType = (FractalType)fs.Type;

				// Favourites are read with mode 1; Draw then copies the loaded values back to the
				// controls.
				Filter.ReadSettings(fs, 1);
				Draw();
			}
		}

		private void btnAddToFavorites_Click(object sender, EventArgs e)
		{
			AddToFavorites();
		}

		private void menuAddToFavorites_Click(object sender, EventArgs e)
		{
			AddToFavorites();
		}

		private void AddToFavorites()
		{
			try
			{
				if (!Directory.Exists(FavoritesPath)) Directory.CreateDirectory(FavoritesPath);

				if (fractalNameForm == null) fractalNameForm = new FractalNameForm();
				fractalNameForm.Init(staticVariables.language);

				int type = (int)fractalType;
				// favoritesNames holds one remembered name per fractal type, indexed by the enum
				// value, so that value must be below 5. An empty slot starts from the type's
				// display name.
				if (favoritesNames[type] == "") favoritesNames[type] = FractalSet.GetName(fractalType);

				fractalNameForm.FractalName = favoritesNames[type];

				if (fractalNameForm.ShowDialog() == DialogResult.OK)
				{
					favoritesNames[type] = fractalNameForm.FractalName;

					// A new GUID names each file, so equal display names never overwrite one
					// another; the display name is stored inside the file.
					string path = FavoritesPath + "\\" + Guid.NewGuid().ToString() + ".fractal";
					Filter.SaveSettings(path, favoritesNames[type]);

					LoadFavorites();
				}
			}
			catch { }
		}

		private void btnOrganizeFavorites_Click(object sender, EventArgs e)
		{
			OrganizeFavorites();
		}

		private void menuOrganizeFavorites_Click(object sender, EventArgs e)
		{
			OrganizeFavorites();
		}

		private void OrganizeFavorites()
		{
			try
			{
				if (organizeFavoritesForm == null) organizeFavoritesForm = new OrganizeFavoritesForm();
				organizeFavoritesForm.Init(staticVariables.language);

				organizeFavoritesForm.listFavorites.Items.Clear();
				for (int i = 0; i < favorites.Count; i++) organizeFavoritesForm.listFavorites.Items.Add(favorites[i].settings.Name);

				if (organizeFavoritesForm.ShowDialog() == DialogResult.OK)
				{
					bool deleted = false;

					// Matching is by display name, and the break means each checked item deletes
					// only the first favourite with that name in sorted order.
					for (int i = 0; i < organizeFavoritesForm.listFavorites.CheckedItems.Count; i++)
					{
						for (int j = 0; j < favorites.Count; j++)
						{
							if (organizeFavoritesForm.listFavorites.CheckedItems[i].ToString() == favorites[j].settings.Name)
							{
								File.Delete(favorites[j].path);
								deleted = true;
								break;
							}
						}
					}

					if (deleted) LoadFavorites();
				}
			}
			catch { }
		}

		private void menuEnglish_Click(object sender, EventArgs e)
		{
			Language(LanguageType.English, true);
		}

		private void menuFrench_Click(object sender, EventArgs e)
		{
			Language(LanguageType.French, true);
		}

		private void menuGerman_Click(object sender, EventArgs e)
		{
			Language(LanguageType.German, true);
		}

		private void menuSpanish_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Spanish, true);
		}

		private void menuItalian_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Italian, true);
		}

		private void menuPortuguese_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Portuguese, true);
		}

		private void menuRussian_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Russian, true);
		}

		private void menuDutch_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Dutch, true);
		}

		private void menuPolish_Click(object sender, EventArgs e)
		{
			Language(LanguageType.Polish, true);
		}

		private void Language(LanguageType lang, bool firstTime)
		{
			try
			{
				// firstTime forces a full relabel even when the language is unchanged.
				if ((staticVariables.languageType == lang) && !firstTime) return;

				staticVariables.languageType = lang;

				if (staticVariables.languageType == LanguageType.German) btnLanguage.Image = menuGerman.Image;
				else if (staticVariables.languageType == LanguageType.French) btnLanguage.Image = menuFrench.Image;
				else if (staticVariables.languageType == LanguageType.Spanish) btnLanguage.Image = menuSpanish.Image;
				else if (staticVariables.languageType == LanguageType.Italian) btnLanguage.Image = menuItalian.Image;
				else if (staticVariables.languageType == LanguageType.Portuguese) btnLanguage.Image = menuPortuguese.Image;
				else if (staticVariables.languageType == LanguageType.Dutch) btnLanguage.Image = menuDutch.Image;
				else if (staticVariables.languageType == LanguageType.Russian) btnLanguage.Image = menuRussian.Image;
				else if (staticVariables.languageType == LanguageType.Polish) btnLanguage.Image = menuPolish.Image;
				else btnLanguage.Image = menuEnglish.Image;

				menuEnglish.Checked = (staticVariables.languageType == LanguageType.English);
				menuDutch.Checked = (staticVariables.languageType == LanguageType.Dutch);
				menuGerman.Checked = (staticVariables.languageType == LanguageType.German);
				menuFrench.Checked = (staticVariables.languageType == LanguageType.French);
				menuSpanish.Checked = (staticVariables.languageType == LanguageType.Spanish);
				menuPortuguese.Checked = (staticVariables.languageType == LanguageType.Portuguese);
				menuItalian.Checked = (staticVariables.languageType == LanguageType.Italian);
				menuRussian.Checked = (staticVariables.languageType == LanguageType.Russian);
				menuPolish.Checked = (staticVariables.languageType == LanguageType.Polish);

				this.Refresh();
				this.Cursor = Cursors.WaitCursor;

				settings.SetInt32("Language", staticVariables.language);

				LP lp = new LP(staticVariables.language);

				menuFile.Text = lp.MenuName(EffectType.File);
				menuOpen.Text = lp.Name(EffectType.Open);
				menuSaveParameters.Text = lp.MenuName(EffectType.SaveParameters);
				menuSaveImage.Text = lp.MenuName(EffectType.SaveImage);
				menuPageSetup.Text = lp.MenuName(EffectType.PageSetup);
				menuPrint.Text = lp.MenuName(EffectType.Print);
				menuPrintPreview.Text = lp.MenuName(EffectType.PrintPreview);
				menuRecentFiles.Text = lp.MenuName(EffectType.RecentFiles);
				menuClearList.Text = lp.MenuName(EffectType.ClearList);
				menuExit.Text = lp.MenuName(EffectType.Exit);

				btnOpen.ToolTipText = lp.Name(EffectType.Open);
				btnSaveParameters.ToolTipText = lp.Name(EffectType.Save);
				btnSaveImage.ToolTipText = lp.Name(EffectType.SaveImage);
				btnPrint.ToolTipText = lp.Name(EffectType.Print);

				menuEdit.Text = lp.MenuName(EffectType.Edit);
				menuUndo.Text = lp.MenuName(EffectType.Undo);
				menuRedo.Text = lp.MenuName(EffectType.Redo);
				menuCopy.Text = lp.MenuName(EffectType.Copy);
				menuReset.Text = lp.MenuName(EffectType.Reset);

				btnUndo.ToolTipText = lp.Name(EffectType.Undo);
				btnRedo.ToolTipText = lp.Name(EffectType.Redo);
				btnCopy.ToolTipText = lp.Name(EffectType.Copy);
				btnReset.ToolTipText = lp.Name(EffectType.Reset);

				menuView.Text = lp.MenuName(EffectType.View);
				menuZoomIn.Text = lp.MenuName(EffectType.ZoomIn);
				menuZoomOut.Text = lp.MenuName(EffectType.ZoomOut);
				menuRefresh.Text = lp.MenuName(EffectType.Refresh);

				btnZoomIn.ToolTipText = lp.Name(EffectType.ZoomIn);
				btnZoomOut.ToolTipText = lp.Name(EffectType.ZoomOut);

				menuOptions.Text = lp.MenuName(EffectType.Options);
				menuColors.Text = lp.MenuName(EffectType.Colors);
				menuGradient.Text = lp.MenuName(EffectType.Gradient);
				menuGradient3D.Text = lp.MenuName(EffectType.Gradient) + " 3D";
				menuHue.Text = lp.MenuName(EffectType.HueVariation);
				menuHue3D.Text = lp.MenuName(EffectType.HueVariation) + " 3D";
				menuRandomColors.Text = lp.MenuName(EffectType.RandomizeColors);
				menuPredefinedGradients.Text = lp.MenuName(EffectType.PredefinedGradients);
				menuEditGradient.Text = lp.MenuName(EffectType.EditGradient);
				menuOpenGradient.Text = lp.MenuName(EffectType.OpenGradient);
				menuAddToFavorites.Text = lp.MenuName(EffectType.AddToFavorites);
				menuOrganizeFavorites.Text = lp.MenuName(EffectType.OrganizeFavorites);

				btnRandomColors.ToolTipText = lp.MenuName(EffectType.RandomizeColors);
				btnEditGradient.ToolTipText = lp.MenuName(EffectType.EditGradient);
				btnAddToFavorites.ToolTipText = lp.MenuName(EffectType.AddToFavorites);
				btnOrganizeFavorites.ToolTipText = lp.MenuName(EffectType.OrganizeFavorites);

				try
				{
					for (int i = 0; i < menuPredefinedGradients.DropDownItems.Count; i++)
					{
						ToolStripMenuItem menu = (ToolStripMenuItem)menuPredefinedGradients.DropDownItems[i];
						menu.Text = lp.Text(gradientNames[i]);
					}
				}
				catch (Exception ex)
				{
					MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
				}

				menuHelp.Text = lp.MenuName(EffectType.Help);
				menuHelpHelp.Text = lp.MenuName(EffectType.Help);
				menuLanguage.Text = lp.MenuName(EffectType.Language);
				menuEnglish.Text = menuEnglish2.Text = lp.MenuName(EffectType.English);
				menuGerman.Text = menuGerman2.Text = lp.MenuName(EffectType.German);
				menuFrench.Text = menuFrench2.Text = lp.MenuName(EffectType.French);
				menuSpanish.Text = menuSpanish2.Text = lp.MenuName(EffectType.Spanish);
				menuItalian.Text = menuItalian2.Text = lp.MenuName(EffectType.Italian);
				menuPortuguese.Text = menuPortuguese2.Text = lp.MenuName(EffectType.Portuguese);
				menuDutch.Text = menuDutch2.Text = lp.MenuName(EffectType.Dutch);
				menuOrder.Text = lp.MenuName(EffectType.Order);
				menuEnterKey.Text = lp.MenuName(EffectType.EnterKey);
				menuAbout.Text = lp.MenuName(EffectType.About);

				btnHelp.ToolTipText = lp.Name(EffectType.Help);
				btnEnterKey.ToolTipText = lp.Name(EffectType.EnterKey);

				groupBoxDisplayCenter.Text = lp.Text(LanguageItem.DisplayCenter);
				groupBoxParameters.Text = lp.Text(LanguageItem.Parameters);
				groupBoxJulia.Text = lp.Text(LanguageItem.CForJuliaSet);
				groupBoxNewton.Text = lp.Text(LanguageItem.AForNewtonSet);
				lblIterations.Text = lp.Text(LanguageItem.Iterations);
				lblScale.Text = lp.Text(LanguageItem.Scale);
				btnCancel.Text = lp.Text(LanguageItem.Cancel);

				menuMandelbrot.Text = FractalSet.GetName(FractalType.Mandelbrot);
				menuCubicMandelbrot.Text = FractalSet.GetName(FractalType.CubicMandelbrot);
				menuQuarticMandelbrot.Text = FractalSet.GetName(FractalType.QuarticMandelbrot);
				menuJulia.Text = FractalSet.GetName(FractalType.Julia);
				menuNewton.Text = FractalSet.GetName(FractalType.Newton);
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBox(this, ex, staticVariables);
			}

			this.Cursor = Cursors.Default;
		}

		private void cmbA_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshFractal();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBoxNewton = new System.Windows.Forms.GroupBox();
			this.cmbA = new System.Windows.Forms.ComboBox();
			this.lblA = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.picDraw = new System.Windows.Forms.PictureBox();
			this.groupBoxParameters = new System.Windows.Forms.GroupBox();
			this.cmbIterations = new System.Windows.Forms.ComboBox();
			this.lblIterations = new System.Windows.Forms.Label();
			this.scaleTextBox = new System.Windows.Forms.TextBox();
			this.lblScale = new System.Windows.Forms.Label();
			this.groupBoxJulia = new System.Windows.Forms.GroupBox();
			this.lblCY = new System.Windows.Forms.Label();
			this.lblCX = new System.Windows.Forms.Label();
			this.imaginaryCTextBox = new System.Windows.Forms.TextBox();
			this.realCTextBox = new System.Windows.Forms.TextBox();
			this.groupBoxDisplayCenter = new System.Windows.Forms.GroupBox();
			this.lblY = new System.Windows.Forms.Label();
			this.lblX = new System.Windows.Forms.Label();
			this.txtImaginary = new System.Windows.Forms.TextBox();
			this.txtReal = new System.Windows.Forms.TextBox();
			this.picFractal = new System.Windows.Forms.PictureBox();
			this.timerDraw = new System.Windows.Forms.Timer(this.components);
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSaveParameters = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSaveImage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuPageSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU0 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU4 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU5 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU6 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU7 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU8 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMRU9 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuClearListSeperator = new System.Windows.Forms.ToolStripSeparator();
			this.menuClearList = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.menuReset = new System.Windows.Forms.ToolStripMenuItem();
			this.menuView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.menuZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuColors = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGradient = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGradient3D = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuHue = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHue3D = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRandomColors = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparatorGradient = new System.Windows.Forms.ToolStripSeparator();
			this.menuPredefinedGradients = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditGradient = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpenGradient = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddToFavorites = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOrganizeFavorites = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuLanguage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEnglish = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFrench = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGerman = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSpanish = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItalian = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPortuguese = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDutch = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRussian = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPolish = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEnterKey = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRegister = new System.Windows.Forms.ToolStripMenuItem();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.picGradient = new System.Windows.Forms.PictureBox();
			this.btnOpen = new System.Windows.Forms.ToolStripButton();
			this.btnSaveParameters = new System.Windows.Forms.ToolStripButton();
			this.btnSaveImage = new System.Windows.Forms.ToolStripButton();
			this.btnPrint = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.btnUndo = new System.Windows.Forms.ToolStripButton();
			this.btnRedo = new System.Windows.Forms.ToolStripButton();
			this.btnReset = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
			this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnEditGradient = new System.Windows.Forms.ToolStripButton();
			this.btnRandomColors = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.btnAddToFavorites = new System.Windows.Forms.ToolStripButton();
			this.btnOrganizeFavorites = new System.Windows.Forms.ToolStripButton();
			this.cmbFavorites = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnType = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuMandelbrot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuCubicMandelbrot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuQuarticMandelbrot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuJulia = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNewton = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.btnHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.btnLanguage = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuEnglish2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFrench2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGerman2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSpanish2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItalian2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPortuguese2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDutch2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRussian2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPolish2 = new System.Windows.Forms.ToolStripMenuItem();
			this.btnEnterKey = new System.Windows.Forms.ToolStripButton();
			this.fractalControl = new FractalControl();
			this.panel1.SuspendLayout();
			this.groupBoxNewton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picDraw)).BeginInit();
			this.groupBoxParameters.SuspendLayout();
			this.groupBoxJulia.SuspendLayout();
			this.groupBoxDisplayCenter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFractal)).BeginInit();
			this.menuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picGradient)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.groupBoxNewton);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.picDraw);
			this.panel1.Controls.Add(this.groupBoxParameters);
			this.panel1.Controls.Add(this.groupBoxJulia);
			this.panel1.Controls.Add(this.groupBoxDisplayCenter);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 531);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(892, 110);
			this.panel1.TabIndex = 11;
			this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
			// 
			// groupBoxNewton
			// 
			this.groupBoxNewton.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxNewton.Controls.Add(this.cmbA);
			this.groupBoxNewton.Controls.Add(this.lblA);
			this.groupBoxNewton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxNewton.ForeColor = System.Drawing.Color.FromArgb(0, 128, 255);
			this.groupBoxNewton.Location = new System.Drawing.Point(720, 8);
			this.groupBoxNewton.Name = "groupBoxNewton";
			this.groupBoxNewton.Size = new System.Drawing.Size(224, 88);
			this.groupBoxNewton.TabIndex = 21;
			this.groupBoxNewton.TabStop = false;
			this.groupBoxNewton.Text = "A for Newton Set";
			// 
			// cmbA
			// 
			this.cmbA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbA.FormattingEnabled = true;
			this.cmbA.Location = new System.Drawing.Point(148, 24);
			this.cmbA.MaxDropDownItems = 20;
			this.cmbA.Name = "cmbA";
			this.cmbA.Size = new System.Drawing.Size(64, 21);
			this.cmbA.TabIndex = 19;
			this.cmbA.SelectedIndexChanged += new System.EventHandler(this.cmbA_SelectedIndexChanged);
			// 
			// lblA
			// 
			this.lblA.AutoSize = true;
			this.lblA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblA.ForeColor = System.Drawing.Color.White;
			this.lblA.Location = new System.Drawing.Point(8, 28);
			this.lblA.Name = "lblA";
			this.lblA.Size = new System.Drawing.Size(13, 13);
			this.lblA.TabIndex = 2;
			this.lblA.Text = "a";
			this.lblA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.Color.White;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(780, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 24;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.BackColor = System.Drawing.Color.White;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(780, 44);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 23);
			this.btnOK.TabIndex = 23;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = false;
			// 
			// picDraw
			// 
			this.picDraw.BackColor = System.Drawing.Color.Transparent;
			this.picDraw.Image = ((System.Drawing.Image)(resources.GetObject("picDraw.Image")));
			this.picDraw.Location = new System.Drawing.Point(864, 12);
			this.picDraw.Name = "picDraw";
			this.picDraw.Size = new System.Drawing.Size(16, 16);
			this.picDraw.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDraw.TabIndex = 22;
			this.picDraw.TabStop = false;
			this.picDraw.Click += new System.EventHandler(this.btnDraw_Click);
			// 
			// groupBoxParameters
			// 
			this.groupBoxParameters.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxParameters.Controls.Add(this.cmbIterations);
			this.groupBoxParameters.Controls.Add(this.lblIterations);
			this.groupBoxParameters.Controls.Add(this.scaleTextBox);
			this.groupBoxParameters.Controls.Add(this.lblScale);
			this.groupBoxParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxParameters.ForeColor = System.Drawing.Color.FromArgb(0, 128, 255);
			this.groupBoxParameters.Location = new System.Drawing.Point(248, 8);
			this.groupBoxParameters.Name = "groupBoxParameters";
			this.groupBoxParameters.Size = new System.Drawing.Size(224, 88);
			this.groupBoxParameters.TabIndex = 21;
			this.groupBoxParameters.TabStop = false;
			this.groupBoxParameters.Text = "Parameters";
			// 
			// cmbIterations
			// 
			this.cmbIterations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbIterations.FormattingEnabled = true;
			this.cmbIterations.Location = new System.Drawing.Point(72, 24);
			this.cmbIterations.MaxDropDownItems = 20;
			this.cmbIterations.Name = "cmbIterations";
			this.cmbIterations.Size = new System.Drawing.Size(64, 21);
			this.cmbIterations.TabIndex = 18;
			this.cmbIterations.SelectedIndexChanged += new System.EventHandler(this.cmbIterations_SelectedIndexChanged);
			// 
			// lblIterations
			// 
			this.lblIterations.AutoSize = true;
			this.lblIterations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblIterations.ForeColor = System.Drawing.Color.White;
			this.lblIterations.Location = new System.Drawing.Point(8, 28);
			this.lblIterations.Name = "lblIterations";
			this.lblIterations.Size = new System.Drawing.Size(50, 13);
			this.lblIterations.TabIndex = 15;
			this.lblIterations.Text = "Iterations";
			// 
			// scaleTextBox
			// 
			this.scaleTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.scaleTextBox.Location = new System.Drawing.Point(72, 56);
			this.scaleTextBox.Name = "scaleTextBox";
			this.scaleTextBox.Size = new System.Drawing.Size(140, 20);
			this.scaleTextBox.TabIndex = 3;
			// 
			// lblScale
			// 
			this.lblScale.AutoSize = true;
			this.lblScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblScale.ForeColor = System.Drawing.Color.White;
			this.lblScale.Location = new System.Drawing.Point(8, 60);
			this.lblScale.Name = "lblScale";
			this.lblScale.Size = new System.Drawing.Size(34, 13);
			this.lblScale.TabIndex = 17;
			this.lblScale.Text = "Scale";
			// 
			// groupBoxJulia
			// 
			this.groupBoxJulia.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxJulia.Controls.Add(this.lblCY);
			this.groupBoxJulia.Controls.Add(this.lblCX);
			this.groupBoxJulia.Controls.Add(this.imaginaryCTextBox);
			this.groupBoxJulia.Controls.Add(this.realCTextBox);
			this.groupBoxJulia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxJulia.ForeColor = System.Drawing.Color.FromArgb(0, 128, 255);
			this.groupBoxJulia.Location = new System.Drawing.Point(484, 8);
			this.groupBoxJulia.Name = "groupBoxJulia";
			this.groupBoxJulia.Size = new System.Drawing.Size(224, 88);
			this.groupBoxJulia.TabIndex = 20;
			this.groupBoxJulia.TabStop = false;
			this.groupBoxJulia.Text = "C for Julia Set";
			// 
			// lblCY
			// 
			this.lblCY.AutoSize = true;
			this.lblCY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCY.ForeColor = System.Drawing.Color.White;
			this.lblCY.Location = new System.Drawing.Point(8, 60);
			this.lblCY.Name = "lblCY";
			this.lblCY.Size = new System.Drawing.Size(14, 13);
			this.lblCY.TabIndex = 3;
			this.lblCY.Text = "Y";
			this.lblCY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCX
			// 
			this.lblCX.AutoSize = true;
			this.lblCX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCX.ForeColor = System.Drawing.Color.White;
			this.lblCX.Location = new System.Drawing.Point(8, 28);
			this.lblCX.Name = "lblCX";
			this.lblCX.Size = new System.Drawing.Size(14, 13);
			this.lblCX.TabIndex = 2;
			this.lblCX.Text = "X";
			this.lblCX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imaginaryCTextBox
			// 
			this.imaginaryCTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.imaginaryCTextBox.Location = new System.Drawing.Point(72, 56);
			this.imaginaryCTextBox.Name = "imaginaryCTextBox";
			this.imaginaryCTextBox.Size = new System.Drawing.Size(140, 20);
			this.imaginaryCTextBox.TabIndex = 5;
			// 
			// realCTextBox
			// 
			this.realCTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.realCTextBox.Location = new System.Drawing.Point(72, 24);
			this.realCTextBox.Name = "realCTextBox";
			this.realCTextBox.Size = new System.Drawing.Size(140, 20);
			this.realCTextBox.TabIndex = 4;
			// 
			// groupBoxDisplayCenter
			// 
			this.groupBoxDisplayCenter.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxDisplayCenter.Controls.Add(this.lblY);
			this.groupBoxDisplayCenter.Controls.Add(this.lblX);
			this.groupBoxDisplayCenter.Controls.Add(this.txtImaginary);
			this.groupBoxDisplayCenter.Controls.Add(this.txtReal);
			this.groupBoxDisplayCenter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxDisplayCenter.ForeColor = System.Drawing.Color.FromArgb(0, 128, 255);
			this.groupBoxDisplayCenter.Location = new System.Drawing.Point(12, 8);
			this.groupBoxDisplayCenter.Name = "groupBoxDisplayCenter";
			this.groupBoxDisplayCenter.Size = new System.Drawing.Size(224, 88);
			this.groupBoxDisplayCenter.TabIndex = 13;
			this.groupBoxDisplayCenter.TabStop = false;
			this.groupBoxDisplayCenter.Text = "Display Center";
			// 
			// lblY
			// 
			this.lblY.AutoSize = true;
			this.lblY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblY.ForeColor = System.Drawing.Color.White;
			this.lblY.Location = new System.Drawing.Point(8, 60);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(14, 13);
			this.lblY.TabIndex = 3;
			this.lblY.Text = "Y";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblX
			// 
			this.lblX.AutoSize = true;
			this.lblX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblX.ForeColor = System.Drawing.Color.White;
			this.lblX.Location = new System.Drawing.Point(8, 28);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(14, 13);
			this.lblX.TabIndex = 2;
			this.lblX.Text = "X";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtImaginary
			// 
			this.txtImaginary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtImaginary.Location = new System.Drawing.Point(72, 56);
			this.txtImaginary.Name = "txtImaginary";
			this.txtImaginary.Size = new System.Drawing.Size(140, 20);
			this.txtImaginary.TabIndex = 1;
			// 
			// txtReal
			// 
			this.txtReal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtReal.Location = new System.Drawing.Point(72, 24);
			this.txtReal.Name = "txtReal";
			this.txtReal.Size = new System.Drawing.Size(140, 20);
			this.txtReal.TabIndex = 0;
			// 
			// picFractal
			// 
			this.picFractal.BackColor = System.Drawing.Color.Black;
			this.picFractal.Cursor = System.Windows.Forms.Cursors.Cross;
			this.picFractal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picFractal.Location = new System.Drawing.Point(0, 49);
			this.picFractal.Name = "picFractal";
			this.picFractal.Size = new System.Drawing.Size(722, 482);
			this.picFractal.TabIndex = 12;
			this.picFractal.TabStop = false;
			this.picFractal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFractal_MouseDown);
			this.picFractal.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picFractal_MouseMove);
			this.picFractal.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picFractal_MouseUp);
			// 
			// timerDraw
			// 
			this.timerDraw.Interval = 5;
			this.timerDraw.Tick += new System.EventHandler(this.timerDraw_Tick);
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFile,
			this.menuEdit,
			this.menuView,
			this.menuOptions,
			this.menuHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(892, 24);
			this.menuStrip.TabIndex = 23;
			this.menuStrip.Text = "menuStrip1";
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuOpen,
			this.menuSaveParameters,
			this.menuSaveImage,
			this.toolStripMenuItem1,
			this.menuPageSetup,
			this.menuPrint,
			this.menuPrintPreview,
			this.toolStripMenuItem4,
			this.menuRecentFiles,
			this.toolStripMenuItem6,
			this.menuExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new System.Drawing.Size(37, 20);
			this.menuFile.Text = "File";
			// 
			// menuOpen
			// 
			this.menuOpen.Image = ((System.Drawing.Image)(resources.GetObject("menuOpen.Image")));
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.menuOpen.Size = new System.Drawing.Size(200, 22);
			this.menuOpen.Text = "Open";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuSaveParameters
			// 
			this.menuSaveParameters.Image = ((System.Drawing.Image)(resources.GetObject("menuSaveParameters.Image")));
			this.menuSaveParameters.Name = "menuSaveParameters";
			this.menuSaveParameters.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.menuSaveParameters.Size = new System.Drawing.Size(200, 22);
			this.menuSaveParameters.Text = "Save Parameters";
			this.menuSaveParameters.Click += new System.EventHandler(this.menuSaveParameters_Click);
			// 
			// menuSaveImage
			// 
			this.menuSaveImage.Image = ((System.Drawing.Image)(resources.GetObject("menuSaveImage.Image")));
			this.menuSaveImage.Name = "menuSaveImage";
			this.menuSaveImage.Size = new System.Drawing.Size(200, 22);
			this.menuSaveImage.Text = "Save Image";
			this.menuSaveImage.Click += new System.EventHandler(this.menuSaveImage_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(197, 6);
			// 
			// menuPageSetup
			// 
			this.menuPageSetup.Name = "menuPageSetup";
			this.menuPageSetup.Size = new System.Drawing.Size(200, 22);
			this.menuPageSetup.Text = "Page Setup";
			this.menuPageSetup.Click += new System.EventHandler(this.menuPageSetup_Click);
			// 
			// menuPrint
			// 
			this.menuPrint.Image = ((System.Drawing.Image)(resources.GetObject("menuPrint.Image")));
			this.menuPrint.Name = "menuPrint";
			this.menuPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.menuPrint.Size = new System.Drawing.Size(200, 22);
			this.menuPrint.Text = "Print";
			this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
			// 
			// menuPrintPreview
			// 
			this.menuPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("menuPrintPreview.Image")));
			this.menuPrintPreview.Name = "menuPrintPreview";
			this.menuPrintPreview.Size = new System.Drawing.Size(200, 22);
			this.menuPrintPreview.Text = "Print Preview";
			this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(197, 6);
			// 
			// menuRecentFiles
			// 
			this.menuRecentFiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuMRU0,
			this.menuMRU1,
			this.menuMRU2,
			this.menuMRU3,
			this.menuMRU4,
			this.menuMRU5,
			this.menuMRU6,
			this.menuMRU7,
			this.menuMRU8,
			this.menuMRU9,
			this.menuClearListSeperator,
			this.menuClearList});
			this.menuRecentFiles.Name = "menuRecentFiles";
			this.menuRecentFiles.Size = new System.Drawing.Size(200, 22);
			this.menuRecentFiles.Text = "Recent Files";
			// 
			// menuMRU0
			// 
			this.menuMRU0.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU0.Name = "menuMRU0";
			this.menuMRU0.Size = new System.Drawing.Size(122, 22);
			this.menuMRU0.Text = "0";
			this.menuMRU0.Click += new System.EventHandler(this.menuMRU0_Click);
			// 
			// menuMRU1
			// 
			this.menuMRU1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU1.Name = "menuMRU1";
			this.menuMRU1.Size = new System.Drawing.Size(122, 22);
			this.menuMRU1.Text = "1";
			this.menuMRU1.Click += new System.EventHandler(this.menuMRU1_Click);
			// 
			// menuMRU2
			// 
			this.menuMRU2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU2.Name = "menuMRU2";
			this.menuMRU2.Size = new System.Drawing.Size(122, 22);
			this.menuMRU2.Text = "2";
			this.menuMRU2.Click += new System.EventHandler(this.menuMRU2_Click);
			// 
			// menuMRU3
			// 
			this.menuMRU3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU3.Name = "menuMRU3";
			this.menuMRU3.Size = new System.Drawing.Size(122, 22);
			this.menuMRU3.Text = "3";
			this.menuMRU3.Click += new System.EventHandler(this.menuMRU3_Click);
			// 
			// menuMRU4
			// 
			this.menuMRU4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU4.Name = "menuMRU4";
			this.menuMRU4.Size = new System.Drawing.Size(122, 22);
			this.menuMRU4.Text = "4";
			this.menuMRU4.Click += new System.EventHandler(this.menuMRU4_Click);
			// 
			// menuMRU5
			// 
			this.menuMRU5.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU5.Name = "menuMRU5";
			this.menuMRU5.Size = new System.Drawing.Size(122, 22);
			this.menuMRU5.Text = "5";
			this.menuMRU5.Click += new System.EventHandler(this.menuMRU5_Click);
			// 
			// menuMRU6
			// 
			this.menuMRU6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU6.Name = "menuMRU6";
			this.menuMRU6.Size = new System.Drawing.Size(122, 22);
			this.menuMRU6.Text = "6";
			this.menuMRU6.Click += new System.EventHandler(this.menuMRU6_Click);
			// 
			// menuMRU7
			// 
			this.menuMRU7.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU7.Name = "menuMRU7";
			this.menuMRU7.Size = new System.Drawing.Size(122, 22);
			this.menuMRU7.Text = "7";
			this.menuMRU7.Click += new System.EventHandler(this.menuMRU7_Click);
			// 
			// menuMRU8
			// 
			this.menuMRU8.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU8.Name = "menuMRU8";
			this.menuMRU8.Size = new System.Drawing.Size(122, 22);
			this.menuMRU8.Text = "8";
			this.menuMRU8.Click += new System.EventHandler(this.menuMRU8_Click);
			// 
			// menuMRU9
			// 
			this.menuMRU9.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuMRU9.Name = "menuMRU9";
			this.menuMRU9.Size = new System.Drawing.Size(122, 22);
			this.menuMRU9.Text = "9";
			this.menuMRU9.Click += new System.EventHandler(this.menuMRU9_Click);
			// 
			// menuClearListSeperator
			// 
			this.menuClearListSeperator.Name = "menuClearListSeperator";
			this.menuClearListSeperator.Size = new System.Drawing.Size(119, 6);
			// 
			// menuClearList
			// 
			this.menuClearList.Name = "menuClearList";
			this.menuClearList.Size = new System.Drawing.Size(122, 22);
			this.menuClearList.Text = "Clear List";
			this.menuClearList.Click += new System.EventHandler(this.menuClearList_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(197, 6);
			// 
			// menuExit
			// 
			this.menuExit.Name = "menuExit";
			this.menuExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
			this.menuExit.Size = new System.Drawing.Size(200, 22);
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuUndo,
			this.menuRedo,
			this.toolStripMenuItem3,
			this.menuCopy,
			this.toolStripMenuItem10,
			this.menuReset});
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.Size = new System.Drawing.Size(39, 20);
			this.menuEdit.Text = "Edit";
			// 
			// menuUndo
			// 
			this.menuUndo.Image = ((System.Drawing.Image)(resources.GetObject("menuUndo.Image")));
			this.menuUndo.Name = "menuUndo";
			this.menuUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.menuUndo.Size = new System.Drawing.Size(144, 22);
			this.menuUndo.Text = "Undo";
			this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
			// 
			// menuRedo
			// 
			this.menuRedo.Image = ((System.Drawing.Image)(resources.GetObject("menuRedo.Image")));
			this.menuRedo.Name = "menuRedo";
			this.menuRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.menuRedo.Size = new System.Drawing.Size(144, 22);
			this.menuRedo.Text = "Redo";
			this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(141, 6);
			// 
			// menuCopy
			// 
			this.menuCopy.Image = ((System.Drawing.Image)(resources.GetObject("menuCopy.Image")));
			this.menuCopy.Name = "menuCopy";
			this.menuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.menuCopy.Size = new System.Drawing.Size(144, 22);
			this.menuCopy.Text = "Copy";
			this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(141, 6);
			// 
			// menuReset
			// 
			this.menuReset.Image = ((System.Drawing.Image)(resources.GetObject("menuReset.Image")));
			this.menuReset.Name = "menuReset";
			this.menuReset.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
			this.menuReset.Size = new System.Drawing.Size(144, 22);
			this.menuReset.Text = "Reset";
			this.menuReset.Click += new System.EventHandler(this.menuReset_Click);
			// 
			// menuView
			// 
			this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuZoomIn,
			this.menuZoomOut,
			this.toolStripMenuItem5,
			this.menuRefresh});
			this.menuView.Name = "menuView";
			this.menuView.Size = new System.Drawing.Size(44, 20);
			this.menuView.Text = "View";
			// 
			// menuZoomIn
			// 
			this.menuZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("menuZoomIn.Image")));
			this.menuZoomIn.Name = "menuZoomIn";
			this.menuZoomIn.ShortcutKeys = System.Windows.Forms.Keys.F9;
			this.menuZoomIn.Size = new System.Drawing.Size(154, 22);
			this.menuZoomIn.Text = "Zoom In";
			this.menuZoomIn.Click += new System.EventHandler(this.menuZoomIn_Click);
			// 
			// menuZoomOut
			// 
			this.menuZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("menuZoomOut.Image")));
			this.menuZoomOut.Name = "menuZoomOut";
			this.menuZoomOut.ShortcutKeys = System.Windows.Forms.Keys.F10;
			this.menuZoomOut.Size = new System.Drawing.Size(154, 22);
			this.menuZoomOut.Text = "Zoom Out";
			this.menuZoomOut.Click += new System.EventHandler(this.menuZoomOut_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(151, 6);
			// 
			// menuRefresh
			// 
			this.menuRefresh.Image = ((System.Drawing.Image)(resources.GetObject("menuRefresh.Image")));
			this.menuRefresh.Name = "menuRefresh";
			this.menuRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.menuRefresh.Size = new System.Drawing.Size(154, 22);
			this.menuRefresh.Text = "Refresh";
			this.menuRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
			// 
			// menuOptions
			// 
			this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuColors,
			this.menuRandomColors,
			this.menuSeparatorGradient,
			this.menuPredefinedGradients,
			this.menuEditGradient,
			this.menuOpenGradient,
			this.menuAddToFavorites,
			this.menuOrganizeFavorites});
			this.menuOptions.Name = "menuOptions";
			this.menuOptions.Size = new System.Drawing.Size(61, 20);
			this.menuOptions.Text = "Options";
			// 
			// menuColors
			// 
			this.menuColors.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuGradient,
			this.menuGradient3D,
			this.toolStripMenuItem8,
			this.menuHue,
			this.menuHue3D});
			this.menuColors.Name = "menuColors";
			this.menuColors.Size = new System.Drawing.Size(200, 22);
			this.menuColors.Text = "Colors";
			// 
			// menuGradient
			// 
			this.menuGradient.Name = "menuGradient";
			this.menuGradient.Size = new System.Drawing.Size(163, 22);
			this.menuGradient.Text = "Gradient";
			this.menuGradient.Click += new System.EventHandler(this.menuGradient_Click);
			// 
			// menuGradient3D
			// 
			this.menuGradient3D.Name = "menuGradient3D";
			this.menuGradient3D.Size = new System.Drawing.Size(163, 22);
			this.menuGradient3D.Text = "Gradient 3D";
			this.menuGradient3D.Click += new System.EventHandler(this.menuGradient3D_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(160, 6);
			// 
			// menuHue
			// 
			this.menuHue.Name = "menuHue";
			this.menuHue.Size = new System.Drawing.Size(163, 22);
			this.menuHue.Text = "Hue Variation";
			this.menuHue.Click += new System.EventHandler(this.menuHue_Click);
			// 
			// menuHue3D
			// 
			this.menuHue3D.Name = "menuHue3D";
			this.menuHue3D.Size = new System.Drawing.Size(163, 22);
			this.menuHue3D.Text = "Hue Variation 3D";
			this.menuHue3D.Click += new System.EventHandler(this.menuHue3D_Click);
			// 
			// menuRandomColors
			// 
			this.menuRandomColors.Image = ((System.Drawing.Image)(resources.GetObject("menuRandomColors.Image")));
			this.menuRandomColors.Name = "menuRandomColors";
			this.menuRandomColors.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.menuRandomColors.Size = new System.Drawing.Size(200, 22);
			this.menuRandomColors.Text = "Randomize Colors";
			this.menuRandomColors.Click += new System.EventHandler(this.menuRandomColors_Click);
			// 
			// menuSeparatorGradient
			// 
			this.menuSeparatorGradient.Name = "menuSeparatorGradient";
			this.menuSeparatorGradient.Size = new System.Drawing.Size(197, 6);
			// 
			// menuPredefinedGradients
			// 
			this.menuPredefinedGradients.Name = "menuPredefinedGradients";
			this.menuPredefinedGradients.Size = new System.Drawing.Size(200, 22);
			this.menuPredefinedGradients.Text = "Gradients";
			// 
			// menuEditGradient
			// 
			this.menuEditGradient.Image = ((System.Drawing.Image)(resources.GetObject("menuEditGradient.Image")));
			this.menuEditGradient.Name = "menuEditGradient";
			this.menuEditGradient.Size = new System.Drawing.Size(200, 22);
			this.menuEditGradient.Text = "Edit Gradient";
			this.menuEditGradient.Click += new System.EventHandler(this.menuEditGradient_Click);
			// 
			// menuOpenGradient
			// 
			this.menuOpenGradient.Image = ((System.Drawing.Image)(resources.GetObject("menuOpenGradient.Image")));
			this.menuOpenGradient.Name = "menuOpenGradient";
			this.menuOpenGradient.Size = new System.Drawing.Size(200, 22);
			this.menuOpenGradient.Text = "Open Gradient";
			this.menuOpenGradient.Click += new System.EventHandler(this.menuOpenGradient_Click);
			// 
			// menuAddToFavorites
			// 
			this.menuAddToFavorites.Image = ((System.Drawing.Image)(resources.GetObject("menuAddToFavorites.Image")));
			this.menuAddToFavorites.Name = "menuAddToFavorites";
			this.menuAddToFavorites.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.menuAddToFavorites.Size = new System.Drawing.Size(200, 22);
			this.menuAddToFavorites.Text = "Add to Favorites";
			this.menuAddToFavorites.Click += new System.EventHandler(this.menuAddToFavorites_Click);
			// 
			// menuOrganizeFavorites
			// 
			this.menuOrganizeFavorites.Image = ((System.Drawing.Image)(resources.GetObject("menuOrganizeFavorites.Image")));
			this.menuOrganizeFavorites.Name = "menuOrganizeFavorites";
			this.menuOrganizeFavorites.Size = new System.Drawing.Size(200, 22);
			this.menuOrganizeFavorites.Text = "Organize Favorites";
			this.menuOrganizeFavorites.Click += new System.EventHandler(this.menuOrganizeFavorites_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuHelpHelp,
			this.toolStripMenuItem2,
			this.menuLanguage,
			this.toolStripMenuItem7,
			this.menuOrder,
			this.menuEnterKey,
			this.toolStripMenuItem9,
			this.menuAbout});
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Size = new System.Drawing.Size(44, 20);
			this.menuHelp.Text = "Help";
			// 
			// menuHelpHelp
			// 
			this.menuHelpHelp.Image = ((System.Drawing.Image)(resources.GetObject("menuHelpHelp.Image")));
			this.menuHelpHelp.Name = "menuHelpHelp";
			this.menuHelpHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.menuHelpHelp.Size = new System.Drawing.Size(126, 22);
			this.menuHelpHelp.Text = "Help";
			this.menuHelpHelp.Click += new System.EventHandler(this.menuHelpHelp_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(123, 6);
			// 
			// menuLanguage
			// 
			this.menuLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuEnglish,
			this.menuFrench,
			this.menuGerman,
			this.menuSpanish,
			this.menuItalian,
			this.menuPortuguese,
			this.menuDutch,
			this.menuRussian,
			this.menuPolish});
			this.menuLanguage.Image = ((System.Drawing.Image)(resources.GetObject("menuLanguage.Image")));
			this.menuLanguage.Name = "menuLanguage";
			this.menuLanguage.Size = new System.Drawing.Size(126, 22);
			this.menuLanguage.Text = "Language";
			// 
			// menuEnglish
			// 
			this.menuEnglish.Image = ((System.Drawing.Image)(resources.GetObject("menuEnglish.Image")));
			this.menuEnglish.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuEnglish.Name = "menuEnglish";
			this.menuEnglish.Size = new System.Drawing.Size(134, 22);
			this.menuEnglish.Text = "English";
			this.menuEnglish.Click += new System.EventHandler(this.menuEnglish_Click);
			// 
			// menuFrench
			// 
			this.menuFrench.Image = ((System.Drawing.Image)(resources.GetObject("menuFrench.Image")));
			this.menuFrench.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuFrench.Name = "menuFrench";
			this.menuFrench.Size = new System.Drawing.Size(134, 22);
			this.menuFrench.Text = "Français";
			this.menuFrench.Click += new System.EventHandler(this.menuFrench_Click);
			// 
			// menuGerman
			// 
			this.menuGerman.Image = ((System.Drawing.Image)(resources.GetObject("menuGerman.Image")));
			this.menuGerman.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuGerman.Name = "menuGerman";
			this.menuGerman.Size = new System.Drawing.Size(134, 22);
			this.menuGerman.Text = "Deutsch";
			this.menuGerman.Click += new System.EventHandler(this.menuGerman_Click);
			// 
			// menuSpanish
			// 
			this.menuSpanish.Image = ((System.Drawing.Image)(resources.GetObject("menuSpanish.Image")));
			this.menuSpanish.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuSpanish.Name = "menuSpanish";
			this.menuSpanish.Size = new System.Drawing.Size(134, 22);
			this.menuSpanish.Text = "Español";
			this.menuSpanish.Click += new System.EventHandler(this.menuSpanish_Click);
			// 
			// menuItalian
			// 
			this.menuItalian.Image = ((System.Drawing.Image)(resources.GetObject("menuItalian.Image")));
			this.menuItalian.Name = "menuItalian";
			this.menuItalian.Size = new System.Drawing.Size(134, 22);
			this.menuItalian.Text = "Italiano";
			this.menuItalian.Click += new System.EventHandler(this.menuItalian_Click);
			// 
			// menuPortuguese
			// 
			this.menuPortuguese.Image = ((System.Drawing.Image)(resources.GetObject("menuPortuguese.Image")));
			this.menuPortuguese.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuPortuguese.Name = "menuPortuguese";
			this.menuPortuguese.Size = new System.Drawing.Size(134, 22);
			this.menuPortuguese.Text = "Português";
			this.menuPortuguese.Click += new System.EventHandler(this.menuPortuguese_Click);
			// 
			// menuDutch
			// 
			this.menuDutch.Image = ((System.Drawing.Image)(resources.GetObject("menuDutch.Image")));
			this.menuDutch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuDutch.Name = "menuDutch";
			this.menuDutch.Size = new System.Drawing.Size(134, 22);
			this.menuDutch.Text = "Nederlands";
			this.menuDutch.Click += new System.EventHandler(this.menuDutch_Click);
			// 
			// menuRussian
			// 
			this.menuRussian.Image = ((System.Drawing.Image)(resources.GetObject("menuRussian.Image")));
			this.menuRussian.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuRussian.Name = "menuRussian";
			this.menuRussian.Size = new System.Drawing.Size(134, 22);
			this.menuRussian.Text = "Русский";
			this.menuRussian.Click += new System.EventHandler(this.menuRussian_Click);
			// 
			// menuPolish
			// 
			this.menuPolish.Image = ((System.Drawing.Image)(resources.GetObject("menuPolish.Image")));
			this.menuPolish.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuPolish.Name = "menuPolish";
			this.menuPolish.Size = new System.Drawing.Size(134, 22);
			this.menuPolish.Text = "Polski";
			this.menuPolish.Click += new System.EventHandler(this.menuPolish_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(123, 6);
			// 
			// menuOrder
			// 
			this.menuOrder.Image = ((System.Drawing.Image)(resources.GetObject("menuOrder.Image")));
			this.menuOrder.Name = "menuOrder";
			this.menuOrder.Size = new System.Drawing.Size(126, 22);
			this.menuOrder.Text = "Order";
			this.menuOrder.Click += new System.EventHandler(this.menuOrder_Click);
			// 
			// menuEnterKey
			// 
			this.menuEnterKey.Image = ((System.Drawing.Image)(resources.GetObject("menuEnterKey.Image")));
			this.menuEnterKey.Name = "menuEnterKey";
			this.menuEnterKey.Size = new System.Drawing.Size(126, 22);
			this.menuEnterKey.Text = "Enter Key";
			this.menuEnterKey.Click += new System.EventHandler(this.menuEnterKey_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(123, 6);
			// 
			// menuAbout
			// 
			this.menuAbout.Image = ((System.Drawing.Image)(resources.GetObject("menuAbout.Image")));
			this.menuAbout.Name = "menuAbout";
			this.menuAbout.Size = new System.Drawing.Size(126, 22);
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuRegister
			// 
			this.menuRegister.Image = ((System.Drawing.Image)(resources.GetObject("menuRegister.Image")));
			this.menuRegister.Name = "menuRegister";
			this.menuRegister.Size = new System.Drawing.Size(152, 22);
			this.menuRegister.Text = "Register";
			this.menuRegister.Click += new System.EventHandler(this.menuRegister_Click);
			// 
			// printDocument
			// 
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			// 
			// printDialog
			// 
			this.printDialog.UseEXDialog = true;
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.Visible = false;
			// 
			// picGradient
			// 
			this.picGradient.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picGradient.Dock = System.Windows.Forms.DockStyle.Right;
			this.picGradient.Location = new System.Drawing.Point(872, 49);
			this.picGradient.Name = "picGradient";
			this.picGradient.Size = new System.Drawing.Size(20, 482);
			this.picGradient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picGradient.TabIndex = 25;
			this.picGradient.TabStop = false;
			this.picGradient.Click += new System.EventHandler(this.picGradient_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnOpen.Image")));
			this.btnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(23, 22);
			this.btnOpen.ToolTipText = "Open";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnSaveParameters
			// 
			this.btnSaveParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveParameters.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveParameters.Image")));
			this.btnSaveParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveParameters.Name = "btnSaveParameters";
			this.btnSaveParameters.Size = new System.Drawing.Size(23, 22);
			this.btnSaveParameters.ToolTipText = "Save Parameters";
			this.btnSaveParameters.Click += new System.EventHandler(this.btnSaveParameters_Click);
			// 
			// btnSaveImage
			// 
			this.btnSaveImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveImage.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveImage.Image")));
			this.btnSaveImage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveImage.Name = "btnSaveImage";
			this.btnSaveImage.Size = new System.Drawing.Size(23, 22);
			this.btnSaveImage.ToolTipText = "Save Image";
			this.btnSaveImage.Click += new System.EventHandler(this.btnSaveImage_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
			this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(23, 22);
			this.btnPrint.ToolTipText = "Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// btnUndo
			// 
			this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
			this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(23, 22);
			this.btnUndo.ToolTipText = "Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnRedo
			// 
			this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
			this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.Size = new System.Drawing.Size(23, 22);
			this.btnRedo.ToolTipText = "Redo";
			this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
			// 
			// btnReset
			// 
			this.btnReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnReset.Image = ((System.Drawing.Image)(resources.GetObject("btnReset.Image")));
			this.btnReset.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(23, 22);
			this.btnReset.Text = "Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// btnZoomIn
			// 
			this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
			this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnZoomIn.Name = "btnZoomIn";
			this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
			this.btnZoomIn.ToolTipText = "Zoom In";
			this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
			// 
			// btnZoomOut
			// 
			this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
			this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnZoomOut.Name = "btnZoomOut";
			this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
			this.btnZoomOut.ToolTipText = "Zoom Out";
			this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// btnEditGradient
			// 
			this.btnEditGradient.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnEditGradient.Image = ((System.Drawing.Image)(resources.GetObject("btnEditGradient.Image")));
			this.btnEditGradient.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnEditGradient.Name = "btnEditGradient";
			this.btnEditGradient.Size = new System.Drawing.Size(23, 22);
			this.btnEditGradient.ToolTipText = "Edit Gradient";
			this.btnEditGradient.Click += new System.EventHandler(this.btnEditGradient_Click);
			// 
			// btnRandomColors
			// 
			this.btnRandomColors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRandomColors.Image = ((System.Drawing.Image)(resources.GetObject("btnRandomColors.Image")));
			this.btnRandomColors.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRandomColors.Name = "btnRandomColors";
			this.btnRandomColors.Size = new System.Drawing.Size(23, 22);
			this.btnRandomColors.ToolTipText = "Randomize Colors";
			this.btnRandomColors.Click += new System.EventHandler(this.btnRandomColors_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// btnAddToFavorites
			// 
			this.btnAddToFavorites.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnAddToFavorites.Image = ((System.Drawing.Image)(resources.GetObject("btnAddToFavorites.Image")));
			this.btnAddToFavorites.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAddToFavorites.Name = "btnAddToFavorites";
			this.btnAddToFavorites.Size = new System.Drawing.Size(23, 22);
			this.btnAddToFavorites.ToolTipText = "Add to Favorites";
			this.btnAddToFavorites.Click += new System.EventHandler(this.btnAddToFavorites_Click);
			// 
			// btnOrganizeFavorites
			// 
			this.btnOrganizeFavorites.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnOrganizeFavorites.Image = ((System.Drawing.Image)(resources.GetObject("btnOrganizeFavorites.Image")));
			this.btnOrganizeFavorites.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOrganizeFavorites.Name = "btnOrganizeFavorites";
			this.btnOrganizeFavorites.Size = new System.Drawing.Size(23, 22);
			this.btnOrganizeFavorites.ToolTipText = "Organize Favorites";
			this.btnOrganizeFavorites.Click += new System.EventHandler(this.btnOrganizeFavorites_Click);
			// 
			// cmbFavorites
			// 
			this.cmbFavorites.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFavorites.DropDownWidth = 200;
			this.cmbFavorites.Items.AddRange(new object[] {
			"Location 1"});
			this.cmbFavorites.MaxDropDownItems = 20;
			this.cmbFavorites.Name = "cmbFavorites";
			this.cmbFavorites.Size = new System.Drawing.Size(200, 25);
			this.cmbFavorites.SelectedIndexChanged += new System.EventHandler(this.cmbFavorites_SelectedIndexChanged);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// btnType
			// 
			this.btnType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuMandelbrot,
			this.menuCubicMandelbrot,
			this.menuQuarticMandelbrot,
			this.menuJulia,
			this.menuNewton});
			this.btnType.Image = ((System.Drawing.Image)(resources.GetObject("btnType.Image")));
			this.btnType.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(82, 22);
			this.btnType.Text = "Mandelbrot";
			// 
			// menuMandelbrot
			// 
			this.menuMandelbrot.Name = "menuMandelbrot";
			this.menuMandelbrot.Size = new System.Drawing.Size(178, 22);
			this.menuMandelbrot.Text = "Mandelbrot";
			this.menuMandelbrot.Click += new System.EventHandler(this.menuMandelbrot_Click);
			// 
			// menuCubicMandelbrot
			// 
			this.menuCubicMandelbrot.Name = "menuCubicMandelbrot";
			this.menuCubicMandelbrot.Size = new System.Drawing.Size(178, 22);
			this.menuCubicMandelbrot.Text = "Cubic Mandelbrot";
			this.menuCubicMandelbrot.Click += new System.EventHandler(this.menuCubicMandelbrot_Click);
			// 
			// menuQuarticMandelbrot
			// 
			this.menuQuarticMandelbrot.Name = "menuQuarticMandelbrot";
			this.menuQuarticMandelbrot.Size = new System.Drawing.Size(178, 22);
			this.menuQuarticMandelbrot.Text = "Quartic Mandelbrot";
			this.menuQuarticMandelbrot.Click += new System.EventHandler(this.menuQuarticMandelbrot_Click);
			// 
			// menuJulia
			// 
			this.menuJulia.Name = "menuJulia";
			this.menuJulia.Size = new System.Drawing.Size(178, 22);
			this.menuJulia.Text = "Julia";
			this.menuJulia.Click += new System.EventHandler(this.menuJulia_Click);
			// 
			// menuNewton
			// 
			this.menuNewton.Name = "menuNewton";
			this.menuNewton.Size = new System.Drawing.Size(178, 22);
			this.menuNewton.Text = "Newton";
			this.menuNewton.Click += new System.EventHandler(this.menuNewton_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// btnHelp
			// 
			this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
			this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(23, 22);
			this.btnHelp.ToolTipText = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnOpen,
			this.btnSaveParameters,
			this.btnSaveImage,
			this.btnPrint,
			this.toolStripSeparator6,
			this.btnUndo,
			this.btnRedo,
			this.toolStripSeparator1,
			this.btnCopy,
			this.toolStripSeparator8,
			this.btnReset,
			this.toolStripSeparator2,
			this.btnZoomIn,
			this.btnZoomOut,
			this.toolStripSeparator3,
			this.btnEditGradient,
			this.btnRandomColors,
			this.toolStripSeparator4,
			this.btnAddToFavorites,
			this.btnOrganizeFavorites,
			this.cmbFavorites,
			this.toolStripSeparator5,
			this.btnType,
			this.toolStripSeparator7,
			this.btnLanguage,
			this.btnEnterKey,
			this.btnHelp});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(892, 25);
			this.toolStrip1.TabIndex = 13;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnCopy
			// 
			this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
			this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(23, 22);
			this.btnCopy.ToolTipText = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// btnLanguage
			// 
			this.btnLanguage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuEnglish2,
			this.menuFrench2,
			this.menuGerman2,
			this.menuSpanish2,
			this.menuItalian2,
			this.menuPortuguese2,
			this.menuDutch2,
			this.menuRussian2,
			this.menuPolish2});
			this.btnLanguage.Image = ((System.Drawing.Image)(resources.GetObject("btnLanguage.Image")));
			this.btnLanguage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnLanguage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLanguage.Name = "btnLanguage";
			this.btnLanguage.Size = new System.Drawing.Size(29, 22);
			this.btnLanguage.Text = "Language";
			// 
			// menuEnglish2
			// 
			this.menuEnglish2.Image = ((System.Drawing.Image)(resources.GetObject("menuEnglish2.Image")));
			this.menuEnglish2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuEnglish2.Name = "menuEnglish2";
			this.menuEnglish2.Size = new System.Drawing.Size(134, 22);
			this.menuEnglish2.Text = "English";
			this.menuEnglish2.Click += new System.EventHandler(this.menuEnglish_Click);
			// 
			// menuFrench2
			// 
			this.menuFrench2.Image = ((System.Drawing.Image)(resources.GetObject("menuFrench2.Image")));
			this.menuFrench2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuFrench2.Name = "menuFrench2";
			this.menuFrench2.Size = new System.Drawing.Size(134, 22);
			this.menuFrench2.Text = "Français";
			this.menuFrench2.Click += new System.EventHandler(this.menuFrench_Click);
			// 
			// menuGerman2
			// 
			this.menuGerman2.Image = ((System.Drawing.Image)(resources.GetObject("menuGerman2.Image")));
			this.menuGerman2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuGerman2.Name = "menuGerman2";
			this.menuGerman2.Size = new System.Drawing.Size(134, 22);
			this.menuGerman2.Text = "Deutsch";
			this.menuGerman2.Click += new System.EventHandler(this.menuGerman_Click);
			// 
			// menuSpanish2
			// 
			this.menuSpanish2.Image = ((System.Drawing.Image)(resources.GetObject("menuSpanish2.Image")));
			this.menuSpanish2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuSpanish2.Name = "menuSpanish2";
			this.menuSpanish2.Size = new System.Drawing.Size(134, 22);
			this.menuSpanish2.Text = "Español";
			this.menuSpanish2.Click += new System.EventHandler(this.menuSpanish_Click);
			// 
			// menuItalian2
			// 
			this.menuItalian2.Image = ((System.Drawing.Image)(resources.GetObject("menuItalian2.Image")));
			this.menuItalian2.Name = "menuItalian2";
			this.menuItalian2.Size = new System.Drawing.Size(134, 22);
			this.menuItalian2.Text = "Italiano";
			this.menuItalian2.Click += new System.EventHandler(this.menuItalian_Click);
			// 
			// menuPortuguese2
			// 
			this.menuPortuguese2.Image = ((System.Drawing.Image)(resources.GetObject("menuPortuguese2.Image")));
			this.menuPortuguese2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuPortuguese2.Name = "menuPortuguese2";
			this.menuPortuguese2.Size = new System.Drawing.Size(134, 22);
			this.menuPortuguese2.Text = "Português";
			this.menuPortuguese2.Click += new System.EventHandler(this.menuPortuguese_Click);
			// 
			// menuDutch2
			// 
			this.menuDutch2.Image = ((System.Drawing.Image)(resources.GetObject("menuDutch2.Image")));
			this.menuDutch2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuDutch2.Name = "menuDutch2";
			this.menuDutch2.Size = new System.Drawing.Size(134, 22);
			this.menuDutch2.Text = "Nederlands";
			this.menuDutch2.Click += new System.EventHandler(this.menuDutch_Click);
			// 
			// menuRussian2
			// 
			this.menuRussian2.Image = ((System.Drawing.Image)(resources.GetObject("menuRussian2.Image")));
			this.menuRussian2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuRussian2.Name = "menuRussian2";
			this.menuRussian2.Size = new System.Drawing.Size(134, 22);
			this.menuRussian2.Text = "Русский";
			this.menuRussian2.Click += new System.EventHandler(this.menuRussian_Click);
			// 
			// menuPolish2
			// 
			this.menuPolish2.Image = ((System.Drawing.Image)(resources.GetObject("menuPolish2.Image")));
			this.menuPolish2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.menuPolish2.Name = "menuPolish2";
			this.menuPolish2.Size = new System.Drawing.Size(134, 22);
			this.menuPolish2.Text = "Polski";
			this.menuPolish2.Click += new System.EventHandler(this.menuPolish_Click);
			// 
			// btnEnterKey
			// 
			this.btnEnterKey.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnEnterKey.Image = ((System.Drawing.Image)(resources.GetObject("btnEnterKey.Image")));
			this.btnEnterKey.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnEnterKey.Name = "btnEnterKey";
			this.btnEnterKey.Size = new System.Drawing.Size(23, 22);
			this.btnEnterKey.ToolTipText = "Enter Key";
			this.btnEnterKey.Click += new System.EventHandler(this.btnEnterKey_Click);
			// 
			// fractalControl
			// 
			this.fractalControl.BackColor = System.Drawing.Color.FromArgb(47, 51, 64);
			this.fractalControl.Dock = System.Windows.Forms.DockStyle.Right;
			this.fractalControl.Location = new System.Drawing.Point(722, 49);
			this.fractalControl.Name = "fractalControl";
			this.fractalControl.Size = new System.Drawing.Size(150, 482);
			this.fractalControl.TabIndex = 22;
			this.fractalControl.Text = "fractalControl1";
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(892, 641);
			this.Controls.Add(this.picFractal);
			this.Controls.Add(this.fractalControl);
			this.Controls.Add(this.picGradient);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Ultimate Fractal";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.Shown += new System.EventHandler(this.FormMain_Shown);
			this.Resize += new System.EventHandler(this.FormMain_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBoxNewton.ResumeLayout(false);
			this.groupBoxNewton.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picDraw)).EndInit();
			this.groupBoxParameters.ResumeLayout(false);
			this.groupBoxParameters.PerformLayout();
			this.groupBoxJulia.ResumeLayout(false);
			this.groupBoxJulia.PerformLayout();
			this.groupBoxDisplayCenter.ResumeLayout(false);
			this.groupBoxDisplayCenter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFractal)).EndInit();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picGradient)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
   	}
}
