using System;
using System.Drawing;
using System.Windows.Forms;

namespace GraphingLibrary
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        private const int COLOR_LENGTH = 10;
        private const int MAX_HIS = 1000;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckedListBox listFunctions;
        private ExpressionPlotter expPlotter;
        private System.Windows.Forms.Label lblLineWidth;
        private System.Windows.Forms.RichTextBox txtExpression;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.StatusBarPanel cursorPanel;
        private System.Windows.Forms.StatusBarPanel commentPanel;
        private System.Windows.Forms.Button btnDec0;
        private System.Windows.Forms.Button btnTan;
        private System.Windows.Forms.Button btnDivision;
        private System.Windows.Forms.Button btnMultiply;
        private System.Windows.Forms.Button btnMinus;
        private System.Windows.Forms.Button btnPlus;
        private System.Windows.Forms.Button btnDec6;
        private System.Windows.Forms.Button btnDec5;
        private System.Windows.Forms.Button btnDec4;
        private System.Windows.Forms.Button btnSin;
        private System.Windows.Forms.Button btnExp;
        private System.Windows.Forms.Button btnDec3;
        private System.Windows.Forms.Button btnDec2;
        private System.Windows.Forms.Button btnPoint;
        private System.Windows.Forms.Button btnDec1;
        private System.Windows.Forms.Button btnCos;
        private System.Windows.Forms.Button btnLn;
        private System.Windows.Forms.Button btnDec9;
        private System.Windows.Forms.Button btnDec8;
        private System.Windows.Forms.Button btnDec7;
        private System.Windows.Forms.Button btnSqrt;
        private System.Windows.Forms.Button btnRightParenthesis;
        private System.Windows.Forms.Button btnLeftParenthesis;
        private System.Windows.Forms.Button btnX;
        private System.Windows.Forms.Button btnPow;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnEquals;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelExpPlotter;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Button btnDownRight;
        private System.Windows.Forms.Button btnDownLeft;
        private System.Windows.Forms.Button btnUpRight;
        private System.Windows.Forms.Button btnUpLeft;
        private System.Windows.Forms.Button btnPi;
        private System.Windows.Forms.Button btnE;
        public System.Windows.Forms.Button btnColor3;
        public System.Windows.Forms.Button btnColor6;
        public System.Windows.Forms.Button btnColor7;
        public System.Windows.Forms.Button btnColor8;
        public System.Windows.Forms.Button btnColor4;
        public System.Windows.Forms.Button btnColor2;
        public System.Windows.Forms.Button btnColor1;
        public System.Windows.Forms.Button btnColor5;
        public System.Windows.Forms.Button btnColor9;
        private System.Windows.Forms.Label lblGraphColors;
        private System.Windows.Forms.Label lblBackground;
        public System.Windows.Forms.Button btnBackgroundColor;
        public System.Windows.Forms.Button btnColor10;
        private System.Windows.Forms.Label lblGrid;
        public System.Windows.Forms.Button btnViewGridColor;
        private System.Windows.Forms.Label lblXYAxes;
        public System.Windows.Forms.Button btnColorXYAxes;
        private System.Windows.Forms.CheckBox chkAutoAxesColor;
        private System.Windows.Forms.Button btnXX;
        private System.Windows.Forms.Button btnXXX;
        private System.Windows.Forms.Button btnMod;
        private System.Windows.Forms.Button btnAtan;
        private System.Windows.Forms.Button btnAcos;
        private System.Windows.Forms.Button btnAsin;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnUndo;
        private System.Windows.Forms.ToolStripButton btnRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnViewGrid;
        private System.Windows.Forms.ToolStripButton btnViewLegend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnClearList;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripButton btnCheckAll;
        private System.Windows.Forms.ToolStripButton btnUncheckAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnExamples;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton btnZoomIn;
        private System.Windows.Forms.ToolStripButton btnZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnViewAxes;
        private System.Windows.Forms.CheckBox chkDashes;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuSave;
        private System.Windows.Forms.ToolStripMenuItem menuSaveImage;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuPageSetup;
        private System.Windows.Forms.ToolStripMenuItem menuPrint;
        private System.Windows.Forms.ToolStripMenuItem menuPrintPreview;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem menuRecentFiles;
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
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuEdit;
        private System.Windows.Forms.ToolStripMenuItem menuUndo;
        private System.Windows.Forms.ToolStripMenuItem menuRedo;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuZoomIn;
        private System.Windows.Forms.ToolStripMenuItem menuZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem menuRefresh;
        private System.Windows.Forms.ToolStripMenuItem menuFunctions;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem menuHelpHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem menuAbout;
        private System.Windows.Forms.ToolStripMenuItem menuViewLegend;
        private System.Windows.Forms.ToolStripMenuItem menuViewGrid;
        private System.Windows.Forms.ToolStripMenuItem menuViewAxes;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem menuCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuFunctionsClearList;
        private System.Windows.Forms.ToolStripMenuItem menuRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem menuUncheckAll;
        private System.Windows.Forms.ToolStripMenuItem menuExamples;
        private System.Windows.Forms.ToolStripMenuItem menuCheckAll;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripButton btnSaveImage;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.ToolStripMenuItem menuDefaultValues;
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
        private System.Windows.Forms.ToolStripButton btnViewDerivative;
        private System.Windows.Forms.ToolStripMenuItem menuViewDerivative;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.NumericUpDown penWidth;
        private System.Windows.Forms.ToolStripMenuItem menuMultiplesOfPi;
        private System.Windows.Forms.ToolStripButton btnMultiplesOfPi;
        public System.Windows.Forms.Button btnFontColor;
        private System.Windows.Forms.ToolStripButton btnZoomInX;
        private System.Windows.Forms.ToolStripButton btnZoomOutX;
        private System.Windows.Forms.ToolStripButton btnZoomInY;
        private System.Windows.Forms.ToolStripButton btnZoomOutY;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem menuZoomInX;
        private System.Windows.Forms.ToolStripMenuItem menuZoomOutX;
        private System.Windows.Forms.ToolStripMenuItem menuZoomInY;
        private System.Windows.Forms.ToolStripMenuItem menuZoomOutY;
        private System.Windows.Forms.StatusBarPanel rangePanel;
        private System.Windows.Forms.CheckBox chkMaintainAspectRatio;
        private System.Windows.Forms.ToolStripMenuItem menuViewLabels;
        private System.Windows.Forms.ToolStripButton btnViewLabels;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox pictureBox2;
        private FotoviewLibrary.MyTrackbar trackZoom;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ToolStripMenuItem menuDockLeft;
        private System.Windows.Forms.ToolStripMenuItem menuDockRight;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripMenuItem menuRussian;
        private System.Windows.Forms.ToolStripMenuItem menuPolish;
        private System.Windows.Forms.ToolStripMenuItem menuRussian2;
        private System.Windows.Forms.ToolStripMenuItem menuPolish2;
        private FotoviewLibrary.MostRecentFiles mostRecentFiles;
        private FotoviewLibrary.FormAbout formAbout;
        private AdobeColorPicker.ColorPickerForm ColorPickerForm;
        private FotoviewLibrary.NewImageForm newImageForm;
        private System.Drawing.Bitmap saveImg;
        private FotoviewLibrary.PreviewForm1 jpgForm;
        private FotoviewLibrary.PreviewForm2 gifForm;
        private int prevZoom;
        private bool updating;
        private bool updateHistory;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the window (menu, toolbar, status bar, the left panel with the expression box,
        /// calculator, function list, colours, navigation and OK/Cancel, and the plotter) and wires
        /// the handlers. The plotter's mouse move and wheel are wired in Init.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Button Btn(Control parent, string text, int x, int y, int w, EventHandler click)
            {
                Button b = new Button();
                b.Text = text;
                b.Bounds = new Rectangle(x, y, w, w < 30 ? w : 24);
                b.Margin = Padding.Empty;
                b.UseVisualStyleBackColor = true;
                if (click != null) b.Click += click;
                parent.Controls.Add(b);
                return b;
            }
            Button ColorBtn(Control parent, int x, int y, EventHandler click)
            {
                Button b = Btn(parent, "", x, y, 22, click);
                b.FlatStyle = FlatStyle.Flat;
                b.UseVisualStyleBackColor = false;
                return b;
            }
            Label Lbl(Control parent, string text, int x, int y, int w)
            {
                Label l = new Label();
                l.Text = text;
                l.Bounds = new Rectangle(x, y + 4, w, 16);
                parent.Controls.Add(l);
                return l;
            }
            CheckBox Chk(Control parent, string text, int x, int y, int w, EventHandler checkedChanged)
            {
                CheckBox c = new CheckBox();
                c.Text = text;
                c.Bounds = new Rectangle(x, y, w, 22);
                c.CheckedChanged += checkedChanged;
                parent.Controls.Add(c);
                return c;
            }
            ToolStripMenuItem Item(string text, EventHandler click, Keys keys = Keys.None)
            {
                ToolStripMenuItem m = new ToolStripMenuItem(text);
                m.ShortcutKeys = keys;
                if (click != null) m.Click += click;
                return m;
            }
            ToolStripButton TBtn(string text, EventHandler click)
            {
                ToolStripButton b = new ToolStripButton(text);
                b.DisplayStyle = ToolStripItemDisplayStyle.Text;
                b.Click += click;
                return b;
            }

            // menu
            menuStrip = new MenuStrip();
            menuFile = Item("File", null);
            menuOpen = Item("Open", menuOpen_Click, Keys.Control | Keys.O);
            menuSave = Item("Save", menuSave_Click, Keys.Control | Keys.S);
            menuSaveImage = Item("Save image", menuSaveImage_Click);
            toolStripMenuItem1 = new ToolStripSeparator();
            menuPageSetup = Item("Page setup", menuPageSetup_Click);
            menuPrintPreview = Item("Print preview", menuPrintPreview_Click);
            menuPrint = Item("Print", menuPrint_Click, Keys.Control | Keys.P);
            toolStripMenuItem4 = new ToolStripSeparator();
            menuRecentFiles = Item("Recent files", null);
            menuMRU0 = Item("1", menuMRU0_Click);
            menuMRU1 = Item("2", menuMRU1_Click);
            menuMRU2 = Item("3", menuMRU2_Click);
            menuMRU3 = Item("4", menuMRU3_Click);
            menuMRU4 = Item("5", menuMRU4_Click);
            menuMRU5 = Item("6", menuMRU5_Click);
            menuMRU6 = Item("7", menuMRU6_Click);
            menuMRU7 = Item("8", menuMRU7_Click);
            menuMRU8 = Item("9", menuMRU8_Click);
            menuMRU9 = Item("10", menuMRU9_Click);
            menuClearListSeperator = new ToolStripSeparator();
            menuClearList = Item("Clear recent list", menuClearList_Click);
            menuRecentFiles.DropDownItems.AddRange(new ToolStripItem[] { menuMRU0, menuMRU1, menuMRU2, menuMRU3, menuMRU4,
                menuMRU5, menuMRU6, menuMRU7, menuMRU8, menuMRU9, menuClearListSeperator, menuClearList });
            toolStripMenuItem6 = new ToolStripSeparator();
            menuExit = Item("Exit", menuExit_Click);
            menuFile.DropDownItems.AddRange(new ToolStripItem[] { menuOpen, menuSave, menuSaveImage, toolStripMenuItem1,
                menuPageSetup, menuPrintPreview, menuPrint, toolStripMenuItem4, menuRecentFiles, toolStripMenuItem6, menuExit });

            menuEdit = Item("Edit", null);
            menuUndo = Item("Undo", menuUndo_Click);
            menuRedo = Item("Redo", menuRedo_Click);
            toolStripMenuItem3 = new ToolStripSeparator();
            menuCopy = Item("Copy image", menuCopy_Click);
            toolStripMenuItem5 = new ToolStripSeparator();
            menuRefresh = Item("Refresh", menuRefresh_Click, Keys.F5);
            menuEdit.DropDownItems.AddRange(new ToolStripItem[] { menuUndo, menuRedo, toolStripMenuItem3, menuCopy, toolStripMenuItem5, menuRefresh });

            menuView = Item("View", null);
            menuDockLeft = Item("Dock left", menuDockLeft_Click);
            menuDockRight = Item("Dock right", menuDockRight_Click);
            toolStripMenuItem12 = new ToolStripSeparator();
            menuViewGrid = Item("Grid", menuViewGrid_Click);
            menuViewAxes = Item("Axes", menuViewAxes_Click);
            menuMultiplesOfPi = Item("Multiples of pi", menuMultiplesOfPi_Click);
            menuViewLabels = Item("Labels", menuViewLabels_Click);
            menuViewLegend = Item("Legend", menuViewLegend_Click);
            menuViewDerivative = Item("Derivative", menuViewDerivative_Click);
            menuViewGrid.CheckOnClick = menuViewAxes.CheckOnClick = menuMultiplesOfPi.CheckOnClick = true;
            menuViewLabels.CheckOnClick = menuViewLegend.CheckOnClick = menuViewDerivative.CheckOnClick = true;
            toolStripMenuItem10 = new ToolStripSeparator();
            menuDefaultValues = Item("Default values", menuDefaultValues_Click);
            toolStripMenuItem11 = new ToolStripSeparator();
            menuZoomIn = Item("Zoom in", menuZoomIn_Click);
            menuZoomOut = Item("Zoom out", menuZoomOut_Click);
            menuZoomInX = Item("Zoom in X", menuZoomInX_Click);
            menuZoomOutX = Item("Zoom out X", menuZoomOutX_Click);
            menuZoomInY = Item("Zoom in Y", menuZoomInY_Click);
            menuZoomOutY = Item("Zoom out Y", menuZoomOutY_Click);
            menuView.DropDownItems.AddRange(new ToolStripItem[] { menuDockLeft, menuDockRight, toolStripMenuItem12, menuViewGrid,
                menuViewAxes, menuMultiplesOfPi, menuViewLabels, menuViewLegend, menuViewDerivative, toolStripMenuItem10,
                menuDefaultValues, toolStripMenuItem11, menuZoomIn, menuZoomOut, menuZoomInX, menuZoomOutX, menuZoomInY, menuZoomOutY });

            menuFunctions = Item("Functions", null);
            menuFunctionsClearList = Item("Clear list", menuFunctionsClearList_Click);
            menuRemove = Item("Remove", menuRemove_Click);
            toolStripMenuItem8 = new ToolStripSeparator();
            menuCheckAll = Item("Check all", menuCheckAll_Click);
            menuUncheckAll = Item("Uncheck all", menuUncheckAll_Click);
            toolStripMenuItem2 = new ToolStripSeparator();
            menuExamples = Item("Examples", menuExamples_Click);
            menuFunctions.DropDownItems.AddRange(new ToolStripItem[] { menuFunctionsClearList, menuRemove, toolStripMenuItem8,
                menuCheckAll, menuUncheckAll, toolStripMenuItem2, menuExamples });

            menuLanguage = Item("Language", null);
            menuEnglish = Item("English", menuEnglish_Click);
            menuFrench = Item("French", menuFrench_Click);
            menuGerman = Item("German", menuGerman_Click);
            menuSpanish = Item("Spanish", menuSpanish_Click);
            menuItalian = Item("Italian", menuItalian_Click);
            menuPortuguese = Item("Portuguese", menuPortuguese_Click);
            menuDutch = Item("Dutch", menuDutch_Click);
            menuRussian = Item("Russian", menuRussian_Click);
            menuPolish = Item("Polish", menuPolish_Click);
            menuLanguage.DropDownItems.AddRange(new ToolStripItem[] { menuEnglish, menuFrench, menuGerman, menuSpanish,
                menuItalian, menuPortuguese, menuDutch, menuRussian, menuPolish });

            menuHelp = Item("Help", null);
            menuHelpHelp = Item("Help", menuHelpHelp_Click, Keys.F1);
            toolStripMenuItem7 = new ToolStripSeparator();
            menuAbout = Item("About", menuAbout_Click);
            menuHelp.DropDownItems.AddRange(new ToolStripItem[] { menuHelpHelp, toolStripMenuItem7, menuAbout });
            menuStrip.Items.AddRange(new ToolStripItem[] { menuFile, menuEdit, menuView, menuFunctions, menuLanguage, menuHelp });

            // toolbar
            toolStripMain = new ToolStrip();
            toolStripMain.LayoutStyle = ToolStripLayoutStyle.Flow;
            btnOpen = TBtn("Open", btnOpen_Click);
            btnSave = TBtn("Save", btnSave_Click);
            btnSaveImage = TBtn("Image", btnSaveImage_Click);
            btnPrint = TBtn("Print", btnPrint_Click);
            toolStripSeparator1 = new ToolStripSeparator();
            btnCopy = TBtn("Copy", btnCopy_Click);
            btnUndo = TBtn("Undo", btnUndo_Click);
            btnRedo = TBtn("Redo", btnRedo_Click);
            btnRefresh = TBtn("Refresh", btnRefresh_Click);
            toolStripSeparator2 = new ToolStripSeparator();
            btnZoomIn = TBtn("+", btnZoomIn_Click);
            btnZoomOut = TBtn("-", btnZoomOut_Click);
            toolStripSeparator7 = new ToolStripSeparator();
            btnZoomInX = TBtn("X+", btnZoomInX_Click);
            btnZoomOutX = TBtn("X-", btnZoomOutX_Click);
            btnZoomInY = TBtn("Y+", btnZoomInY_Click);
            btnZoomOutY = TBtn("Y-", btnZoomOutY_Click);
            toolStripSeparator5 = new ToolStripSeparator();
            btnViewGrid = TBtn("Grid", btnViewGrid_Click);
            btnViewAxes = TBtn("Axes", btnViewAxes_Click);
            btnMultiplesOfPi = TBtn("π", btnMultiplesOfPi_Click);
            btnViewLabels = TBtn("Labels", btnViewLabels_Click);
            btnViewLegend = TBtn("Legend", btnViewLegend_Click);
            btnViewDerivative = TBtn("f'", btnViewDerivative_Click);
            btnViewGrid.CheckOnClick = btnViewAxes.CheckOnClick = btnMultiplesOfPi.CheckOnClick = true;
            btnViewLabels.CheckOnClick = btnViewLegend.CheckOnClick = btnViewDerivative.CheckOnClick = true;
            toolStripSeparator3 = new ToolStripSeparator();
            btnClearList = TBtn("Clear", btnClearList_Click);
            btnRemove = TBtn("Remove", btnRemove_Click);
            btnCheckAll = TBtn("All", btnCheckAll_Click);
            btnUncheckAll = TBtn("None", btnUncheckAll_Click);
            toolStripSeparator4 = new ToolStripSeparator();
            btnExamples = TBtn("Examples", btnExamples_Click);
            toolStripSeparator6 = new ToolStripSeparator();
            btnLanguage = new ToolStripDropDownButton("Language");
            menuEnglish2 = Item("English", menuEnglish_Click);
            menuFrench2 = Item("French", menuFrench_Click);
            menuGerman2 = Item("German", menuGerman_Click);
            menuSpanish2 = Item("Spanish", menuSpanish_Click);
            menuItalian2 = Item("Italian", menuItalian_Click);
            menuPortuguese2 = Item("Portuguese", menuPortuguese_Click);
            menuDutch2 = Item("Dutch", menuDutch_Click);
            menuRussian2 = Item("Russian", menuRussian_Click);
            menuPolish2 = Item("Polish", menuPolish_Click);
            btnLanguage.DropDownItems.AddRange(new ToolStripItem[] { menuEnglish2, menuFrench2, menuGerman2, menuSpanish2,
                menuItalian2, menuPortuguese2, menuDutch2, menuRussian2, menuPolish2 });
            toolStripSeparator8 = new ToolStripSeparator();
            btnHelp = TBtn("Help", btnHelp_Click);
            toolStripMain.Items.AddRange(new ToolStripItem[] { btnOpen, btnSave, btnSaveImage, btnPrint, toolStripSeparator1,
                btnCopy, btnUndo, btnRedo, btnRefresh, toolStripSeparator2, btnZoomIn, btnZoomOut, toolStripSeparator7,
                btnZoomInX, btnZoomOutX, btnZoomInY, btnZoomOutY, toolStripSeparator5, btnViewGrid, btnViewAxes,
                btnMultiplesOfPi, btnViewLabels, btnViewLegend, btnViewDerivative, toolStripSeparator3, btnClearList,
                btnRemove, btnCheckAll, btnUncheckAll, toolStripSeparator4, btnExamples, toolStripSeparator6, btnLanguage,
                toolStripSeparator8, btnHelp });

            // status bar
            statusBar = new StatusBar();
            cursorPanel = new StatusBarPanel();
            commentPanel = new StatusBarPanel();
            rangePanel = new StatusBarPanel();
            cursorPanel.Width = 200;
            commentPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            rangePanel.Width = 320;
            statusBar.Panels.AddRange(new StatusBarPanel[] { cursorPanel, commentPanel, rangePanel });
            statusBar.ShowPanels = true;

            // left panel: expression box, calculator, function list
            panelLeft = new Panel();
            panelLeft.Dock = DockStyle.Left;
            panelLeft.Width = 272;
            panelLeft.AutoScroll = true;
            txtExpression = new RichTextBox();
            txtExpression.Multiline = false;
            txtExpression.DetectUrls = false;
            txtExpression.Font = new Font("Arial", 10);
            txtExpression.Bounds = new Rectangle(4, 4, 256, 24);
            txtExpression.KeyPress += txtExpression_KeyPress;
            txtExpression.TextChanged += txtExpression_TextChanged;
            panelLeft.Controls.Add(txtExpression);

            panel1 = new Panel();
            panel1.Bounds = new Rectangle(4, 32, 260, 130);
            panel1.Font = new Font("Arial", 8);
            btnDec7 = Btn(panel1, "7", 0, 0, 31, btnDec7_Click);
            btnDec8 = Btn(panel1, "8", 32, 0, 31, btnDec8_Click);
            btnDec9 = Btn(panel1, "9", 64, 0, 31, btnDec9_Click);
            btnDivision = Btn(panel1, "/", 96, 0, 31, btnDivision_Click);
            btnLeftParenthesis = Btn(panel1, "(", 128, 0, 31, btnLeftParenthesis_Click);
            btnRightParenthesis = Btn(panel1, ")", 160, 0, 31, btnRightParenthesis_Click);
            btnSin = Btn(panel1, "sin", 192, 0, 31, btnSin_Click);
            btnAsin = Btn(panel1, "asin", 224, 0, 31, btnAsin_Click);
            btnDec4 = Btn(panel1, "4", 0, 26, 31, btnDec4_Click);
            btnDec5 = Btn(panel1, "5", 32, 26, 31, btnDec5_Click);
            btnDec6 = Btn(panel1, "6", 64, 26, 31, btnDec6_Click);
            btnMultiply = Btn(panel1, "*", 96, 26, 31, btnMultiply_Click);
            btnPow = Btn(panel1, "^", 128, 26, 31, btnPow_Click);
            btnMod = Btn(panel1, "%", 160, 26, 31, btnMod_Click);
            btnCos = Btn(panel1, "cos", 192, 26, 31, btnCos_Click);
            btnAcos = Btn(panel1, "acos", 224, 26, 31, btnAcos_Click);
            btnDec1 = Btn(panel1, "1", 0, 52, 31, btnDec1_Click);
            btnDec2 = Btn(panel1, "2", 32, 52, 31, btnDec2_Click);
            btnDec3 = Btn(panel1, "3", 64, 52, 31, btnDec3_Click);
            btnMinus = Btn(panel1, "-", 96, 52, 31, btnMinus_Click);
            btnXX = Btn(panel1, "x²", 128, 52, 31, btnXX_Click);
            btnXXX = Btn(panel1, "x³", 160, 52, 31, btnXXX_Click);
            btnTan = Btn(panel1, "tan", 192, 52, 31, btnTan_Click);
            btnAtan = Btn(panel1, "atan", 224, 52, 31, btnAtan_Click);
            btnDec0 = Btn(panel1, "0", 0, 78, 31, btnDec0_Click);
            btnPoint = Btn(panel1, ".", 32, 78, 31, btnPoint_Click);
            btnX = Btn(panel1, "x", 64, 78, 31, btnX_Click);
            btnPlus = Btn(panel1, "+", 96, 78, 31, btnPlus_Click);
            btnSqrt = Btn(panel1, "sqrt", 128, 78, 31, btnSqrt_Click);
            btnExp = Btn(panel1, "exp", 160, 78, 31, btnExp_Click);
            btnLn = Btn(panel1, "ln", 192, 78, 31, btnLn_Click);
            btnLog = Btn(panel1, "log", 224, 78, 31, btnLog_Click);
            btnPi = Btn(panel1, "π", 0, 104, 31, btnPi_Click);
            btnE = Btn(panel1, "e", 32, 104, 31, btnE_Click);
            btnClear = Btn(panel1, "C", 64, 104, 63, btnClear_Click);
            btnEquals = Btn(panel1, "=", 128, 104, 127, btnEquals_Click);
            panelLeft.Controls.Add(panel1);

            listFunctions = new CheckedListBox();
            listFunctions.Bounds = new Rectangle(4, 166, 256, 136);
            listFunctions.IntegralHeight = false;
            listFunctions.ItemCheck += listFunctions_ItemCheck;
            listFunctions.SelectedIndexChanged += listFunctions_SelectedIndexChanged;
            panelLeft.Controls.Add(listFunctions);

            // left panel: colours, line width, font
            pictureBox1 = new PictureBox();
            pictureBox1.BorderStyle = BorderStyle.Fixed3D;
            pictureBox1.Bounds = new Rectangle(4, 306, 256, 2);
            panelLeft.Controls.Add(pictureBox1);
            panel2 = new Panel();
            panel2.Bounds = new Rectangle(4, 310, 260, 150);
            lblGraphColors = Lbl(panel2, "Graph colours", 0, -4, 250);
            btnColor1 = ColorBtn(panel2, 0, 18, btnColor1_Click);
            btnColor2 = ColorBtn(panel2, 25, 18, btnColor2_Click);
            btnColor3 = ColorBtn(panel2, 50, 18, btnColor3_Click);
            btnColor4 = ColorBtn(panel2, 75, 18, btnColor4_Click);
            btnColor5 = ColorBtn(panel2, 100, 18, btnColor5_Click);
            btnColor6 = ColorBtn(panel2, 125, 18, btnColor6_Click);
            btnColor7 = ColorBtn(panel2, 150, 18, btnColor7_Click);
            btnColor8 = ColorBtn(panel2, 175, 18, btnColor8_Click);
            btnColor9 = ColorBtn(panel2, 200, 18, btnColor9_Click);
            btnColor10 = ColorBtn(panel2, 225, 18, btnColor10_Click);
            lblBackground = Lbl(panel2, "Background", 0, 46, 80);
            btnBackgroundColor = ColorBtn(panel2, 82, 46, btnBackgroundColor_Click);
            lblGrid = Lbl(panel2, "Grid", 128, 46, 80);
            btnViewGridColor = ColorBtn(panel2, 210, 46, btnViewGridColor_Click);
            lblXYAxes = Lbl(panel2, "XY axes", 0, 72, 80);
            btnColorXYAxes = ColorBtn(panel2, 82, 72, btnColorXYAxes_Click);
            chkAutoAxesColor = Chk(panel2, "Auto", 128, 72, 120, chkAutoAxesColor_CheckedChanged);
            lblLineWidth = Lbl(panel2, "Line width", 0, 98, 80);
            penWidth = new NumericUpDown();
            penWidth.Bounds = new Rectangle(82, 98, 44, 22);
            penWidth.Minimum = 1;
            penWidth.Maximum = 20;
            penWidth.Value = 2;
            penWidth.ValueChanged += penWidth_ValueChanged;
            panel2.Controls.Add(penWidth);
            chkDashes = Chk(panel2, "Dashes", 128, 98, 120, chkDashes_CheckedChanged);
            lblFont = Lbl(panel2, "Font", 0, 124, 80);
            btnFont = Btn(panel2, "Font...", 82, 124, 70, btnFont_Click);
            btnFontColor = ColorBtn(panel2, 156, 124, btnFontColor_Click);
            panelLeft.Controls.Add(panel2);

            // left panel: moving, zoom slider, aspect ratio
            pictureBox2 = new PictureBox();
            pictureBox2.BorderStyle = BorderStyle.Fixed3D;
            pictureBox2.Bounds = new Rectangle(4, 462, 256, 2);
            panelLeft.Controls.Add(pictureBox2);
            panel3 = new Panel();
            panel3.Bounds = new Rectangle(4, 466, 260, 84);
            btnUpLeft = Btn(panel3, "↖", 0, 0, 26, btnUpLeft_Click);
            btnUp = Btn(panel3, "↑", 28, 0, 26, btnUp_Click);
            btnUpRight = Btn(panel3, "↗", 56, 0, 26, btnUpRight_Click);
            btnLeft = Btn(panel3, "←", 0, 28, 26, btnLeft_Click);
            btnReset = Btn(panel3, "R", 28, 28, 26, btnReset_Click);
            btnRight = Btn(panel3, "→", 56, 28, 26, btnRight_Click);
            btnDownLeft = Btn(panel3, "↙", 0, 56, 26, btnDownLeft_Click);
            btnDown = Btn(panel3, "↓", 28, 56, 26, btnDown_Click);
            btnDownRight = Btn(panel3, "↘", 56, 56, 26, btnDownRight_Click);
            trackZoom = new FotoviewLibrary.MyTrackbar();
            trackZoom.Bounds = new Rectangle(90, 0, 166, 40);
            trackZoom.Minimum = 70;
            trackZoom.Maximum = 130;
            trackZoom.Value = 100;
            trackZoom.ValueChanged += trackZoom_ValueChanged;
            panel3.Controls.Add(trackZoom);
            chkMaintainAspectRatio = Chk(panel3, "Maintain aspect ratio", 90, 50, 166, chkMaintainAspectRatio_CheckedChanged);
            panelLeft.Controls.Add(panel3);

            // left panel: OK and Cancel, shown only when hosted
            panel4 = new Panel();
            panel4.Bounds = new Rectangle(4, 554, 260, 30);
            btnOK = Btn(panel4, "OK", 94, 2, 80, null);
            btnOK.DialogResult = DialogResult.OK;
            btnCancel = Btn(panel4, "Cancel", 178, 2, 80, null);
            btnCancel.DialogResult = DialogResult.Cancel;
            panelLeft.Controls.Add(panel4);

            // plotter
            panelExpPlotter = new Panel();
            panelExpPlotter.Dock = DockStyle.Fill;
            panelExpPlotter.BorderStyle = BorderStyle.Fixed3D;
            expPlotter = new ExpressionPlotter();
            expPlotter.Dock = DockStyle.Fill;
            expPlotter.Click += expPlotter_Click;
            expPlotter.ScaleChanged += expPlotter_ScaleChanged;
            expPlotter.HistoryChanged += expPlotter_HistoryChanged;
            panelExpPlotter.Controls.Add(expPlotter);

            // timer, printing and the image save dialog
            timerRefresh = new Timer(components);
            timerRefresh.Interval = 50;
            timerRefresh.Tick += timerRefresh_Tick;
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDocument.PrintPage += printDocument_PrintPage;
            printDialog = new PrintDialog();
            pageSetupDialog = new PageSetupDialog();
            printPreviewDialog = new PrintPreviewDialog();
            saveFileDialog = new SaveFileDialog();

            // form: the filling plotter first, so the docked bars and the panel take their room first
            SuspendLayout();
            ClientSize = new Size(1024, 720);
            Controls.Add(panelExpPlotter);
            Controls.Add(panelLeft);
            Controls.Add(toolStripMain);
            Controls.Add(menuStrip);
            Controls.Add(statusBar);
            MainMenuStrip = menuStrip;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Fotoview Graphing 2.1";
            FormClosing += FormMain_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
