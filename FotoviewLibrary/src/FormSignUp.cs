//===========================================================================================
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Registration: the user picks a language and enters a name and key, which Registration
	/// checks. The language picked is in language when the form closes.
	/// </summary>
	public class FormSignUp : Form
	{
		/// <summary>
		/// Starts as sv.language and then follows the combo index. The combo items run in
		/// LanguageType order from 0 to 8, so the index is the language number.
		/// </summary>
		public int language;
		readonly StaticVariables sv;
		readonly TextBox txtName = new TextBox();
		readonly TextBox txtKey = new TextBox();
		readonly ComboBox cmbLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly Label lblState = new Label();

		//===========================================================================================
		public FormSignUp(StaticVariables sv)
		{
			this.sv = sv;
			// sv.language itself is left untouched; only this copy changes while the form is open.
			language = sv.language;

			Text = LP.Name(sv.language, EffectType.EnterKey) + " - " + sv.settings.NAME_VERSION;
			ClientSize = new Size(400, 210);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			cmbLanguage.Items.AddRange(new object[] { "English", "French", "German", "Spanish", "Italian", "Portuguese", "Dutch", "Russian", "Polish" });
			// GetLanguageType turns an undefined number into English, so the index is always
			// within the nine items.
			cmbLanguage.SelectedIndex = (int)LP.GetLanguageType(language);
			// Picking a language changes only the field; the captions already on the form stay in
			// the starting language.
			cmbLanguage.SelectedIndexChanged += (s, e) => language = cmbLanguage.SelectedIndex;

			string[] labels = { LP.Name(sv.language, EffectType.Language), "Name", "Key" };
			Control[] boxes = { cmbLanguage, txtName, txtKey };
			// The three rows sit 32 pixels apart, at y = 16, 48 and 80.
			for (int i = 0; i < 3; i++)
			{
				Controls.Add(new Label { Text = labels[i], Location = new Point(12, 16 + i * 32), Size = new Size(90, 22), TextAlign = ContentAlignment.MiddleLeft });
				boxes[i].Location = new Point(108, 16 + i * 32);
				boxes[i].Width = 280;
				Controls.Add(boxes[i]);
			}
			txtName.Text = sv.regName;
			lblState.Location = new Point(12, 116);
			lblState.Size = new Size(376, 40);
			lblState.Text = sv.regType == RegistrationType.UNREGISTERED ? "This copy is not registered." : "Registered to " + sv.regName;

			Button btnRegister = new Button { Text = "Register", Location = new Point(120, 170), Size = new Size(86, 26) };
			Button btnOrder = new Button { Text = LP.Name(sv.language, EffectType.Order), Location = new Point(212, 170), Size = new Size(86, 26) };
			// Continue closes the form with Cancel, so a DialogResult of OK means registration
			// succeeded.
			Button btnClose = new Button { Text = "Continue", DialogResult = DialogResult.Cancel, Location = new Point(304, 170), Size = new Size(86, 26) };
			btnRegister.Click += btnRegister_Click;
			// The order page is opened in the language picked at that moment, not the starting
			// one.
			btnOrder.Click += (s, e) => Utility.Order(language);
			Controls.AddRange(new Control[] { lblState, btnRegister, btnOrder, btnClose });
			AcceptButton = btnRegister;
			CancelButton = btnClose;
		}
		//===========================================================================================
		void btnRegister_Click(object sender, EventArgs e)
		{
			// Name and key are trimmed before Registration checks them, so stray spaces around a
			// pasted key do not fail the match.
			if (new Registration().Register(sv, txtName.Text.Trim(), txtKey.Text.Trim()))
			{
				// Setting DialogResult on a modal form closes it with OK.
				DialogResult = DialogResult.OK;
				return;
			}
			// On a mismatch the form stays open, with the key selected so the user can retype it.
			lblState.Text = "The name and key do not match. This copy stays unregistered.";
			txtKey.SelectAll();
			txtKey.Focus();
		}
	}
}
