using System;
using sys = System.Windows.Forms;

internal partial class MainClass
{
	/// <summary>
	/// Shows an unhandled error to the user.
	/// </summary>
	private static void HandleException(object sender, UnhandledExceptionEventArgs e)
	{
		sys.MessageBox.Show(e.ExceptionObject.ToString(), "CSVOpener", sys.MessageBoxButtons.OK, sys.MessageBoxIcon.Error);
	}
}
