// Stand-in for the Produire runtime (Produire.WinControl): the message notifier MainClass names.
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]

namespace Produire.CoreLibrary
{
	public class WinFormMessageNotifier
	{
	}
}
