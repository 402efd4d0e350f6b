using System;
using System.Windows.Forms;

namespace CoverResizer
{
	/// <summary>
	/// The program's start.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
