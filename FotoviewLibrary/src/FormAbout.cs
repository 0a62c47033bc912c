//===========================================================================================
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The About box, also shown without its buttons as the start-up splash: program name and
	/// version, registration state and a loading line.
	/// </summary>
	public class FormAbout : Form
	{
		/// <summary>
		/// These fields are public, so the code that shows this form can reach the buttons, for
		/// example to hide them for the splash.
		/// </summary>
		public Button btnOK;
		public Button btnSystemInfo;
		readonly Label lblLoading;

		//===========================================================================================
		public FormAbout(StaticVariables sv)
		{
			string name = sv.settings.NAME_VERSION;
			// Only UNREGISTERED and FreeEdition get fixed text; every other registration type
			// shows the registered name.
			string state = sv.regType == RegistrationType.UNREGISTERED ? "Unregistered version"
				: sv.regType == RegistrationType.FreeEdition ? "Free Edition"
				: "Registered to " + sv.regName;

			Text = LP.Name(sv.language, EffectType.About);
			ClientSize = new Size(420, 190);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			BackColor = Color.White;

			// The name uses the generic sans-serif family at 16 point bold, whether or not Arial
			// is installed.
			Label lblName = new Label { Text = name, Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold), Location = new Point(20, 20), Size = new Size(380, 34) };
			Label lblState = new Label { Text = state, Location = new Point(22, 62), Size = new Size(380, 20) };
			// This is the version of the library assembly that holds FormAbout; the program's own
			// version comes from NAME_VERSION above.
			Label lblCopyright = new Label { Text = "Fotoview Library " + typeof(FormAbout).Assembly.GetName().Version, Location = new Point(22, 86), Size = new Size(380, 20), ForeColor = Color.Gray };
			lblLoading = new Label { Text = "Loading...", Location = new Point(22, 112), Size = new Size(380, 20) };

			btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(320, 148), Size = new Size(80, 26) };
			btnSystemInfo = new Button { Text = "System Info", Location = new Point(216, 148), Size = new Size(96, 26) };
			// The lambda captures name, so the system-info box carries the same title as the About
			// box.
			btnSystemInfo.Click += (s, e) => ShowSystemInfo(name);

			Controls.AddRange(new Control[] { lblName, lblState, lblCopyright, lblLoading, btnOK, btnSystemInfo });
			// Both Enter and Escape close the form through OK with DialogResult.OK.
			AcceptButton = CancelButton = btnOK;
		}
		//===========================================================================================
		/// <summary>
		/// The splash line; "" for the About box.
		/// </summary>
		public string Loading
		{
			// The property is write-only; setting it only replaces the label text.
			set { lblLoading.Text = value; }
		}
		//===========================================================================================
		void ShowSystemInfo(string name)
		{
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			// Mono is detected by whether the Mono.Runtime type exists. Memory is the working set,
			// divided down to whole MB, so 157,286,400 bytes shows as 150.
			string text = "Operating system: " + Environment.OSVersion
				+ "\nRuntime: " + (Type.GetType("Mono.Runtime") != null ? "Mono " : ".NET ") + Environment.Version
				+ "\n64-bit process: " + Environment.Is64BitProcess
				+ "\nProcessors: " + Environment.ProcessorCount
				+ "\nScreen: " + screen.Width + " x " + screen.Height
				+ "\nMemory in use: " + System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / (1024 * 1024) + " MB";
			MessageBox.Show(this, text, name, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
