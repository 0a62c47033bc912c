//===========================================================================================
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	// The binding of a filter dialog's controls. Init* loads parameter k (1-based, as in Int1)
	// into its controls and hides them when the filter does not declare it; Set* stores a
	// control's value and renews the preview, except while the dialog loads its controls
	// (updating).
	//===========================================================================================
	public partial class FilterInfo
	{
		//===========================================================================================
		/// <summary>
		/// Offers "OK + export as layers" only for a filter that makes layers, and centres the
		/// buttons in the panel.
		/// </summary>
		public void InitExportButton(Panel panel, Button ok, Button cancel, Button okLayers, int language)
		{
			okLayers.Visible = HasLayers;
			Button[] buttons = HasLayers ? new[] { ok, okLayers, cancel } : new[] { ok, cancel };
			const int GAP = 4;
			int width = -GAP;
			foreach (Button b in buttons) width += b.Width + GAP;
			int x = (panel.Width - width) / 2;
			foreach (Button b in buttons)
			{
				b.Left = x;
				x += b.Width + GAP;
			}
		}
		//===========================================================================================
		public void InitIntParameter(int index, int language, MyTrackbar trackBar)
		{
			IntParameter p = intPar[index - 1];
			trackBar.Visible = p != null;
			if (p == null) return;
			trackBar.Text = p.Name(language);
			trackBar.Minimum = p.Minimum;
			trackBar.Maximum = p.Maximum;
			trackBar.Value = p.Value;
		}
		//===========================================================================================
		public void InitBoolParameter(int index, int language, CheckBox checkBox)
		{
			BoolParameter p = boolPar[index - 1];
			checkBox.Visible = p != null;
			if (p == null) return;
			checkBox.Text = p.Name(language);
			checkBox.Checked = p.Value;
		}
		//===========================================================================================
		public void InitColorParameter(int index, int language, Label label, Button color, Button pick)
		{
			ColorParameter p = colorPar[index - 1];
			label.Visible = color.Visible = pick.Visible = p != null;
			if (p == null) return;
			label.Text = p.Name(language);
			color.BackColor = p.Value;
		}
		//===========================================================================================
		/// <summary>
		/// The entries are the list's texts from Minimum to Maximum.
		/// </summary>
		public void InitListParameter(int index, int language, Label label, ComboBox comboBox)
		{
			ListParameter p = listPar[index - 1];
			label.Visible = comboBox.Visible = p != null;
			if (p == null) return;
			label.Text = p.Name(language);
			comboBox.Items.Clear();
			for (int v = p.Minimum; v <= p.Maximum; v++) comboBox.Items.Add(p.Text(language, v));
			comboBox.SelectedIndex = p.Value - p.Minimum;
		}
		//===========================================================================================
		/// <summary>
		/// While a slider is dragged (dragging) the preview is worked out at a smaller size.
		/// </summary>
		public void SetIntParameter(Form form, Preview preview, bool updating, int index, int value, bool dragging)
		{
			if (updating) return;
			SetInt(index - 1, value);
			UpdatePreview(form, preview, dragging);
		}
		//===========================================================================================
		public void SetBoolParameter(Form form, Preview preview, bool updating, int index, bool value)
		{
			if (updating) return;
			SetBool(index - 1, value);
			UpdatePreview(form, preview, false);
		}
		//===========================================================================================
		public void SetColorParameter(Form form, Preview preview, bool updating, int index, Color value)
		{
			if (updating) return;
			SetColor(index - 1, value);
			UpdatePreview(form, preview, false);
		}
		//===========================================================================================
		/// <summary>
		/// selectedIndex counts the entries InitListParameter made, from the list's Minimum.
		/// </summary>
		public void SetListParameter(Form form, Preview preview, bool updating, int index, int selectedIndex)
		{
			if (updating) return;
			ListParameter p = listPar[index - 1];
			SetList(index - 1, (p == null ? 0 : p.Minimum) + selectedIndex);
			UpdatePreview(form, preview, false);
		}
		//===========================================================================================
		static void UpdatePreview(Form form, Preview preview, bool quick)
		{
			Cursor cursor = form.Cursor;
			form.Cursor = Cursors.WaitCursor;
			preview.UpdatePreview(quick);
			form.Cursor = cursor;
		}
	}
}
