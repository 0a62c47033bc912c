/*
 * A fixed-size, centred dialog with a checked list and two buttons whose DialogResult closes it;
 * Init sets the title and Cancel text for a language, and the public list is filled and read from
 * outside.
 */
using System.Drawing;
using System.Windows.Forms;
using FotoviewLibrary;

namespace FractalLibrary
{
	/// <summary>
	/// Lists the favourites; OK deletes the checked ones.
	/// </summary>
	public class OrganizeFavoritesForm : Form
	{
		/// <summary>
		/// With IntegralHeight off, the list stays exactly 244 pixels high rather than being
		/// trimmed to whole rows.
		/// </summary>
		public CheckedListBox listFavorites = new CheckedListBox { Location = new Point(12, 12), Size = new Size(296, 244), CheckOnClick = true, IntegralHeight = false };
		private Button btnOK = new Button { Text = "Delete", DialogResult = DialogResult.OK, Location = new Point(140, 266), Size = new Size(80, 26) };
		private Button btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(228, 266), Size = new Size(80, 26) };

		public OrganizeFavoritesForm()
		{
			ClientSize = new Size(320, 304);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Controls.AddRange(new Control[] { listFavorites, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		/// <summary>
		/// Until this is called, the form has no title and the Cancel button has no text.
		/// </summary>
		public void Init(int language)
		{
			Text = LP.Name(language, EffectType.OrganizeFavorites);
			btnCancel.Text = LP.Text(language, LanguageItem.Cancel);
		}
	}
}
