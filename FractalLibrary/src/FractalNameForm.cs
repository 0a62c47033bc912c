/*
 * A small fixed dialog for typing a name. The caller sets FractalName, calls Init with a language
 * for the title and the Cancel text, shows it, and reads FractalName back when the result is OK.
 */
using System.Drawing;
using System.Windows.Forms;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Asks for the name under which the fractal is added to the favourites.
	/// </summary>
	public class FractalNameForm : Form
	{
		private TextBox txtName = new TextBox { Location = new Point(12, 14), Width = 296 };
		private Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(140, 48), Size = new Size(80, 26) };
		/// <summary>
		/// Cancel has no text until Init sets it for the language.
		/// </summary>
		private Button btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(228, 48), Size = new Size(80, 26) };

		public FractalNameForm()
		{
			ClientSize = new Size(320, 86);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Controls.AddRange(new Control[] { txtName, btnOK, btnCancel });
			// Enter and Esc close the dialog through these buttons' DialogResult values.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public void Init(int language)
		{
			Text = LP.Name(language, EffectType.AddToFavorites);
			btnCancel.Text = LP.Text(language, LanguageItem.Cancel);
		}

		public string FractalName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			// Selecting all lets typing replace the suggested name. It happens on showing, since
			// focus takes effect only once the form is visible.
			txtName.SelectAll();
			txtName.Focus();
		}
	}
}
