/*
 * Main Windows Forms window for plotting expressions. Init loads the language setting and
 * registration, shows a splash form, wires plotter mouse events, loads recent files and settings,
 * and stores the starting view as history slot 0. Toolbar buttons and menu items come in pairs
 * that keep each other's Checked state in step with the plotter, and zoom commands also move the
 * zoom track bar by one step. Expressions are read from and written to one-line text files, and
 * the plot can be exported as a bitmap to the clipboard or an image file. Color, scale and
 * expression-list changes are recorded in a fixed 1000-slot undo/redo array. The shared updating
 * flag suppresses history recording and the zoom feedback while the code itself changes controls.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using FotoviewLibrary;

namespace GraphingLibrary
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// Returns the settings object held by staticVariables; Init and the recent-files code read
		/// and write through it.
		/// </summary>
		public static Settings settings
		{
			get { return staticVariables.settings; }
		}

		/// <summary>
		/// Starting name for the Save dialog; after each successful save it holds the chosen path,
		/// so the next dialog opens on it.
		/// </summary>
		private string filename = "expression.txt";
		/// <summary>
		/// Its extension picks the initial filter in SaveImage, for example "graph.jpg" gives
		/// "JPG"; after each export it holds the last chosen path.
		/// </summary>
		private string imageFile = "graph.jpg";
		/// <summary>
		/// Passed by ref to the JPG options dialog, so a changed value is kept for the next export.
		/// </summary>
		private int quality = 100;
		/// <summary>
		/// Threshold and dithering are passed by ref to the GIF options dialog and kept between
		/// exports in the same way.
		/// </summary>
		private int threshold = 128;
		private int dithering = 7;

		private string[] strFunctions = new string[] {
			"abs","floor","round","sign","sqrt","exp","ln","log","sin","cos","tan","arcsin",
			"arccos","arctan","sinh","cosh","tanh","arcsinh","arccosh","arctanh","pow","sec","cosec","cot","sech","csch","coth" };

		/// <summary>
		/// Used by Examples: "pi", "e", "deg" and any entry containing 'x' are added as written,
		/// and every other entry gets "(x)" appended, so "sin" becomes "sin(x)" while "x^2" stays
		/// "x^2".
		/// </summary>
		private string[] displayFunctions = {
			"pi", "e","deg","abs","floor","round","sign","x","x^2","x^3","x^(1/2)",
			"x^(1/3)","sqrt","1/x","1/x^2","2^x","exp(x)","exp(-x^2)","exp(x)/x","ln","log","x%2","sin",
			"cos","tan","arcsin","arccos","arctan","sin(x)^2","cos(x)^2","sin(x)+cos(x)", 
			"sinh","cosh","tanh","arcsinh","arccosh","arctanh","pow","sec","cosec","cot","sech","csch","coth","sin(x)*sin(x)+cos(x)*cos(x)"};

		/// <summary>
		/// Holds 14 entries, the same length as colors.
		/// </summary>
		private Color[] DEFAULT_COLORS = new Color[] {
			Color.Blue, Color.Red, Color.FromArgb(0,192,0), Color.Cyan, 
			Color.Magenta, Color.Orange, Color.Olive, Color.Teal, 
			Color.FromArgb(128,0,255), Color.FromArgb(128,64,0), 
			Color.White, Color.Black,Color.FromArgb(128,192,255),
			Color.Black };

		/// <summary>
		/// GetHistory copies restored colors into this array element by element, so the array
		/// object itself stays the same.
		/// </summary>
		private Color[] colors = new Color[14];

		/// <summary>
		/// hisIndex is the current slot, and filled slots after it are redo states. It stays -1
		/// until Init stores the first state.
		/// </summary>
		private History[] history = new History[1000];
		private int hisIndex = -1;

		public FormMain()
		{
			Init();
		}

		/// <summary>
		/// Passing a StaticVariables object makes the form run hosted: OK/Cancel are shown,
		/// registration comes from the host, and the splash closes at the end of Init rather than
		/// on the first idle.
		/// </summary>
		public FormMain(StaticVariables pasVariables)
		{
			staticPasVariables = pasVariables;
			Init();
		}

		public void Init(LanguageType language)
		{
			Language(language,false);
			SetTimer();			
		}

		private void Init()
		{
			try 
			{
				// Reads the language with English as the default and writes it straight back, so
				// the key exists afterwards.
				staticVariables.language = settings.GetInt32(@"Language",(int)LanguageType.English);
				settings.SetInt32(@"Language",staticVariables.language);
			}
			catch (Exception ex)
			{
                MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
            }

			// Without a host the form runs as the free edition with an empty registration name.
			if (staticPasVariables == null)
			{
				staticVariables.regName = "";
				staticVariables.regType = RegistrationType.FreeEdition;
			}
			else
			{
				Registration reg = new Registration();
				reg.GetRegCode(staticPasVariables);
				staticVariables.regName = staticPasVariables.regName;
				staticVariables.regType = staticPasVariables.regType;
			}

            try
            {
				// The about form serves as a splash without its buttons. TopMost keeps it above
				// the loading window, and Update paints it at once because no message loop is
				// running yet.
				formAbout = new FormAbout(staticVariables);
				formAbout.btnOK.Visible = formAbout.btnSystemInfo.Visible = false;
				formAbout.TopMost = true;
				formAbout.Show();
				formAbout.Update();
			}
			catch (Exception ex)
			{
				MyMsgBox.ErrorBoxDev(this, ex, staticVariables);
			}

			// The controls are created only after the splash has been shown and painted.
			InitializeComponent();
			try
			{
				// While updating is true, trackZoom_ValueChanged does nothing and UpdateHistory
				// records nothing, so the setup changes below create no zoom or history entries.
				updating = true;

				expPlotter.MouseMove += new MouseEventHandler(ExpPlotter_OnMouseMove);
				expPlotter.MouseWheel += new MouseEventHandler(ExpPlotter_OnMouseWheel);
				btnOK.Visible = btnCancel.Visible = (staticPasVariables != null);

				MostRecentFiles.LoadMruList(ref mostRecentFiles,settings);
				UpdateMRUMenu();

				LoadSettings();

				if (staticPasVariables == null)
					Language(staticVariables.languageType,true);
				else
					Language(staticPasVariables.languageType,true);

				// prevZoom must match the slider, because trackZoom_ValueChanged zooms relative to
				// it.
				prevZoom = trackZoom.Value = 100;
				UpdateControls();
				cursorPanel.Text = "";
				rangePanel.Text = "";

				// Slot 0 holds the full baseline (expressions, scale and colors); GetHistory
				// restores all three parts when it returns to slot 0.
				history[0] = new History(listFunctions);
				history[0].startX = expPlotter.StartX;
				history[0].endX = expPlotter.EndX;
				history[0].startY = expPlotter.StartY;
                history[0].endY = expPlotter.EndY;
                // The setter stores a copy, so later color edits do not show in this entry.
                history[0].Colors = colors;
				hisIndex = 0;

				// Only the baseline exists, so there is nothing to undo or redo yet.
				btnUndo.Enabled = false;
				menuRedo.Enabled = btnRedo.Enabled = false;
				timerRefresh.Enabled = false;
			}
			catch {}

			updating = false;

			// Standalone, the splash stays up until the first idle after the window handle exists.
			if (staticPasVariables == null)
			{
				Application.Idle += new EventHandler(Application_Idle);
				return;
			}

			if (formAbout != null)
			{
				formAbout.Close();
				formAbout.Dispose();
				formAbout = null;
			}
		}

		/// <summary>
		/// Waits until the handle is created, then closes the splash, unhooks itself so it runs
		/// only once, and starts the refresh. Removing a newly created delegate works because
		/// delegates compare equal by target and method.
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

					Application.Idle -= new EventHandler(Application_Idle);
					SetTimer();			
				}
			} 
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}
		#region Event Handlers

		/// <summary>
		/// A positive wheel delta zooms in on both axes, a negative one zooms out, and zero does
		/// nothing.
		/// </summary>
		private void ExpPlotter_OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				expPlotter.ZoomIn(true,true);
				UpdateTrackZoom(true);
			}
			else if (e.Delta < 0)
			{
				expPlotter.ZoomOut(true,true);
				UpdateTrackZoom(false);
			}
		}

		private void ExpPlotter_OnMouseMove(object sender, MouseEventArgs e)
		{
			// Converts the pixel position to plot coordinates rounded to three decimals, so
			// 1.23456 shows as 1.235.
			PointF p = expPlotter.CurrentPoint(e.X,e.Y);
			cursorPanel.Text = LP.Text(staticVariables.language,LanguageItem.CursorPosition) 
				+ ": " + Math.Round(p.X,3) + ", " + Math.Round(p.Y,3);
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			expPlotter.MoveUp();						
		}

		private void btnLeft_Click(object sender, EventArgs e)
		{
			expPlotter.MoveLeft();
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			expPlotter.MoveDown();
		}

		private void btnRight_Click(object sender, EventArgs e)
		{
			expPlotter.MoveRight();
		}

		private void btnUpLeft_Click(object sender, EventArgs e)
		{
			expPlotter.MoveUpLeft();
		}

		private void btnUpRight_Click(object sender, EventArgs e)
		{
			expPlotter.MoveUpRight();
		}

		private void btnDownLeft_Click(object sender, EventArgs e)
		{
			expPlotter.MoveDownLeft();
		}

		private void btnDownRight_Click(object sender, EventArgs e)
		{
			expPlotter.MoveDownRight();
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// prevZoom is set before the slider value, so any ValueChanged raised here passes
			// equal new and previous values.
			expPlotter.Reset();
			trackZoom.Value = prevZoom = 100;
		}

		private void menuViewGrid_Click(object sender, EventArgs e)
		{
			// Each menu/button pair copies the clicked control's Checked state to its twin and to
			// the plotter property, then invalidates so the plot repaints. The handlers down to
			// btnViewDerivative_Click follow this pattern.
			expPlotter.Grid = btnViewGrid.Checked = menuViewGrid.Checked;
			expPlotter.Invalidate();
		}

		private void btnViewGrid_Click(object sender, EventArgs e)
		{
			expPlotter.Grid = menuViewGrid.Checked = btnViewGrid.Checked;
			expPlotter.Invalidate();
		}

		private void menuViewAxes_Click(object sender, EventArgs e)
		{
			expPlotter.Axes = btnViewAxes.Checked = menuViewAxes.Checked;
			expPlotter.Invalidate();
		}

		private void btnViewAxes_Click(object sender, EventArgs e)
		{
			expPlotter.Axes = menuViewAxes.Checked = btnViewAxes.Checked;
			expPlotter.Invalidate();
		}

		private void menuMultiplesOfPi_Click(object sender, EventArgs e)
		{
			expPlotter.MultiplesOfPi = btnMultiplesOfPi.Checked = menuMultiplesOfPi.Checked;
			expPlotter.Invalidate();
		}

		private void btnMultiplesOfPi_Click(object sender, EventArgs e)
		{
			expPlotter.MultiplesOfPi = menuMultiplesOfPi.Checked = btnMultiplesOfPi.Checked;
			expPlotter.Invalidate();
		}

		private void menuViewLabels_Click(object sender, EventArgs e)
		{
			expPlotter.Labels = btnViewLabels.Checked = menuViewLabels.Checked;
			expPlotter.Invalidate();
		}

		private void btnViewLabels_Click(object sender, EventArgs e)
		{
			expPlotter.Labels = menuViewLabels.Checked = btnViewLabels.Checked;
			expPlotter.Invalidate();
		}

		private void menuViewLegend_Click(object sender, EventArgs e)
		{
			expPlotter.Legend = btnViewLegend.Checked = menuViewLegend.Checked;
			expPlotter.Invalidate();
		}

		private void btnViewLegend_Click(object sender, EventArgs e)
		{
			expPlotter.Legend = menuViewLegend.Checked = btnViewLegend.Checked;
			expPlotter.Invalidate();
		}

		private void menuViewDerivative_Click(object sender, EventArgs e)
		{
			expPlotter.Derivative = btnViewDerivative.Checked = menuViewDerivative.Checked;
			expPlotter.Invalidate();
		}

		private void btnViewDerivative_Click(object sender, EventArgs e)
		{
			expPlotter.Derivative = menuViewDerivative.Checked = btnViewDerivative.Checked;
			expPlotter.Invalidate();
		}

		private void menuZoomIn_Click(object sender, EventArgs e)
		{
			// The two flags select the axes: (true,false) is used for the X commands and
			// (false,true) for the Y commands. Each zoom command then moves the slider one step in
			// the same direction.
			expPlotter.ZoomIn(true,true);
			UpdateTrackZoom(true);
		}

		private void menuZoomOut_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(true,true);
			UpdateTrackZoom(false);
		}

		private void menuZoomInX_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomIn(true,false);
			UpdateTrackZoom(true);
		}

		private void menuZoomOutX_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(true,false);
			UpdateTrackZoom(false);
		}

		private void menuZoomInY_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomIn(false,true);
			UpdateTrackZoom(true);
		}

		private void menuZoomOutY_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(false,true);
			UpdateTrackZoom(false);
		}

		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomIn(true,true);
			UpdateTrackZoom(true);
		}

		private void btnZoomOut_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(true,true);
			UpdateTrackZoom(false);
		}

		private void btnZoomInX_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomIn(true,false);
			UpdateTrackZoom(true);
		}

		private void btnZoomOutX_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(true,false);
			UpdateTrackZoom(false);
		}

		private void btnZoomInY_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomIn(false,true);
			UpdateTrackZoom(true);
		}

		private void btnZoomOutY_Click(object sender, EventArgs e)
		{
			expPlotter.ZoomOut(false,true);
			UpdateTrackZoom(false);
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			// Both copy commands render the export bitmap and place it on the clipboard instead of
			// writing a file.
			SaveImage(true);
		}

		private void menuCopy_Click(object sender, EventArgs e)
		{
			SaveImage(true);
		}
        
		private void menuOpen_Click(object sender, EventArgs e)
		{
			Open();
		}

		private void btnOpen_Click(object sender, EventArgs e)
        {
			Open();
		}

		private void menuSave_Click(object sender, EventArgs e)
		{
			Save();
		}

		private void btnSave_Click(object sender, EventArgs e)
        {
			Save();
		}

		private void btnSaveImage_Click(object sender, EventArgs e)
		{
			SaveImage(false);
		}

		private void menuSaveImage_Click(object sender, EventArgs e)
		{
			SaveImage(false);
		}

		private void trackZoom_ValueChanged(object sender, EventArgs e)
		{
			// Slider moves made by the code run with updating set and return here, so only user
			// drags zoom the plotter.
			if (updating) 
				return;
			updating = true;

			try
			{
				// Passes the new and previous slider values, then keeps the new one as the base
				// for the next change.
				expPlotter.Zoom(trackZoom.Value,prevZoom);
				prevZoom = trackZoom.Value;
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}

			updating = false;
		}

		/// <summary>
		/// The plotter has already been zoomed, so this only moves the slider one step within
		/// Minimum..Maximum. Setting updating stops ValueChanged from zooming a second time. At a
		/// limit the slider stays where it is.
		/// </summary>
		private void UpdateTrackZoom(bool zoomIn)
		{
			updating = true;

			try
			{
				if (zoomIn && trackZoom.Value < trackZoom.Maximum) 
					trackZoom.Value ++;
				else if (!zoomIn && trackZoom.Value > trackZoom.Minimum) 
					trackZoom.Value --;
				prevZoom = trackZoom.Value;
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}

			updating = false;
		}

		private void Open()
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = @"Text files (*.txt)|*.txt|All files (*.*)|*.*";
				dlg.FileName = @"expression";
				if (dlg.ShowDialog() == DialogResult.OK)
				{					
					Open(dlg.FileName,true);
				}
			}	
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		/// <summary>
		/// Only the first line of the file is read, matching Save, which writes one line. AddToList
		/// then adds it to the list. addMru is false when the file comes from the recent list,
		/// which already contains it.
		/// </summary>
		private void Open(string path, bool addMru)
		{
			if (path.Length == 0) return;

			try
			{
				TextReader reader;
				reader = new StreamReader(path);
				txtExpression.Text = (reader.ReadLine());
				AddToList();
				reader.Close(); reader = null;

				if (addMru && mostRecentFiles != null)
				{	
					mostRecentFiles.AddMru(settings,path,null,false);
					UpdateMRUMenu();
				}				
			}	
			catch (Exception ex) {MyMsgBox.ErrorBoxOpen(this, ex, path, staticVariables);}
		}

		/// <summary>
		/// Writes the text box contents as one line; a successful save also adds the path to the
		/// recent-files menu.
		/// </summary>
		private void Save()
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = @"Text files (*.txt)|*.txt|All files (*.*)|*.*";
				dlg.FileName = filename;
				if (dlg.ShowDialog() == DialogResult.OK)
				{			
					filename = dlg.FileName;
					TextWriter writer = new StreamWriter(filename);
					writer.WriteLine(txtExpression.Text);
					writer.Flush();	
					writer.Close(); writer = null;
					
					if (mostRecentFiles != null)
					{	
						mostRecentFiles.AddMru(settings,dlg.FileName,null,false);
						UpdateMRUMenu();
					}
				}
			}
			catch (Exception ex) {MyMsgBox.ErrorBoxSave(this, ex, filename, staticVariables);}
		}

		/// <summary>
		/// GetSaveImage asks for the size and renders the bitmap; saveImg stays null when that
		/// dialog is cancelled. The clipboard case ends after copying. Otherwise the file dialog,
		/// the optional JPG/GIF options and the write follow.
		/// </summary>
		private void SaveImage(bool clipBoard)
        {
			this.Refresh();

			try 
			{
				Cursor = Cursors.WaitCursor;
				GetSaveImage();
				if (saveImg == null)
				{
					Cursor = Cursors.Default;
					return;
				}

				if (clipBoard)
				{
					Clipboard.SetImage(saveImg);
					return;
				}

				int i = imageFile.LastIndexOf(@".");
				// A name with no dot, or only a leading one as in ".png", gives BMP, because i
				// must be greater than 0.
				string ext = (i > 0) ? imageFile.Substring(i + 1).ToUpper() : @"BMP";
				saveFileDialog.FileName = imageFile;
				saveFileDialog.AddExtension = true;
				saveFileDialog.Filter = MyFilter.SaveDialogFilterSimple();
				saveFileDialog.FilterIndex = MyFilter.SaveDialogFilterIndexSimple(ext);
				Cursor = Cursors.Default;

				if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
					return;

				if (saveFileDialog.FileName == "")
					return;


				this.Refresh();
				imageFile = saveFileDialog.FileName;

				i = imageFile.LastIndexOf(@".");
				ext = (i > 0) ? imageFile.Substring(i + 1).ToUpper() : @"BMP";
				ext.ToUpper();
				// JPG and GIF first open an options dialog, and cancelling it aborts the export.
				// Other extensions are written with the stored values unchanged.
				if (ext == "JPG")
				{
					this.Refresh();
					if (!MyImage.JPGQuality(this,ref jpgForm,staticVariables,saveImg,ref quality))
						return;
				}
				else if (ext == "GIF")
				{
					this.Refresh();
					if (!MyImage.GIFQuality(this,ref gifForm,staticVariables,saveImg,ref threshold, ref dithering))
						return;
				}

				this.Refresh();
				Cursor = Cursors.WaitCursor;

				MyImage.Save(staticVariables, saveImg, imageFile, ext, quality, threshold, dithering);					
			}
			catch (Exception ex) {MyMsgBox.ErrorBoxSave(this, ex, imageFile, staticVariables);}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// The size dialog is created once and reused, with Init called before each showing. The
		/// plotter draws into a new 32bpp ARGB bitmap of the chosen size, and the resolution is
		/// applied afterwards.
		/// </summary>
		private void GetSaveImage()
		{
			try
			{
				if (newImageForm == null)
					newImageForm = new NewImageForm(staticVariables, new HelpDelegate(ShowHelp));                
				newImageForm.Init();
				// The old bitmap is disposed first, so only one export bitmap is held and on cancel
				// saveImg is null: SaveImage then does nothing.
				Utility.DisposeImage(ref saveImg);
				if (newImageForm.ShowDialog() != DialogResult.OK)
					return;

				saveImg = new Bitmap(newImageForm.ImageWidth,newImageForm.ImageHeight,System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                this.Refresh();
				expPlotter.Apply(saveImg);
                saveImg.SetResolution(newImageForm.ImageResolution,newImageForm.ImageResolution);
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
			Cursor = Cursors.Default;
		}

        /// <summary>
        /// Each read builds a new Graph from the plotter.
        /// </summary>
        public Graph Filter
        {
            get
            {
                return new Graph(expPlotter);
            }
        }

		#region Recent Files

		private void menuMRU0_Click(object sender, EventArgs e)
		{
			// Menu items 0 to 9 map to indexes 0 to 9 in OpenRecentFile.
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
			if (mostRecentFiles == null)
				return;
			if (MyMsgBox.AskYesNo(this,LP.Text(staticVariables.language,LanguageItem.ClearListQuestion),staticVariables) == DialogResult.Yes) 
			{	
				mostRecentFiles.ClearMru(settings);
				UpdateMRUMenu();
			}
		}

		private void OpenRecentFile(int index)
		{
			try
			{
				Refresh();
				Cursor = Cursors.WaitCursor;

				if (mostRecentFiles == null)
					return;

				// Indexes are counted from the end of the file list: with Count 5, index 0 reads
				// element 4 and index 4 reads element 0.
				string file = mostRecentFiles.GetFileList()[mostRecentFiles.Count - 1 - index].FileName;
				try
				{
					Open(file,false);
				}
				catch (Exception ex)
				{
					MyMsgBox.ErrorBoxOpen(this, ex, file, staticVariables);
					if (mostRecentFiles != null)
                        mostRecentFiles.RemoveMru(settings,file);
					UpdateMRUMenu();
				}
			}
			catch {}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Loads the list if it has not been loaded, hides the clear item and its separator when
		/// the list is empty, and refreshes all ten menu items.
		/// </summary>
		private void UpdateMRUMenu()
		{			
			try 
			{
				if (mostRecentFiles == null)
					MostRecentFiles.LoadMruList(ref mostRecentFiles,settings);

				menuClearList.Visible = menuClearListSeperator.Visible = mostRecentFiles.Count > 0;

				mostRecentFiles.UpdateMRUMenuItem(menuMRU0,0);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU1,1);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU2,2);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU3,3);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU4,4);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU5,5);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU6,6);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU7,7);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU8,8);
				mostRecentFiles.UpdateMRUMenuItem(menuMRU9,9);
			} 
			catch (Exception ex) {MyMsgBox.ErrorBoxDev(this, ex, staticVariables);}
		}

		#endregion

		#endregion

		#region Expressions



		private void expPlotter_Click(object sender, EventArgs e)
		{
			// Gives the plotter focus, since WinForms sends mouse-wheel messages to the focused
			// control.
			expPlotter.Select();
		}

		/// <summary>
		/// True while txtExpression_TextChanged is running, so the handler does not re-enter
		/// itself.
		/// </summary>
		private bool writingText;

		private void txtExpression_TextChanged(object sender, EventArgs e)
		{
			// WriteText rewrites the box, which raises this event again; those calls pass.
			if (writingText) return;
			writingText = true;
			// The caret position is saved because WriteText may rewrite the text, which would move
			// the caret to the start. WriteText leaves one character selected, so the caret is put
			// back with no selection (typing would replace that character).
			int i = txtExpression.SelectionStart;
			WriteText(txtExpression.Text);
			txtExpression.Select(i, 0);
			writingText = false;
		}

		#endregion

		#region History

		/// <summary>
		/// A count of -1 undoes, +1 redoes and 0 reapplies the current slot. The index stays within
		/// 0..999, and redo is enabled only while the next slot is filled.
		/// </summary>
		public void Back(int count)
		{
			try
			{
				if (count == 0) GetHistory(count);
				else if (count < 0 && hisIndex > 0)
				{
					hisIndex --;
					GetHistory(count);
				}
				else if (count > 0 && hisIndex < 999)
				{
					hisIndex ++;
					GetHistory(count);
				}

				btnUndo.Enabled = (hisIndex > 0);
				menuRedo.Enabled = btnRedo.Enabled = ((hisIndex < 999) && (history[hisIndex + 1] != null));
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		/// <summary>
		/// Slot 0 restores colors, scale and expressions together. Any other slot restores only the
		/// part its action names.
		/// </summary>
		public void GetHistory(int count)
		{
            try
            {
			    updating = true;
			    History h = history[hisIndex];

			    if (hisIndex == 0 || h.action == HisAction.COLORS)
			    {
				    History h1 = h;
				    // On undo the nearest slot at or before this one that has colors is used.
				    // On redo or refresh only the current slot is used.
				    if (count < 0) for (int i = hisIndex; i >= 0; i--)
					    if (history[i].colors != null)
					    {
						    h1 = history[i];
						    break;
					    }
				    if (h1.colors != null)
				    {
                        for (int i = 0; i < colors.Length; i ++)
                            colors[i] = h1.colors[i];
                        UpdateControls();
                        if (hisIndex != 0)
                            RefreshPlotter();
				    }
			    }

			    if (hisIndex == 0 || h.action == HisAction.PLOTTER)
			    {
                    // The scale is applied only when both the X and Y ranges are non-empty.
                    if (h.startX != h.endX && h.startY != h.endY)
				    {
					    expPlotter.SetScale(h);
					    if (hisIndex != 0) 
                            expPlotter.Invalidate();
				    }
			    }

			    if (hisIndex == 0 || h.action == HisAction.EXPRESSIONS)
			    {
                    if (h.expressions != null && h.expressions_checked != null)
				    {
                        // Rebuilds the list from the stored texts and check states, which share
                        // indexes.
                        listFunctions.Items.Clear();
					    for (int i = 0; i < h.expressions.Length; i ++)
						    listFunctions.Items.Add(h.expressions[i],h.expressions_checked[i]);
					    updating = false;
					    if (hisIndex != 0) 
					    {
						    RefreshPlotter();
					    }
				    }
			    }

			    // For slot 0 the plot is refreshed once at the end, not once per restored part.
			    if (hisIndex == 0) RefreshPlotter();
            }
            catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
			updating = false;
		}

		/// <summary>
		/// Records a new state after the current one. With updating set nothing is recorded, so
		/// restores and bulk changes add no extra entries.
		/// </summary>
		public void UpdateHistory(HisAction action)
		{
			updateHistory = false;
			if (updating) 
				return;

            try
            {
			    hisIndex ++;
			    // When the array is full, the oldest slot is disposed and the rest shift down one
			    // place, so the new entry goes into the last slot, 999.
			    if (hisIndex == MAX_HIS)
			    {
				    hisIndex = 999;
				    if (history[0] != null) 
				    {
					    history[0].Dispose();
					    history[0] = null;
				    }
					
				    for (int i = 1; i < MAX_HIS; i ++) 					
					    history[i - 1] = history[i];
			    }
			    else for (int i = hisIndex; i < MAX_HIS; i ++)
					     if (history[i] != null) 
					     {
						     history[i].Dispose();
						     history[i] = null;
					     }

			    // Only these three actions store an entry; any other action leaves the slot null.
			    if (action == HisAction.COLORS)
                    history[hisIndex] = new History(colors);
                else if (action == HisAction.PLOTTER)
				    history[hisIndex] = new History(expPlotter.StartX,expPlotter.EndX,expPlotter.StartY,expPlotter.EndY);
			    else if (action == HisAction.EXPRESSIONS)				
				    history[hisIndex] = new History(listFunctions);

			    btnUndo.Enabled = (hisIndex > 0);
			    menuRedo.Enabled = btnRedo.Enabled = ((hisIndex < 999) && (history[hisIndex + 1] != null));
            }
            catch { }
		}

		#endregion

		#region Event Handlers

		private void menuRefresh_Click(object sender, EventArgs e)
		{
			// Both refresh commands call SetTimer.
			SetTimer();
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			SetTimer();
		}

		private void menuUndo_Click(object sender, EventArgs e)
		{
			// Undo commands step back one slot and redo commands step forward one.
			Back(-1);
		}

		private void menuRedo_Click(object sender, EventArgs e)
		{
			Back(1);
		}

		private void btnUndo_Click(object sender, EventArgs e)
		{
			Back(-1);
		}

		private void btnRedo_Click(object sender, EventArgs e)
		{
			Back(1);
		}

		// expressions

		private void AddToList()
		{
			try
			{
				// Spaces are stripped first; if the box is then empty, nothing is added and no
				// history is recorded.
				txtExpression.Text = txtExpression.Text.Replace(" ","");
				if (txtExpression.Text.Length > 0)
				{
					AddExpression();
					// Selects the item that was just appended.
					listFunctions.SelectedIndex = listFunctions.Items.Count - 1;
					listFunctions.Refresh();
					
					UpdateHistory(HisAction.EXPRESSIONS);
					SetTimer();			
				}
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		private void menuFunctionsClearList_Click(object sender, EventArgs e)
		{
			ClearList();
		}

		private void btnClearList_Click(object sender, EventArgs e)
		{
			ClearList();
		}

		private void menuRemove_Click(object sender, EventArgs e)
		{
			Remove();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			Remove();
		}

		private void menuCheckAll_Click(object sender, EventArgs e)
		{
			CheckAll();
		}

		private void btnCheckAll_Click(object sender, EventArgs e)
		{
			CheckAll();
		}

		private void menuUncheckAll_Click(object sender, EventArgs e)
		{
			UncheckAll();
		}

		private void btnUncheckAll_Click(object sender, EventArgs e)
		{
			UncheckAll();
		}

		private void menuExamples_Click(object sender, EventArgs e)
		{
			Examples();
		}

		private void btnExamples_Click(object sender, EventArgs e)
		{
			Examples();
		}

		// expressions

		private void ClearList()
		{
			try
			{
				listFunctions.Items.Clear();
                UpdateHistory(HisAction.EXPRESSIONS);
				SetTimer();			
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		private void Remove()
		{
			try
			{
				int i = listFunctions.SelectedIndex;
				listFunctions.Items.Remove(listFunctions.SelectedItem);
				// Keeps the selection at the same position, or on the new last item when the last
				// one was removed. For example, removing index 2 of 3 items selects index 1, and
				// removing the only item leaves no selection.
				if (i == listFunctions.Items.Count) 
					i--;
				if (i != -1)
					listFunctions.SelectedIndex = i;
                UpdateHistory(HisAction.EXPRESSIONS);
				SetTimer();			
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		private void CheckAll()
		{
			try
			{
				// Any history update raised while items change is skipped by UpdateHistory's
				// guard; a single entry is recorded after the loop.
				updating = true;
				for (int i = 0; i < listFunctions.Items.Count; i ++)
					listFunctions.SetItemChecked(i,true);
				updating = false;

				UpdateHistory(HisAction.EXPRESSIONS);
				SetTimer();
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		private void UncheckAll()
		{
			try
			{
				updating = true;
				for (int i = 0; i < listFunctions.Items.Count; i ++)
					listFunctions.SetItemChecked(i,false);
				updating = false;

				UpdateHistory(HisAction.EXPRESSIONS);
				SetTimer();
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}
		}

		private void Examples()
		{
			try
			{
				// Replaces the list with the display functions, checking only "x^2". updating is
				// cleared outside the try block, so it is reset even after an error, and then one
				// history entry is recorded.
				updating = true;
				listFunctions.Items.Clear();
				for (int i = 0; i < displayFunctions.Length; i ++)
				{
					string s = displayFunctions[i];
					listFunctions.Items.Add(s + (s=="pi" || s=="e" || s=="deg" || s.Contains("x")? "" : "(x)"),(s=="x^2"));
				}
			}
			catch (Exception ex) {MyMsgBox.ErrorBox(this, ex, staticVariables);}

			updating = false;
			UpdateHistory(HisAction.EXPRESSIONS);
			SetTimer();			
		}
		#endregion
	}
}
