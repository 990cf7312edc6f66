// Stand-in for the Produire runtime (utopiat.Host); ScriptEngine.Run lists the scripts it cannot execute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

[assembly: AssemblyVersion("0.1.0.0")]

namespace Produire.CoreLibrary
{
	public static class RuntimeHelper
	{
		public static void InitApp() { }
	}
}

namespace Produire.TypeModel
{
	public class PluginManager : IEqualityComparer<string>
	{
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
		{
			Dictionary<string, Assembly> table = new Dictionary<string, Assembly>(new PluginManager());
			foreach (KeyValuePair<string, Assembly> pair in list)
				if (pair.Value != null)
					table[pair.Key] = pair.Value;
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
			{
				Assembly assembly;
				table.TryGetValue(args.Name, out assembly);
				return assembly;
			};
			return table;
		}

		public static void LoadBaseLibrary() { }

		public void LoadAsStandard(Assembly assembly, string fileName) { }

		// Full names that differ only in their public key token name the same library.
		private static string Key(string fullName)
		{
			AssemblyName name = new AssemblyName(fullName);
			return name.Name + ", " + name.Version;
		}

		bool IEqualityComparer<string>.Equals(string x, string y) { return Key(x) == Key(y); }

		int IEqualityComparer<string>.GetHashCode(string fullName) { return Key(fullName).GetHashCode(); }
	}
}

namespace Produire.Parser
{
	public class SourceUnit
	{
		internal Dictionary<string, string> Scripts = new Dictionary<string, string>();

		public static SourceUnit Load(Assembly assembly, string ns, string[] names)
		{
			SourceUnit unit = new SourceUnit();
			foreach (string name in names)
				using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(ns + "." + name)))
					unit.Scripts[name] = reader.ReadToEnd();
			return unit;
		}
	}
}

namespace Produire
{
	public class ScriptEngine
	{
		private static string notifierName;

		public string[] ApplicationArguments;

		public static void SetMessageNotifierName(string name) { notifierName = name; }

		public void SetInvokeControl() { }

		public void LoadAppResource(string name) { }

		public void Run(Parser.SourceUnit file, TypeModel.PluginManager loader)
		{
			Activator.CreateInstance(Type.GetType(notifierName, true));
			foreach (KeyValuePair<string, string> script in file.Scripts)
				Console.WriteLine(script.Key + " (" + script.Value.Length + ") " + string.Join(" ", ApplicationArguments));
		}
	}
}
