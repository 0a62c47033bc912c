using System;
using System.Windows.Forms;

namespace FractalLibrary
{
	/// <summary>
	/// Starts the fractal explorer; an argument names a .fractal file to open.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain(args));
		}
	}
}
