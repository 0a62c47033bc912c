//===========================================================================================
using System;
using System.Windows.Forms;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Message boxes. The owner may be null. The "Dev" boxes report an unexpected fault with its
	/// details for the developer.
	/// </summary>
	public static partial class MyMsgBox
	{
		//===========================================================================================
		public static void ErrorBox(IWin32Window owner, Exception ex, StaticVariables sv)
		{
			// Shows only the exception's message, without the stack trace, under the caption that
			// Caption derives from sv.
			Show(owner, ex.Message, sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBox(IWin32Window owner, Exception ex, LanguageItem item, StaticVariables sv)
		{
			// When sv is null the text for item is looked up in language 0; the translated line
			// comes first, then a blank line, then the exception's message.
			Show(owner, LP.Text(sv == null ? 0 : sv.language, item) + "\n\n" + ex.Message, sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxDev(IWin32Window owner, Exception ex, StaticVariables sv)
		{
			// ex.ToString() gives the exception type, message and stack trace, which is what sets
			// the Dev boxes apart from ErrorBox.
			Show(owner, ex.ToString(), sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxDev(Exception ex)
		{
			// With no owner and no settings the box has no parent window, and the caption falls
			// back to "Fotoview".
			Show(null, ex.ToString(), null, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxDev(Control owner, Exception ex)
		{
			// A Control is an IWin32Window, so it passes straight through as the owner; sv is null
			// here, so the caption is always "Fotoview".
			Show(owner, ex.ToString(), null, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxOpen(IWin32Window owner, string path, StaticVariables sv)
		{
			Show(owner, "The file could not be opened:\n" + path, sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxOpen(IWin32Window owner, Exception ex, string path, StaticVariables sv)
		{
			// Same text as the box above, with a blank line and the exception's message after the
			// path.
			Show(owner, "The file could not be opened:\n" + path + "\n\n" + ex.Message, sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static void ErrorBoxSave(IWin32Window owner, Exception ex, string path, StaticVariables sv)
		{
			Show(owner, "The file could not be saved:\n" + path + "\n\n" + ex.Message, sv, MessageBoxIcon.Error);
		}
		//===========================================================================================
		public static DialogResult AskYesNo(IWin32Window owner, string text, StaticVariables sv)
		{
			// The only box here that returns the user's choice, DialogResult.Yes or
			// DialogResult.No, and the only one with the question icon.
			return MessageBox.Show(owner, text, Caption(sv), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
		//===========================================================================================
		static void Show(IWin32Window owner, string text, StaticVariables sv, MessageBoxIcon icon)
		{
			// Every box except AskYesNo ends here, so the caption and the single OK button are set
			// in one place.
			MessageBox.Show(owner, text, Caption(sv), MessageBoxButtons.OK, icon);
		}
		//===========================================================================================
		static string Caption(StaticVariables sv)
		{
			// Both sv and sv.settings are checked, so a box can be shown before the settings
			// exist.
			return (sv == null || sv.settings == null) ? "Fotoview" : sv.settings.NAME_VERSION;
		}
	}
}
