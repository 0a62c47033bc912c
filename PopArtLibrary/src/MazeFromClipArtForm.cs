/*
 * Hosts the settings dialog for a filter that draws from a list of clip-art shapes, with a live
 * preview. Assigning Filter hands the clip-art list to the filter, then loads every control from
 * the filter info while the updating flag is set. After that, each control's change handler writes
 * its value back through an info Set*Parameter call, passing the preview and the updating flag.
 * Each of the five color buttons gets its color either from a color picker dialog or from a screen
 * pixel: a pick button arms a flag and captures the mouse, and the next left click reads the pixel
 * through GDI. The clip-art combo box is owner-drawn, painting each item's path in that item's
 * color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PopArtLibrary {
  public class MazeFromClipArtForm : Form {
    readonly FotoviewLibrary.StaticVariables staticVariables;
    readonly FotoviewLibrary.HelpDelegate helpDelegate;
    readonly AdobeColorPicker.ColorPickerForm colorPickerForm;
    FotoviewLibrary.IFilter filter;
    FotoviewLibrary.FilterInfo info;
    readonly Cursor cursorColorPick;
    /// <summary>
    /// Flags set by btnPick_Click to arm screen-pixel picking for color slots 1 to 5; MouseDown
    /// clears all five. If several are set, MouseDown writes only to the lowest-numbered slot.
    /// </summary>
    bool pickColor1 = false;
    bool pickColor2 = false;
    bool pickColor3 = false;
    bool pickColor4 = false;
    bool pickColor5 = false;
    /// <summary>
    /// True only while the Filter setter loads controls. It is passed to every Set*Parameter call,
    /// and the clip-art combo handlers and DrawItem check it, so loading neither writes values back
    /// nor paints.
    /// </summary>
    bool updating = false;
    /// <summary>
    /// Makes sure the window is maximized from the filter info only once, so later Filter
    /// reassignments from preview_RefreshControls do not maximize it again after the user restores
    /// it.
    /// </summary>
    bool maximized = false;
    DateTime dateTime=System.DateTime.Now;
    /// <summary>
    /// Clip Art Items
    /// </summary>
    public List<FotoviewLibrary.ClipArtItem> clipArtItems;

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private FotoviewLibrary.Preview preview;
    private System.Windows.Forms.GroupBox groupBox1;
    private FotoviewLibrary.Controls.ColorPick colorPick;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label lblColor5;
    private System.Windows.Forms.Button btnPick5;
    private System.Windows.Forms.Button button5;
    private System.Windows.Forms.Label lblColor4;
    private System.Windows.Forms.Button btnPick4;
    private System.Windows.Forms.Button button4;
    private System.Windows.Forms.Label lblColor3;
    private System.Windows.Forms.Button btnPick3;
    private System.Windows.Forms.Button button3;
    private System.Windows.Forms.Label lblColor2;
    private System.Windows.Forms.Button btnPick2;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.Label lblColor1;
    private System.Windows.Forms.Button btnPick1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.CheckBox checkBox2;
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.CheckBox checkBox3;
    private System.Windows.Forms.ComboBox cmbList1;
    private System.Windows.Forms.Label lblList1;
    private FotoviewLibrary.MyTrackbar trackBar2;
    private FotoviewLibrary.MyTrackbar trackBar1;
    private System.Windows.Forms.Button btnOKExportAsLayers;
    private System.Windows.Forms.ComboBox listClipArt;

    /// <summary>
    /// GetPixel returns a COLORREF laid out as 0x00BBGGRR. MouseDown and MouseMove use it with a
    /// display DC created by CreateDC and released by DeleteDC.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("gdi32.dll",
      EntryPoint="CreateDC")]
    public static extern IntPtr CreateDC(string strDriver,
      string strDevice,string strOutput,IntPtr pData);
    [System.Runtime.InteropServices.DllImport("gdi32.dll",
      EntryPoint="DeleteDC")]
    public static extern bool DeleteDC(IntPtr hdc);
    [System.Runtime.InteropServices.DllImport("gdi32.dll",
      EntryPoint="GetPixel")]
    public static extern int GetPixel(IntPtr hdc,int x,int y);

    /// <summary>
    /// clipArtItems must hold at least one item, because selecting index 0 on an empty combo
    /// throws. The combo entries are just index strings; what the user sees comes from DrawItem.
    /// </summary>
    public MazeFromClipArtForm(FotoviewLibrary.StaticVariables staticVariables,
        FotoviewLibrary.HelpDelegate helpDelegate,
        List<FotoviewLibrary.ClipArtItem> clipArtItems) {
      // Runs first because the lines below use the controls it creates.
      InitializeComponent();

      (new FotoviewLibrary.SortTabIndex()).Sort(this);
      (this.colorPick as FotoviewLibrary.Controls.ColorPick).BringToFront();
      FotoviewLibrary.Utility.SetWindowSize(this, false);

      this.staticVariables = staticVariables;
      this.helpDelegate = helpDelegate;
      colorPickerForm = 
        new AdobeColorPicker.ColorPickerForm(Color.Black, staticVariables);
      cursorColorPick = FotoviewLibrary.Settings.CURSOR_COLORPICKER;

      (this.colorPick as FotoviewLibrary.Controls.ColorPick).Visible = false;

      this.clipArtItems = clipArtItems;

      listClipArt.Items.Clear();
      for (int i=0;i<clipArtItems.Count;i++) {
        listClipArt.Items.Add(i.ToString());
      }
      // Fires listClipArt_SelectedIndexChanged, which returns at once because info is still null
      // at this point.
      listClipArt.SelectedIndex = 0;
    }
    protected override void Dispose(bool disposing) {
      base.Dispose( disposing );
    }
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = 
        new System.ComponentModel.ComponentResourceManager(
        typeof(MazeFromClipArtForm));
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnOKExportAsLayers = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.listClipArt = new System.Windows.Forms.ComboBox();
      this.trackBar2 = new FotoviewLibrary.MyTrackbar();
      this.trackBar1 = new FotoviewLibrary.MyTrackbar();
      this.cmbList1 = new System.Windows.Forms.ComboBox();
      this.lblList1 = new System.Windows.Forms.Label();
      this.checkBox3 = new System.Windows.Forms.CheckBox();
      this.checkBox2 = new System.Windows.Forms.CheckBox();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.button3 = new System.Windows.Forms.Button();
      this.btnPick3 = new System.Windows.Forms.Button();
      this.lblColor3 = new System.Windows.Forms.Label();
      this.lblColor5 = new System.Windows.Forms.Label();
      this.btnPick5 = new System.Windows.Forms.Button();
      this.button5 = new System.Windows.Forms.Button();
      this.lblColor4 = new System.Windows.Forms.Label();
      this.btnPick4 = new System.Windows.Forms.Button();
      this.button4 = new System.Windows.Forms.Button();
      this.lblColor2 = new System.Windows.Forms.Label();
      this.btnPick2 = new System.Windows.Forms.Button();
      this.button2 = new System.Windows.Forms.Button();
      this.lblColor1 = new System.Windows.Forms.Label();
      this.btnPick1 = new System.Windows.Forms.Button();
      this.button1 = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      this.colorPick = new FotoviewLibrary.Controls.ColorPick();
      this.preview = new FotoviewLibrary.Preview();
      this.panel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
// 
// panel1
// 
      this.panel1.Controls.Add(this.btnOKExportAsLayers);
      this.panel1.Controls.Add(this.cancelButton);
      this.panel1.Controls.Add(this.okButton);
      this.panel1.Controls.Add(this.groupBox1);
      this.panel1.Location = new System.Drawing.Point(0, 4);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(692, 212);
      this.panel1.TabIndex = 1;
// 
// btnOKExportAsLayers
// 
      this.btnOKExportAsLayers.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.btnOKExportAsLayers.Location = new System.Drawing.Point(268, 180);
      this.btnOKExportAsLayers.Name = "btnOKExportAsLayers";
      this.btnOKExportAsLayers.Size = new System.Drawing.Size(160, 23);
      this.btnOKExportAsLayers.TabIndex = 120;
      this.btnOKExportAsLayers.Text = "OK + Export as Layers";
// 
// cancelButton
// 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(432, 180);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(80, 23);
      this.cancelButton.TabIndex = 8;
      this.cancelButton.Text = "Cancel";
// 
// okButton
// 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(184, 180);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(80, 23);
      this.okButton.TabIndex = 7;
      this.okButton.Text = "OK";
// 
// groupBox1
// 
      this.groupBox1.Controls.Add(this.listClipArt);
      this.groupBox1.Controls.Add(this.trackBar2);
      this.groupBox1.Controls.Add(this.trackBar1);
      this.groupBox1.Controls.Add(this.cmbList1);
      this.groupBox1.Controls.Add(this.lblList1);
      this.groupBox1.Controls.Add(this.checkBox3);
      this.groupBox1.Controls.Add(this.checkBox2);
      this.groupBox1.Controls.Add(this.checkBox1);
      this.groupBox1.Controls.Add(this.button3);
      this.groupBox1.Controls.Add(this.btnPick3);
      this.groupBox1.Controls.Add(this.lblColor3);
      this.groupBox1.Controls.Add(this.lblColor5);
      this.groupBox1.Controls.Add(this.btnPick5);
      this.groupBox1.Controls.Add(this.button5);
      this.groupBox1.Controls.Add(this.lblColor4);
      this.groupBox1.Controls.Add(this.btnPick4);
      this.groupBox1.Controls.Add(this.button4);
      this.groupBox1.Controls.Add(this.lblColor2);
      this.groupBox1.Controls.Add(this.btnPick2);
      this.groupBox1.Controls.Add(this.button2);
      this.groupBox1.Controls.Add(this.lblColor1);
      this.groupBox1.Controls.Add(this.btnPick1);
      this.groupBox1.Controls.Add(this.button1);
      this.groupBox1.Location = new System.Drawing.Point(8, 4);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(676, 168);
      this.groupBox1.TabIndex = 17;
      this.groupBox1.TabStop = false;
// 
// listClipArt
// 
      this.listClipArt.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.listClipArt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.listClipArt.IntegralHeight = false;
      this.listClipArt.ItemHeight = 80;
      this.listClipArt.Location = new System.Drawing.Point(560, 16);
      this.listClipArt.Name = "listClipArt";
      this.listClipArt.Size = new System.Drawing.Size(106, 86);
      this.listClipArt.TabIndex = 155;
      this.listClipArt.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listClipArt_DrawItem);
      this.listClipArt.SelectedIndexChanged += new System.EventHandler(this.listClipArt_SelectedIndexChanged);
// 
// trackBar2
// 
      this.trackBar2.GradientColor1 = System.Drawing.Color.Black;
      this.trackBar2.GradientColor2 = System.Drawing.Color.White;
      this.trackBar2.Location = new System.Drawing.Point(8, 44);
      this.trackBar2.Name = "trackBar2";
      this.trackBar2.Size = new System.Drawing.Size(544, 24);
      this.trackBar2.TabIndex = 154;
      this.trackBar2.ValueChanged += new System.EventHandler(this.trackBar2_ValueChanged);
      this.trackBar2.SliderMouseUp += new System.EventHandler(this.trackBar2_SliderMouseUp);
// 
// trackBar1
// 
      this.trackBar1.GradientColor1 = System.Drawing.Color.Black;
      this.trackBar1.GradientColor2 = System.Drawing.Color.White;
      this.trackBar1.Location = new System.Drawing.Point(8, 16);
      this.trackBar1.Name = "trackBar1";
      this.trackBar1.Size = new System.Drawing.Size(544, 24);
      this.trackBar1.TabIndex = 153;
      this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
      this.trackBar1.SliderMouseUp += new System.EventHandler(this.trackBar1_SliderMouseUp);
// 
// cmbList1
// 
      this.cmbList1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbList1.Location = new System.Drawing.Point(496, 136);
      this.cmbList1.Name = "cmbList1";
      this.cmbList1.Size = new System.Drawing.Size(172, 21);
      this.cmbList1.TabIndex = 152;
      this.cmbList1.SelectedIndexChanged += new System.EventHandler(this.cmbList1_SelectedIndexChanged);
// 
// lblList1
// 
      this.lblList1.AutoSize = true;
      this.lblList1.Location = new System.Drawing.Point(436, 140);
      this.lblList1.Name = "lblList1";
      this.lblList1.Size = new System.Drawing.Size(39, 13);
      this.lblList1.TabIndex = 151;
      this.lblList1.Text = "lblList1";
// 
// checkBox3
// 
      this.checkBox3.Location = new System.Drawing.Point(392, 76);
      this.checkBox3.Name = "checkBox3";
      this.checkBox3.Size = new System.Drawing.Size(160, 20);
      this.checkBox3.TabIndex = 97;
      this.checkBox3.Text = "checkBox3";
      this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
// 
// checkBox2
// 
      this.checkBox2.Location = new System.Drawing.Point(200, 76);
      this.checkBox2.Name = "checkBox2";
      this.checkBox2.Size = new System.Drawing.Size(184, 20);
      this.checkBox2.TabIndex = 95;
      this.checkBox2.Text = "checkBox2";
      this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
// 
// checkBox1
// 
      this.checkBox1.Location = new System.Drawing.Point(8, 76);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(184, 20);
      this.checkBox1.TabIndex = 94;
      this.checkBox1.Text = "checkBox1";
      this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
// 
// button3
// 
      this.button3.BackColor = System.Drawing.Color.White;
      this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button3.Location = new System.Drawing.Point(216, 104);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(22, 22);
      this.button3.TabIndex = 85;
      this.button3.UseVisualStyleBackColor = false;
      this.button3.BackColorChanged += new System.EventHandler(this.button3_BackColorChanged);
      this.button3.Click += new System.EventHandler(this.button3_Click);
// 
// btnPick3
// 
      this.btnPick3.BackColor = System.Drawing.SystemColors.Control;
      this.btnPick3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.btnPick3.Image = ((System.Drawing.Image)(resources.GetObject("btnPick3.Image")));
      this.btnPick3.Location = new System.Drawing.Point(244, 104);
      this.btnPick3.Name = "btnPick3";
      this.btnPick3.Size = new System.Drawing.Size(22, 22);
      this.btnPick3.TabIndex = 87;
      this.btnPick3.UseVisualStyleBackColor = false;
      this.btnPick3.Click += new System.EventHandler(this.btnPick3_Click);
// 
// lblColor3
// 
      this.lblColor3.AutoSize = true;
      this.lblColor3.Location = new System.Drawing.Point(272, 108);
      this.lblColor3.Name = "lblColor3";
      this.lblColor3.Size = new System.Drawing.Size(37, 13);
      this.lblColor3.TabIndex = 86;
      this.lblColor3.Text = "Color3";
// 
// lblColor5
// 
      this.lblColor5.AutoSize = true;
      this.lblColor5.Location = new System.Drawing.Point(492, 108);
      this.lblColor5.Name = "lblColor5";
      this.lblColor5.Size = new System.Drawing.Size(37, 13);
      this.lblColor5.TabIndex = 92;
      this.lblColor5.Text = "Color5";
// 
// btnPick5
// 
      this.btnPick5.BackColor = System.Drawing.SystemColors.Control;
      this.btnPick5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.btnPick5.Image = ((System.Drawing.Image)(resources.GetObject("btnPick5.Image")));
      this.btnPick5.Location = new System.Drawing.Point(464, 104);
      this.btnPick5.Name = "btnPick5";
      this.btnPick5.Size = new System.Drawing.Size(22, 22);
      this.btnPick5.TabIndex = 93;
      this.btnPick5.UseVisualStyleBackColor = false;
      this.btnPick5.Click += new System.EventHandler(this.btnPick5_Click);
// 
// button5
// 
      this.button5.BackColor = System.Drawing.Color.White;
      this.button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button5.Location = new System.Drawing.Point(436, 104);
      this.button5.Name = "button5";
      this.button5.Size = new System.Drawing.Size(22, 22);
      this.button5.TabIndex = 91;
      this.button5.UseVisualStyleBackColor = false;
      this.button5.BackColorChanged += new System.EventHandler(this.button5_BackColorChanged);
      this.button5.Click += new System.EventHandler(this.button5_Click);
// 
// lblColor4
// 
      this.lblColor4.AutoSize = true;
      this.lblColor4.Location = new System.Drawing.Point(272, 140);
      this.lblColor4.Name = "lblColor4";
      this.lblColor4.Size = new System.Drawing.Size(37, 13);
      this.lblColor4.TabIndex = 89;
      this.lblColor4.Text = "Color4";
// 
// btnPick4
// 
      this.btnPick4.BackColor = System.Drawing.SystemColors.Control;
      this.btnPick4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.btnPick4.Image = ((System.Drawing.Image)(resources.GetObject("btnPick4.Image")));
      this.btnPick4.Location = new System.Drawing.Point(244, 136);
      this.btnPick4.Name = "btnPick4";
      this.btnPick4.Size = new System.Drawing.Size(22, 22);
      this.btnPick4.TabIndex = 90;
      this.btnPick4.UseVisualStyleBackColor = false;
      this.btnPick4.Click += new System.EventHandler(this.btnPick4_Click);
// 
// button4
// 
      this.button4.BackColor = System.Drawing.Color.White;
      this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button4.Location = new System.Drawing.Point(216, 136);
      this.button4.Name = "button4";
      this.button4.Size = new System.Drawing.Size(22, 22);
      this.button4.TabIndex = 88;
      this.button4.UseVisualStyleBackColor = false;
      this.button4.BackColorChanged += new System.EventHandler(this.button4_BackColorChanged);
      this.button4.Click += new System.EventHandler(this.button4_Click);
// 
// lblColor2
// 
      this.lblColor2.AutoSize = true;
      this.lblColor2.Location = new System.Drawing.Point(64, 140);
      this.lblColor2.Name = "lblColor2";
      this.lblColor2.Size = new System.Drawing.Size(37, 13);
      this.lblColor2.TabIndex = 83;
      this.lblColor2.Text = "Color2";
// 
// btnPick2
// 
      this.btnPick2.BackColor = System.Drawing.SystemColors.Control;
      this.btnPick2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.btnPick2.Image = ((System.Drawing.Image)(resources.GetObject("btnPick2.Image")));
      this.btnPick2.Location = new System.Drawing.Point(36, 136);
      this.btnPick2.Name = "btnPick2";
      this.btnPick2.Size = new System.Drawing.Size(22, 22);
      this.btnPick2.TabIndex = 84;
      this.btnPick2.UseVisualStyleBackColor = false;
      this.btnPick2.Click += new System.EventHandler(this.btnPick2_Click);
// 
// button2
// 
      this.button2.BackColor = System.Drawing.Color.White;
      this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button2.Location = new System.Drawing.Point(8, 136);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(22, 22);
      this.button2.TabIndex = 82;
      this.button2.UseVisualStyleBackColor = false;
      this.button2.BackColorChanged += new System.EventHandler(this.button2_BackColorChanged);
      this.button2.Click += new System.EventHandler(this.button2_Click);
// 
// lblColor1
// 
      this.lblColor1.AutoSize = true;
      this.lblColor1.Location = new System.Drawing.Point(64, 108);
      this.lblColor1.Name = "lblColor1";
      this.lblColor1.Size = new System.Drawing.Size(37, 13);
      this.lblColor1.TabIndex = 70;
      this.lblColor1.Text = "Color1";
// 
// btnPick1
// 
      this.btnPick1.BackColor = System.Drawing.SystemColors.Control;
      this.btnPick1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.btnPick1.Image = ((System.Drawing.Image)(resources.GetObject("btnPick1.Image")));
      this.btnPick1.Location = new System.Drawing.Point(36, 104);
      this.btnPick1.Name = "btnPick1";
      this.btnPick1.Size = new System.Drawing.Size(22, 22);
      this.btnPick1.TabIndex = 71;
      this.btnPick1.UseVisualStyleBackColor = false;
      this.btnPick1.Click += new System.EventHandler(this.btnPick1_Click);
// 
// button1
// 
      this.button1.BackColor = System.Drawing.Color.White;
      this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button1.Location = new System.Drawing.Point(8, 104);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(22, 22);
      this.button1.TabIndex = 69;
      this.button1.UseVisualStyleBackColor = false;
      this.button1.BackColorChanged += new System.EventHandler(this.button1_BackColorChanged);
      this.button1.Click += new System.EventHandler(this.button1_Click);
// 
// panel2
// 
      this.panel2.Controls.Add(this.panel1);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel2.Location = new System.Drawing.Point(0, 351);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(692, 215);
      this.panel2.TabIndex = 8;
// 
// colorPick
// 
      this.colorPick.BackColor = System.Drawing.SystemColors.Control;
      this.colorPick.color = 0;
      this.colorPick.Location = new System.Drawing.Point(356, 136);
      this.colorPick.Name = "colorPick";
      this.colorPick.Size = new System.Drawing.Size(184, 60);
      this.colorPick.TabIndex = 6;
      this.colorPick.Visible = false;
// 
// preview
// 
      this.preview.Cursor = System.Windows.Forms.Cursors.Default;
      this.preview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.preview.Filter = null;
      this.preview.Image = null;
      this.preview.Location = new System.Drawing.Point(0, 0);
      this.preview.Name = "preview";
      this.preview.Size = new System.Drawing.Size(692, 351);
      this.preview.TabIndex = 2;
      this.preview.Help += new System.EventHandler(this.preview_Help);
      this.preview.RefreshForm += new System.EventHandler(this.preview_RefreshForm);
      this.preview.RefreshControls += new FotoviewLibrary.RefreshControlsEventHandler(this.preview_RefreshControls);
// 
// MazeFromClipArtForm
// 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(692, 566);
      this.Controls.Add(this.colorPick);
      this.Controls.Add(this.preview);
      this.Controls.Add(this.panel2);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "MazeFromClipArtForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "MazeFromClipArtForm";
      this.Load += new System.EventHandler(this.MazeFromClipArtForm_Load);
      this.MouseDown += new MouseEventHandler(MazeFromClipArtForm_MouseDown);
      this.MouseMove += new MouseEventHandler(MazeFromClipArtForm_MouseMove);
      this.Resize += new System.EventHandler(this.MazeFromClipArtForm_Resize);
      this.panel1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private void MazeFromClipArtForm_Resize(object sender, System.EventArgs e) {
      ResizeForm();
    }
    /// <summary>
    /// Write-only; the bitmap goes straight to the preview control.
    /// </summary>
    public Bitmap Image {
      set {
        preview.Image = value;
      }
    }
    /// <summary>
    /// The getter returns preview.Filter, which the setter makes the same object it stores. The
    /// setter expects a MazeFromClipArt: any other filter makes the cast below null, and the
    /// ClipArtItems assignment then throws. The clip-art list is given to the filter before the
    /// preview receives it.
    /// </summary>
    public FotoviewLibrary.IFilter Filter {
      get {
        return preview.Filter;
      }
      set {
        filter = value;
        info = filter.GetFilterInfo();

        (this.filter as MazeFromClipArt).ClipArtItems = clipArtItems;

        // While this is true, the Init* calls below can fire control change handlers without
        // writing values back to the filter.
        updating = true;
        int language = staticVariables.language;
        FotoviewLibrary.Utility.GetIcon(staticVariables, this, filter);
        preview.Filter = filter;
        preview.Init(staticVariables);
        cancelButton.Text = FotoviewLibrary.LP.Text(language, 
          FotoviewLibrary.LanguageItem.CANCEL);
        this.Text = filter.Name(language);
        info.InitExportButton(panel1, okButton, cancelButton, 
          btnOKExportAsLayers, language);

        info.InitIntParameter(1, language, trackBar1);
        info.InitIntParameter(2, language, trackBar2);
        // Integer parameter 3 is the clip-art index, clamped to the list. For example, Int3 = 7
        // with 5 items selects 4, and Int3 = -1 selects 0. The Invalidate below queues a repaint
        // that runs after updating is cleared, because DrawItem skips drawing while it is true.
        this.listClipArt.SelectedIndex = 
          FotoviewLibrary.Utility.Clamp(info.Int3,0,this.clipArtItems.Count-1);
        this.listClipArt.Invalidate();

        info.InitBoolParameter(1, language, checkBox1);
        info.InitBoolParameter(2, language, checkBox2);
        info.InitBoolParameter(3, language, checkBox3);

        info.InitColorParameter(1, language, lblColor1, button1, btnPick1);
        info.InitColorParameter(2, language, lblColor2, button2, btnPick2);
        info.InitColorParameter(3, language, lblColor3, button3, btnPick3);
        info.InitColorParameter(4, language, lblColor4, button4, btnPick4);
        info.InitColorParameter(5, language, lblColor5, button5, btnPick5);

        info.InitListParameter(1, language, this.lblList1, this.cmbList1);

        updating = false;

        // Maximizes only if the filter info asks for it and this form has not done so before.
        if (info.Maximized && !maximized) {
          this.WindowState = FormWindowState.Maximized;
          maximized = true;
        }
      }
    }
    // Resize form.
    private void ResizeForm() {
      // A minimized window has a collapsed client area, so centring would be computed from a zero
      // width. The layout is redone on the next Resize.
      if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized) {
        return;
      }

      panel2.Height = panel1.Height;
      // Centres the button panel horizontally. For example, a 1000-pixel-wide panel2 and a
      // 692-pixel panel1 give x = (1000 - 692) / 2 = 154.
      panel1.Location = new Point((panel2.Width - panel1.Width) / 2, 0);
    }
    // When the form is loaded, resize.
    private void MazeFromClipArtForm_Load(object sender, System.EventArgs e) {
      ResizeForm();
    }
    private void preview_RefreshForm(object sender, System.EventArgs e) {
      this.Refresh();
    }
    private void checkBox1_CheckedChanged(object sender, System.EventArgs e) {
      info.SetBoolParameter(this, preview, updating, 1, checkBox1.Checked);
    }
    private void checkBox2_CheckedChanged(object sender, System.EventArgs e) {
      info.SetBoolParameter(this, preview, updating, 2, checkBox2.Checked);
    }
    private void checkBox3_CheckedChanged(object sender, System.EventArgs e) {
      info.SetBoolParameter(this, preview, updating, 3, checkBox3.Checked);
    }
    /// <summary>
    /// ValueChanged passes true as the last argument, and SliderMouseUp passes false for the same
    /// parameter. A drag therefore produces calls with true and ends with one call with false.
    /// </summary>
    private void trackBar1_ValueChanged(object sender, System.EventArgs e) {
      info.SetIntParameter(this, preview, updating, 1, trackBar1.Value, true);
    }
    private void trackBar2_ValueChanged(object sender, System.EventArgs e) {
      info.SetIntParameter(this, preview, updating, 2, trackBar2.Value, true);
    }
    private void trackBar1_SliderMouseUp(object sender, System.EventArgs e) {
      info.SetIntParameter(this, preview, updating, 1, trackBar1.Value, false);
    }
    private void trackBar2_SliderMouseUp(object sender, System.EventArgs e) {
      info.SetIntParameter(this, preview, updating, 2, trackBar2.Value, false);
    }
    private void button1_Click(object sender, System.EventArgs e) {
      button_Click(this.button1);
    }
    private void button2_Click(object sender, System.EventArgs e) {
      button_Click(this.button2);
    }
    private void button3_Click(object sender, System.EventArgs e) {
      button_Click(this.button3);
    }
    private void button4_Click(object sender, System.EventArgs e) {
      button_Click(this.button4);
    }
    private void button5_Click(object sender, System.EventArgs e) {
      button_Click(this.button5);
    }
    /// <summary>
    /// Opens the shared color picker for the button. A resulting BackColor change fires that
    /// button's BackColorChanged handler, which writes the color to the filter.
    /// </summary>
    private void button_Click(Button button) {
      FotoviewLibrary.Utility.SetColor(updating, colorPickerForm, button, 
        staticVariables);
    }
    private void btnPick1_Click(object sender, System.EventArgs e) {
      btnPick_Click(pickColor1, 1);
    }
    private void btnPick2_Click(object sender, System.EventArgs e) {
      btnPick_Click(pickColor2, 2);
    }
    private void btnPick3_Click(object sender, System.EventArgs e) {
      btnPick_Click(pickColor3, 3);
    }
    private void btnPick4_Click(object sender, System.EventArgs e) {
      btnPick_Click(pickColor4, 4);
    }
    private void btnPick5_Click(object sender, System.EventArgs e) {
      btnPick_Click(pickColor5, 5);
    }
    /// <summary>
    /// pickColor is a copy of the slot's flag, so an already armed slot is left alone. Capturing
    /// the mouse sends the next click to this form's MouseDown, even over child controls.
    /// </summary>
    private void btnPick_Click(bool pickColor, int index) {
      if (!pickColor) {
        if (index == 1) {
          pickColor1 = true;
        }
        else if (index == 2) {
          pickColor2 = true;
        }
        else if (index == 3) {
          pickColor3 = true;
        }
        else if (index == 4) {
          pickColor4 = true;
        }
        else if (index == 5) {
          pickColor5 = true;
        }

        this.Capture = true;
        this.Cursor = cursorColorPick;
      }
    }
    /// <summary>
    /// Both the dialog route and the screen-pick route end here, because each one only sets
    /// BackColor.
    /// </summary>
    private void button1_BackColorChanged(object sender, System.EventArgs e) {
      info.SetColorParameter(this, preview, updating, 1, this.button1.BackColor);
    }
    private void button2_BackColorChanged(object sender, System.EventArgs e) {
      info.SetColorParameter(this, preview, updating, 2, this.button2.BackColor);
    }
    private void button3_BackColorChanged(object sender, System.EventArgs e) {
      info.SetColorParameter(this, preview, updating, 3, this.button3.BackColor);
    }
    private void button4_BackColorChanged(object sender, System.EventArgs e) {
      info.SetColorParameter(this, preview, updating, 4, this.button4.BackColor);
    }
    private void button5_BackColorChanged(object sender, System.EventArgs e) {
      info.SetColorParameter(this, preview, updating, 5, this.button5.BackColor);
    }
      private void cmbList1_SelectedIndexChanged(object sender, System.EventArgs e) {
        info.SetListParameter(this, preview, updating, 1, cmbList1.SelectedIndex);
      }
      /// <summary>
      /// Acts only while a slot is armed. A click with any other button than the left one cancels
      /// picking and leaves the color unchanged. The reset at the end runs even after an exception,
      /// because the catch only reports it.
      /// </summary>
      private void MazeFromClipArtForm_MouseDown(object sender, 
          System.Windows.Forms.MouseEventArgs e) {
        if (!pickColor1 && !pickColor2 && !pickColor3 && !pickColor4 &&
            !pickColor5) {
          return;
        }

        if (e.Button == MouseButtons.Left) {
          try {
            // Interop with API call.
            IntPtr hDC;
            hDC = CreateDC("Display",null,null,IntPtr.Zero);
            // Mouse coordinates are relative to the client area, but the display DC uses screen
            // coordinates.
            Point point = this.PointToScreen(new Point(e.X,e.Y));
            int pixel = GetPixel(hDC,point.X,point.Y);
            DeleteDC(hDC);
            // Unpacks the COLORREF: red is the low byte. For example, 0x00336699 gives R=0x99,
            // G=0x66, B=0x33.
            Color color = Color.FromArgb((pixel & 0x000000FF),
                            (pixel & 0x0000FF00) >> 8,
                            (pixel & 0x00FF0000) >> 16);
            if (pickColor1) {
              this.button1.BackColor = color;
            }
            else if (pickColor2) {
              this.button2.BackColor = color;
            }
            else if (pickColor3) {
              this.button3.BackColor = color;
            }
            else if (pickColor4) {
              this.button4.BackColor = color;
            }
            else if (pickColor5) {
              this.button5.BackColor = color;
            }
          }
          catch (System.Exception e2) {
            FotoviewLibrary.MyMsgBox.ErrorBoxDev(this, e2);
          }
        }

        pickColor1 = pickColor2 = pickColor3 = pickColor4 = pickColor5 = false;
        this.Capture = false;
        this.Cursor = Cursors.Default;
        (this.colorPick as FotoviewLibrary.Controls.ColorPick).Visible = false;
      }
      /// <summary>
      /// While a slot is armed, shows the colorPick box 16 pixels past the cursor with the raw
      /// pixel value. The box flips to the other side near the right or bottom edge.
      /// </summary>
      private void MazeFromClipArtForm_MouseMove(object sender, 
          System.Windows.Forms.MouseEventArgs e) {
        if (!pickColor1 && !pickColor2 && !pickColor3 && !pickColor4 &&
            !pickColor5) {
          return;
        }

        try {
          // Interop with API call.
          IntPtr hDC;
          hDC = CreateDC("Display",null,null,IntPtr.Zero);
          Point point = this.PointToScreen(new Point(e.X,e.Y));
          int pixel = GetPixel(hDC,point.X,point.Y);
          // For example, client width 692, box width 184 and e.X = 600: since 616 > 508, x = 600 -
          // 184 - 16 = 400. With height 566, box height 60 and e.Y = 540: since 556 > 506, y = 540
          // - 60 - 20 = 460.
          DeleteDC(hDC);
          (this.colorPick as FotoviewLibrary.Controls.ColorPick).Location = 
            new Point((e.X + 16 > this.ClientRectangle.Width - 
            (this.colorPick as FotoviewLibrary.Controls.ColorPick).Width ?
            e.X - (this.colorPick as FotoviewLibrary.Controls.ColorPick).Width
            - 16 : e.X + 16),
            (e.Y + 16 > this.ClientRectangle.Height - 
            (this.colorPick as FotoviewLibrary.Controls.ColorPick).Height ?
            e.Y - (this.colorPick as FotoviewLibrary.Controls.ColorPick).Height
            - 20 : e.Y + 16));
          (this.colorPick as FotoviewLibrary.Controls.ColorPick).color = pixel;
          (this.colorPick as FotoviewLibrary.Controls.ColorPick).Visible = true;
        }
        catch (System.Exception e2) {
          FotoviewLibrary.MyMsgBox.ErrorBoxDev(this, e2);
        }
      }
      private void preview_Help(object sender, System.EventArgs e) {
        if (helpDelegate != null) {
          helpDelegate(filter.GetEffectType());
        }
      }
      /// <summary>
      /// Assigning the property to itself re-runs the Filter setter, which reloads every control
      /// from the filter info.
      /// </summary>
      private void preview_RefreshControls(object sender, 
          FotoviewLibrary.RefreshControlsEventArgs e) {
        this.Filter = this.Filter;
      }

      /// <summary>
      /// info is null while the constructor runs, and updating is true while the setter loads. Both
      /// cases are skipped so that only user selections write integer parameter 3, which the setter
      /// reads back as Int3.
      /// </summary>
      private void listClipArt_SelectedIndexChanged(object sender, System.EventArgs e) {
        if (this.info == null) {
          return;
        }
        if (updating) {
          return;
        }
        this.info.SetIntParameter(this,this.preview,updating,3,
          this.listClipArt.SelectedIndex,false);        
      }

    private void listClipArt_DrawItem(object sender, 
      System.Windows.Forms.DrawItemEventArgs e) {
      DrawItem(e.Graphics,e.Bounds,e.Index);
    }
    /// <summary>
    /// Skips drawing while updating is set. Any exception is reported through ErrorBoxDev rather
    /// than leaving the paint event.
    /// </summary>
    private void DrawItem(System.Drawing.Graphics g, System.Drawing.Rectangle rect, int index) {
      if (updating) {
        return;
      }
      try {
        // Smoothing is off for the crisp white background and on for the shape. The path is scaled
        // into the item rectangle inset by 3 pixels; for example, a 100x80 rectangle at 0,0 gives
        // a 93x73 box at 3,3.
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        g.FillRectangle(System.Drawing.Brushes.White, rect);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        System.Drawing.SolidBrush brush=new SolidBrush(
          this.clipArtItems[index].color);

          System.Drawing.Drawing2D.GraphicsPath gp = 
            FotoviewLibrary.ShapeProvider.GetGraphicsPath(
              this.clipArtItems[index].gp,
              rect.X + 3,
              rect.Y + 3,
              rect.Width - 7,
              rect.Height - 7,
              0d); // angle
          g.FillPath(brush, gp);
          // The path and brush are created on every draw, so they are disposed here.
          gp.Dispose(); gp = null;
          brush.Dispose(); brush = null;
      }
      catch (System.Exception ex) {
        FotoviewLibrary.MyMsgBox.ErrorBoxDev(this, ex);
      }
    }
  }
}
