/*
 * Tests load the built CSVOpener.exe and reach MainClass's static members by reflection. One runs
 * the program under mono and reads its console output. One calls Resolve directly and checks the
 * list table. One runs HandleException on a worker thread and closes the box it opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using sys = System.Windows.Forms;

public class MainClassTests
{
	static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));
	static readonly Type Main = Assembly.LoadFrom(Bin + "/CSVOpener.exe").GetType("MainClass", true);
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;

	[Fact]
	public void StartRunsBothScriptsWithTheArguments()
	{
		Process process = Process.Start(new ProcessStartInfo("mono", "CSVOpener.exe a.csv b.csv") { WorkingDirectory = Bin, UseShellExecute = false, RedirectStandardOutput = true });
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		Assert.Equal(0, process.ExitCode);
		// The "(0)" is the script text length Run prints, so the embedded scripts are expected to
		// be empty; the arguments follow, joined by spaces.
		Assert.Contains("csv_opener.rdrx (0) a.csv b.csv", output);
		Assert.Contains("csv_clip.rdrx (0) a.csv b.csv", output);
	}

	[Fact]
	public void ResolveAnswersFromTheTableAndRemembersAMissingName()
	{
		var list = (Dictionary<string, Assembly>)Main.GetField("list").GetValue(null);
		// Mono finds a loaded name without Resolve, so Resolve is called directly.
		string bundled = "Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null";
		Assert.Same(list[bundled], Main.GetMethod("Resolve", Private).Invoke(null, new object[] { null, new ResolveEventArgs(bundled) }));
		string missing = "Missing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
		// The failed load goes through Resolve, which is expected to store the name with a null
		// value.
		Assert.Throws<FileNotFoundException>(() => Assembly.Load(missing));
		Assert.Null(list[missing]);
	}

	[Fact]
	public void HandleExceptionShowsTheErrorInABox()
	{
		var error = new UnhandledExceptionEventArgs(new Exception("broken"), false);
		Thread worker = new Thread(() => Main.GetMethod("HandleException", Private).Invoke(null, new object[] { null, error }));
		worker.Start();
		sys.Form box = null;
		// Polls up to 100 times, 50 ms apart, because Show blocks the worker until the box closes.
		for (int i = 0; i < 100 && box == null; i++, Thread.Sleep(50))
			box = sys.Application.OpenForms.Cast<sys.Form>().FirstOrDefault();
		Assert.NotNull(box);
		// Invoke runs Close on the box's own thread, so Show returns and the worker can finish
		// within Join's 5000 ms.
		box.Invoke(new Action(box.Close));
		Assert.True(worker.Join(5000));
	}
}
