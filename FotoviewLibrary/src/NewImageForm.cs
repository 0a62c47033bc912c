//===========================================================================================
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Asks for the size and resolution of an image to export. The last values are kept in the
	/// settings.
	/// </summary>
	public class NewImageForm : Form
	{
		/// <summary>
		/// Read by Init and the constructor's labels, written in OnFormClosed.
		/// </summary>
		readonly StaticVariables sv;
		/// <summary>
		/// May be null; the Help button then does nothing.
		/// </summary>
		readonly HelpDelegate helpDelegate;
		/// <summary>
		/// The range 1..20000 is repeated in Init's clamp; the two must change together, since a
		/// NumericUpDown throws on a value outside Minimum..Maximum.
		/// </summary>
		readonly NumericUpDown numWidth = new NumericUpDown { Minimum = 1, Maximum = 20000 };
		readonly NumericUpDown numHeight = new NumericUpDown { Minimum = 1, Maximum = 20000 };
		/// <summary>
		/// Likewise the range 1..2400 must match the clamp in Init.
		/// </summary>
		readonly NumericUpDown numResolution = new NumericUpDown { Minimum = 1, Maximum = 2400 };

		//===========================================================================================
		public NewImageForm(StaticVariables sv, HelpDelegate helpDelegate)
		{
			this.sv = sv;
			this.helpDelegate = helpDelegate;

			Text = LP.Name(sv.language, EffectType.SaveImage);
			ClientSize = new Size(300, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			// The labels line up with boxes below by index, so the two arrays must keep the same
			// order.
			string[] labels = { LP.Text(sv.language, LanguageItem.Width) + " (pixels)", LP.Text(sv.language, LanguageItem.Height) + " (pixels)", "Resolution (dpi)" };
			NumericUpDown[] boxes = { numWidth, numHeight, numResolution };
			for (int i = 0; i < 3; i++)
			{
				// Rows are 32 pixels apart from y = 16, giving 16, 48 and 80, which leaves room
				// for the buttons at 128.
				Controls.Add(new Label { Text = labels[i], Location = new Point(12, 16 + i * 32), Size = new Size(150, 22), TextAlign = ContentAlignment.MiddleLeft });
				boxes[i].Location = new Point(170, 16 + i * 32);
				boxes[i].Width = 110;
				Controls.Add(boxes[i]);
			}

			// Clicking a button with a DialogResult closes the modal form and makes ShowDialog
			// return that result.
			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(38, 128), Size = new Size(80, 26) };
			Button btnCancel = new Button { Text = LP.Text(sv.language, LanguageItem.Cancel), DialogResult = DialogResult.Cancel, Location = new Point(124, 128), Size = new Size(80, 26) };
			Button btnHelp = new Button { Text = LP.Name(sv.language, EffectType.Help), Location = new Point(210, 128), Size = new Size(80, 26) };
			// Help has no DialogResult, so the dialog stays open while help is shown.
			btnHelp.Click += (s, e) => { if (helpDelegate != null) helpDelegate(EffectType.SaveImage); };
			Controls.AddRange(new Control[] { btnOK, btnCancel, btnHelp });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}
		//===========================================================================================
		/// <summary>
		/// Shows the last values used (1024 x 768 at 96 dpi at first).
		/// </summary>
		public void Init()
		{
			// Stored numbers are clamped before use, because a settings file may hold any integer
			// and the box would throw outside its range. Call Init before showing the form,
			// otherwise the boxes keep their starting values.
			numWidth.Value = Math.Max(1, Math.Min(20000, sv.settings.GetInt32("NewImageWidth", 1024)));
			numHeight.Value = Math.Max(1, Math.Min(20000, sv.settings.GetInt32("NewImageHeight", 768)));
			numResolution.Value = Math.Max(1, Math.Min(2400, sv.settings.GetInt32("NewImageResolution", 96)));
		}
		//===========================================================================================
		public int ImageWidth
		{
			get { return (int)numWidth.Value; }
		}
		//===========================================================================================
		public int ImageHeight
		{
			get { return (int)numHeight.Value; }
		}
		//===========================================================================================
		public float ImageResolution
		{
			get { return (float)numResolution.Value; }
		}
		//===========================================================================================
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Values are saved only on OK, so Cancel or closing the window leaves the previous
			// values for next time.
			if (DialogResult == DialogResult.OK)
			{
				sv.settings.SetInt32("NewImageWidth", ImageWidth);
				sv.settings.SetInt32("NewImageHeight", ImageHeight);
				// The resolution box holds whole numbers, so the cast back to int for storage
				// loses nothing.
				sv.settings.SetInt32("NewImageResolution", (int)ImageResolution);
			}
			base.OnFormClosed(e);
		}
	}
}
