using System;
using System.Windows.Forms;

namespace GraphingLibrary
{
	static class Program
	{
		/// <summary>
		/// Starts the plotter as a program of its own.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}
	}
}
