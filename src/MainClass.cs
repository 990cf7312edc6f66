/*
 * Starts a Windows Forms host that runs bundled script sources. The static constructor loads
 * several library assemblies from embedded resource bytes into `list`, keyed by full name, and
 * hooks AssemblyResolve so later requests are served from the same resources. Main sets up visual
 * styles and calls RunCode. RunCode merges plugin assemblies into `list`, unhooks the resolver,
 * registers each preloaded assembly with a PluginManager, configures a ScriptEngine and runs two
 * script files from the entry assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

using Produire;
using Produire.CoreLibrary;
using Produire.TypeModel;
using Produire.Parser;
using sys = System.Windows.Forms;

internal partial class MainClass
{
	private static ScriptEngine se;
	/// <summary>
	/// Maps an assembly full name to its loaded assembly; a null value marks a name whose resource
	/// load was already attempted and failed.
	/// </summary>
	public static Dictionary<string, Assembly> list;
	private static ResourceManager rm;
	static MainClass()
	{
		list = new Dictionary<string, Assembly>();
		rm = new ResourceManager("CSVOpener.PApplication", typeof(MainClass).Assembly);
		// Registered before the loads below, so an exception thrown while loading reaches
		// HandleException.
		AppDomain.CurrentDomain.UnhandledException += HandleException;
		Assembly assembly = Assembly.Load((byte[])rm.GetObject("utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load((byte[])rm.GetObject("Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load((byte[])rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load((byte[])rm.GetObject("Produire.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load((byte[])rm.GetObject("Produire.Office, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list[assembly.FullName] = assembly;
		AppDomain.CurrentDomain.AssemblyResolve += Resolve;
	}

	private static Assembly Resolve(object sender, ResolveEventArgs args)
	{
		string key = args.Name;
		if (!list.ContainsKey(key))
		{
			// Storing null first means a recursive request for the same name during this load, or
			// any later request after a failure, returns null instead of retrying.
			list[key] = null;
			try
			{
				Assembly assembly = Assembly.Load((byte[])rm.GetObject(key));
				// Stored under the loaded FullName, so if that differs from the requested key, the
				// key keeps its null entry and null is returned.
				list[assembly.FullName] = assembly;
			}
			catch
			{
			}
		}
		return list[key];
	}

	[STAThread]
	public static void Main(string[] args)
	{
		sys.Application.EnableVisualStyles();
		sys.Application.SetCompatibleTextRenderingDefault(false);
		RuntimeHelper.InitApp();
		new MainClass().RunCode(args);
	}

	internal void RunCode(string[] args)
	{
		list = PluginManager.GetResourceAssemblies(list);
		// After this, assemblies that are not yet loaded are no longer looked up in the resources.
		AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
		PluginManager.LoadBaseLibrary();
		PluginManager loader = new PluginManager();
		// Each key must exactly match a name preloaded in the static constructor, or the indexer
		// throws KeyNotFoundException.
		loader.LoadAsStandard(list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
		loader.LoadAsStandard(list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
		loader.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
		loader.LoadAsStandard(list["Produire.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Data.Base.dll");
		loader.LoadAsStandard(list["Produire.Office, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Produire.Office.dll");
		ScriptEngine.SetMessageNotifierName("Produire.CoreLibrary.WinFormMessageNotifier, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
		se = new ScriptEngine();
		se.ApplicationArguments = args;
		se.SetInvokeControl();
		se.LoadAppResource("CSVOpener.PApplication");
		SourceUnit file = SourceUnit.Load(Assembly.GetEntryAssembly(), "CSVOpener", new string[]
		{
			"csv_opener.rdrx",
			"csv_clip.rdrx"
		});
		se.Run(file, loader);
	}
}
