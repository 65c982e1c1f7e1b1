using System;
using System.Windows.Forms;

namespace Arkanoid
{
	public class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Globals.MainWindowInstance = new MainWindow();
			Application.Run(Globals.MainWindowInstance);
		}
	}
}
