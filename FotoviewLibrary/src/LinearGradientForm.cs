//===========================================================================================
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Edits an MCGradient in place: the colours and their positions (drag the marks under the
	/// bar, double-click one or press the colour button to pick its colour), the count, angle,
	/// type and alternation. The preview shows the gradient over Image.
	/// </summary>
	public class LinearGradientForm : Form
	{
		/// <summary>
		/// Height in pixels of the gradient strip. The marks are drawn from BAR to BAR + 12 below
		/// it, and the bar box is BAR + 14 high to leave room for them.
		/// </summary>
		const int BAR = 24;
		readonly PictureBox picPreview = new PictureBox { Location = new Point(12, 12), Size = new Size(320, 240), BorderStyle = BorderStyle.FixedSingle };
		readonly PictureBox picBar = new PictureBox { Location = new Point(12, 264), Size = new Size(536, BAR + 14) };
		/// <summary>
		/// At least two colours, so Count - 1, which divides the even spread and the bar positions,
		/// is never zero.
		/// </summary>
		readonly NumericUpDown numCount = new NumericUpDown { Minimum = 2, Maximum = 20 };
		readonly NumericUpDown numAngle = new NumericUpDown { Minimum = 0, Maximum = 359 };
		readonly ComboBox cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly CheckBox chkAlternating = new CheckBox { Text = "Alternating", Location = new Point(350, 124), Size = new Size(190, 22) };
		/// <summary>
		/// Shows a position as a percent with one decimal, while the filter stores it as a fraction
		/// from 0 to 1.
		/// </summary>
		readonly NumericUpDown numPosition = new NumericUpDown { Minimum = 0, Maximum = 100, DecimalPlaces = 1, Increment = 0.5m };
		readonly Button btnColor = new Button { Location = new Point(448, 318), Size = new Size(100, 24), FlatStyle = FlatStyle.Flat };
		readonly Label[] labels = new Label[5];
		readonly Button btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(380, 360), Size = new Size(80, 26) };
		readonly Button btnHelp = new Button { Location = new Point(468, 360), Size = new Size(80, 26) };

		StaticVariables sv;
		HelpDelegate helpDelegate;
		/// <summary>
		/// Created on the first pick and then reused for every later pick.
		/// </summary>
		AdobeColorPicker.ColorPickerForm colorPickerForm;
		MCGradient filter;
		Bitmap image;
		/// <summary>
		/// Index of the colour being edited; it is kept below filter.Count.
		/// </summary>
		int selected;
		/// <summary>
		/// True from mouse-down to mouse-up on the bar. Moves redraw only the bar, and the preview
		/// is redrawn on release.
		/// </summary>
		bool dragging;
		/// <summary>
		/// Set while code writes to the controls, so their change events do not write the same
		/// values back into the filter.
		/// </summary>
		bool updating;

		//===========================================================================================
		public LinearGradientForm()
		{
			ClientSize = new Size(560, 398);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Control[] boxes = { numCount, numAngle, cmbType };
			for (int i = 0; i < 3; i++)
			{
				labels[i] = new Label { Location = new Point(350, 16 + i * 32), Size = new Size(90, 22), TextAlign = ContentAlignment.MiddleLeft };
				boxes[i].Location = new Point(448, 16 + i * 32);
				boxes[i].Width = 100;
				Controls.Add(labels[i]);
				Controls.Add(boxes[i]);
			}
			labels[3] = new Label { Location = new Point(12, 318), Size = new Size(90, 22), TextAlign = ContentAlignment.MiddleLeft };
			labels[4] = new Label { Location = new Point(350, 318), Size = new Size(90, 22), TextAlign = ContentAlignment.MiddleLeft };
			numPosition.Location = new Point(108, 318);
			numPosition.Width = 80;
			// The items are the enum names in declaration order, so SelectedIndex converts
			// directly to GradientType.
			foreach (string name in Enum.GetNames(typeof(GradientType))) cmbType.Items.Add(name);

			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(292, 360), Size = new Size(80, 26) };
			Controls.AddRange(new Control[] { picPreview, picBar, chkAlternating, labels[3], numPosition, labels[4], btnColor, btnOK, btnCancel, btnHelp });
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			numCount.ValueChanged += numCount_ValueChanged;
			// Handlers use filter without a null check, so Filter must be set before the user can
			// touch the controls.
			numAngle.ValueChanged += (s, e) => { if (!updating) { filter.Angle = (int)numAngle.Value; UpdatePreview(); } };
			cmbType.SelectedIndexChanged += (s, e) => { if (!updating) { filter.GradientType = (GradientType)cmbType.SelectedIndex; UpdatePreview(); } };
			chkAlternating.CheckedChanged += (s, e) => { if (!updating) { filter.Alternating = chkAlternating.Checked; UpdateBar(); UpdatePreview(); } };
			// Percent to fraction: 25.5 becomes 0.255.
			numPosition.ValueChanged += (s, e) => { if (!updating) { SetPosition((float)numPosition.Value / 100); UpdatePreview(); } };
			btnColor.Click += (s, e) => PickColor();
			btnHelp.Click += (s, e) => { if (helpDelegate != null) helpDelegate(EffectType.EditGradient); };
			picBar.MouseDown += picBar_MouseDown;
			// Dividing by Width - 1 maps the leftmost pixel to 0 and the rightmost to 1. Drags
			// past either end are clamped by SetPosition.
			picBar.MouseMove += (s, e) => { if (dragging) SetPosition(e.X / (float)(picBar.Width - 1)); };
			picBar.MouseUp += (s, e) => { if (dragging) { dragging = false; UpdatePreview(); } };
			picBar.DoubleClick += (s, e) => PickColor();
		}
		//===========================================================================================
		public void Init(StaticVariables sv, HelpDelegate helpDelegate)
		{
			// PickColor passes sv to the colour picker, so Init must run before a colour is
			// picked.
			this.sv = sv;
			this.helpDelegate = helpDelegate;

			Text = LP.Name(sv.language, EffectType.EditGradient);
			labels[0].Text = LP.Text(sv.language, LanguageItem.Count);
			labels[1].Text = LP.Text(sv.language, LanguageItem.Angle);
			labels[2].Text = LP.Text(sv.language, LanguageItem.Type);
			labels[3].Text = LP.Text(sv.language, LanguageItem.Position) + " (%)";
			labels[4].Text = LP.Text(sv.language, LanguageItem.Color);
			btnCancel.Text = LP.Text(sv.language, LanguageItem.Cancel);
			btnHelp.Text = LP.Name(sv.language, EffectType.Help);
		}
		//===========================================================================================
		/// <summary>
		/// The gradient to edit; the form changes this object itself.
		/// </summary>
		public MCGradient Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				selected = 0;

				updating = true;
				// Counts outside 2..20 are clamped before going into the NumericUpDown, which
				// throws on out-of-range values. The clamped count is then written back, so a
				// Count of 25 becomes 20.
				numCount.Value = Math.Max(2, Math.Min(20, filter.Count));
				filter.Count = (int)numCount.Value;
				// Normalises any angle into 0..359; -90 becomes (-90 + 360) % 360 = 270.
				numAngle.Value = ((filter.Angle % 360) + 360) % 360;
				cmbType.SelectedIndex = (int)filter.GradientType;
				chkAlternating.Checked = filter.Alternating;
				updating = false;

				// UpdateStop also redraws the bar. UpdatePreview does nothing until Image is set.
				UpdateStop();
				UpdatePreview();
			}
		}
		//===========================================================================================
		/// <summary>
		/// The background of the preview.
		/// </summary>
		public Bitmap Image
		{
			get { return image; }
			// Image may be set before Filter, since UpdatePreview waits for both.
			set { image = value; UpdatePreview(); }
		}
		//===========================================================================================
		void numCount_ValueChanged(object sender, EventArgs e)
		{
			if (updating) return;

			// A new count spreads the colours evenly again.
			filter.Count = (int)numCount.Value;
			// Positions and Colors must hold at least Count entries. A count of 5 spreads the
			// positions to 0, 0.25, 0.5, 0.75 and 1.
			for (int i = 0; i < filter.Count; i++) filter.Positions[i] = i / (float)(filter.Count - 1);
			// Keeps the selection valid when the count shrinks.
			selected = Math.Min(selected, filter.Count - 1);

			UpdateStop();
			UpdatePreview();
		}
		//===========================================================================================
		void picBar_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

			// The nearest mark is taken, and a drag moves it.
			int nearest = 0;
			// The comparison is strict, so when two marks are equally near, the lower index wins.
			for (int i = 1; i < filter.Count; i++)
				if (Math.Abs(MarkX(i) - e.X) < Math.Abs(MarkX(nearest) - e.X)) nearest = i;

			selected = nearest;
			dragging = true;
			UpdateStop();
		}
		//===========================================================================================
		int MarkX(int i)
		{
			// Fraction to pixel: 0.5 on a bar 536 wide gives 267.5, which rounds to the even 268.
			return (int)Math.Round(filter.Positions[i] * (picBar.Width - 1));
		}
		//===========================================================================================
		/// <summary>
		/// Moves the selected colour, no further than its neighbours, so the positions stay in order.
		/// </summary>
		void SetPosition(float position)
		{
			// The neighbours bound the move. With positions 0, 0.3 and 0.6 and the middle colour
			// selected, asking for 0.8 gives 0.6.
			float min = (selected > 0) ? filter.Positions[selected - 1] : 0;
			float max = (selected < filter.Count - 1) ? filter.Positions[selected + 1] : 1;

			filter.Positions[selected] = Math.Max(min, Math.Min(max, position));
			UpdateStop();
		}
		//===========================================================================================
		void PickColor()
		{
			// The picker starts from the colour that was selected on first use; after that the
			// same form is reused.
			if (colorPickerForm == null) colorPickerForm = new AdobeColorPicker.ColorPickerForm(filter.Colors[selected], sv);

			Utility.SetColor(updating, colorPickerForm, btnColor, sv);
			// The stop takes whatever colour the button holds after SetColor.
			filter.Colors[selected] = btnColor.BackColor;

			UpdateBar();
			UpdatePreview();
		}
		//===========================================================================================
		/// <summary>
		/// Shows the selected colour and its position.
		/// </summary>
		void UpdateStop()
		{
			updating = true;
			// Fraction to percent with one decimal: 0.2554 becomes 255.4, then 255, then 25.5.
			// Clamping to 0..1000 keeps the value within the control's 0..100.
			numPosition.Value = (decimal)Math.Max(0, Math.Min(1000, Math.Round(filter.Positions[selected] * 1000))) / 10;
			btnColor.BackColor = filter.Colors[selected];
			updating = false;

			UpdateBar();
		}
		//===========================================================================================
		/// <summary>
		/// The gradient from left to right, with a mark under each colour.
		/// </summary>
		void UpdateBar()
		{
			// A new bitmap is drawn each time; SetImage disposes the one it replaces.
			Bitmap bm = new Bitmap(picBar.Width, picBar.Height);
			Graphics g = Graphics.FromImage(bm);
			g.Clear(BackColor);

			for (int x = 0; x < bm.Width; x++)
			{
				// One vertical line per column, sampled at x / (Width - 1), so the strip runs from
				// the colour at 0 on the left to the colour at 1 on the right.
				using (Pen pen = new Pen(filter.GetColor(x / (float)(bm.Width - 1))))
					g.DrawLine(pen, x, 0, x, BAR - 1);
			}

			for (int i = 0; i < filter.Count; i++)
			{
				int x = MarkX(i);
				// A triangle with its tip at the strip's lower edge, 12 pixels tall and 12 wide,
				// centred on the position.
				Point[] mark = { new Point(x, BAR), new Point(x - 6, BAR + 12), new Point(x + 6, BAR + 12) };

				using (SolidBrush brush = new SolidBrush(filter.Colors[i])) g.FillPolygon(brush, mark);
				// The selected mark is outlined in red and the others in black.
				g.DrawPolygon((i == selected) ? Pens.Red : Pens.Black, mark);
			}

			g.Dispose();
			SetImage(picBar, bm);
		}
		//===========================================================================================
		/// <summary>
		/// The gradient alone over Image, or (when the filter is not previewed alone) the filter
		/// applied to Image, in the size of the preview box.
		/// </summary>
		void UpdatePreview()
		{
			// The preview draws nothing until both the filter and the background are set.
			if ((filter == null) || (image == null)) return;

			Bitmap bm = new Bitmap(picPreview.ClientSize.Width, picPreview.ClientSize.Height);
			Graphics g = Graphics.FromImage(bm);
			// The background is stretched to the preview box, so Apply below works on the small
			// picture rather than the full one.
			g.DrawImage(image, 0, 0, bm.Width, bm.Height);

			// With previewSingle the gradient is drawn straight over the background; otherwise the
			// whole filter is applied to it below.
			if (filter.info.previewSingle) filter.Draw(g, new RectangleF(0, 0, bm.Width, bm.Height));
			g.Dispose();

			if (!filter.info.previewSingle)
			{
				Bitmap applied = filter.Apply(bm);
				bm.Dispose();
				bm = applied;
			}

			SetImage(picPreview, bm);
		}
		//===========================================================================================
		static void SetImage(PictureBox box, Bitmap bm)
		{
			// The new image is shown before the old one is disposed, so the box never holds a
			// disposed image.
			Image old = box.Image;
			box.Image = bm;
			if (old != null) old.Dispose();
		}
	}
}
