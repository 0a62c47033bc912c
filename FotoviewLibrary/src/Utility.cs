//===========================================================================================
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	public static partial class Utility
	{
		//===========================================================================================
		/// <summary>
		/// Disposes the image, if any, and sets the reference to null.
		/// </summary>
		public static void DisposeImage(ref Bitmap image)
		{
			if (image != null) image.Dispose();
			image = null;
		}
		//===========================================================================================
		/// <summary>
		/// Opens a file or URL with the system's handler. A failure is ignored.
		/// </summary>
		public static void StartProcess(string path)
		{
			if (Path.DirectorySeparatorChar == '/' && !path.Contains("://")) path = path.Replace('\\', '/');
			try
			{
				Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
			}
			catch
			{
				try { Process.Start("xdg-open", "\"" + path + "\""); }
				catch { }
			}
		}
		//===========================================================================================
		/// <summary>
		/// Sizes a form to fit into the working area of its screen and centres it there; with
		/// maximized it opens maximized.
		/// </summary>
		public static void SetWindowSize(Form form, bool maximized)
		{
			Rectangle area = Screen.FromControl(form).WorkingArea;
			form.StartPosition = FormStartPosition.Manual;
			form.Size = new Size(Math.Min(form.Width, area.Width), Math.Min(form.Height, area.Height));
			form.Location = new Point(area.X + (area.Width - form.Width) / 2, area.Y + (area.Height - form.Height) / 2);
			if (maximized) form.WindowState = FormWindowState.Maximized;
		}
		//===========================================================================================
		/// <summary>
		/// Gives a filter's dialog the icon of the program's main window.
		/// </summary>
		public static void GetIcon(StaticVariables sv, Form form, IFilter filter)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f != form && f.Icon != null) { form.Icon = f.Icon; return; }
			}
		}
		//===========================================================================================
		/// <summary>
		/// Lets the user pick the button's colour; the button's BackColor takes the picked colour.
		/// </summary>
		public static void SetColor(bool updating, AdobeColorPicker.ColorPickerForm colorPickerForm, Button button, StaticVariables sv)
		{
			if (updating) return;

			colorPickerForm.Init(sv);
			colorPickerForm.PrimaryColor = button.BackColor;
			if (colorPickerForm.ShowDialog() == DialogResult.OK) button.BackColor = colorPickerForm.PrimaryColor;
		}
		//===========================================================================================
		public static void RaiseEvent(object sender, EventHandler handler)
		{
			if (handler != null) handler(sender, EventArgs.Empty);
		}
	}
}
