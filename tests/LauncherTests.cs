/*
 * Runs the launcher window in a temporary folder tree, with HOME set to an empty folder and a
 * folder of fake shell programs first on PATH. Before each test the tree is wiped and the working
 * directory set to its root, and after each test every visible top-level window is destroyed. Fake
 * writes a script that logs its arguments, Started pumps GTK events until a given line shows in
 * that log, and Find walks the widget tree by type and name. The tests in this file check
 * first-start defaults and that a delete event ends the main loop.
 */
using System;
using System.IO;
using System.Threading;
using Gtk;
using NUnit.Framework;

[TestFixture]
public partial class LauncherTests
{
	static readonly string root = Path.Combine (Path.GetTempPath (), "launcher-tests");
	static readonly string home = Path.Combine (root, "home");
	static readonly string fakes = Path.Combine (root, "fakes");
	/// <summary>
	/// The script appends, so repeated launches collect in one log, one argument per line.
	/// </summary>
	const string Record = "printf '%s\\n' \"$@\" >> \"$0.log\"";

	// The settings folder: the one folder the launcher makes under HOME.
	static string SettingsDir {
		get { return Directory.GetDirectories (home) [0]; }
	}

	[TestFixtureSetUp]
	public void StartGtk ()
	{
		Environment.SetEnvironmentVariable ("HOME", home);
		// Prepending lets a fake override the real program of the same name; the folder itself
		// appears only when Fake first runs.
		Environment.SetEnvironmentVariable ("PATH", fakes + ":" + Environment.GetEnvironmentVariable ("PATH"));
		Application.Init ();
	}

	[SetUp]
	public void EmptyFolders ()
	{
		// Removes logs, settings and version files left by earlier tests.
		if (Directory.Exists (root))
			Directory.Delete (root, true);
		Directory.CreateDirectory (home);
		// Relative paths such as bin/version.ini then land under root.
		Environment.CurrentDirectory = root;
	}

	[TearDown]
	public void CloseWindows ()
	{
		// A destroyed window stays listed, hidden, until it is finalized.
		foreach (Gtk.Window window in Gtk.Window.ListToplevels ())
			if (window.Visible)
				window.Destroy ();
	}

	// A fake program first on PATH; Record makes it write its arguments to fakes/PROGRAM.log.
	static void Fake (string program, string script)
	{
		string path = Path.Combine (fakes, program);
		Directory.CreateDirectory (fakes);
		File.WriteAllText (path, "#!/bin/sh\n" + script + "\n");
		Mono.Unix.Native.Syscall.chmod (path, Mono.Unix.Native.FilePermissions.ACCESSPERMS);
	}

	static string Started (string program, string line)
	{
		string log = Path.Combine (fakes, program + ".log");
		// Matching the line plus its newline keeps a prefix of a longer argument from counting;
		// after 5 seconds the current log, or an empty string, goes to the assert.
		PumpUntil (delegate { return File.Exists (log) && File.ReadAllText (log).Contains (line + "\n"); }, 5000);
		return File.Exists (log) ? File.ReadAllText (log) : "";
	}

	static Gtk.Window VisibleDialog ()
	{
		return Array.Find (Gtk.Window.ListToplevels (), delegate (Gtk.Window w) { return w is MessageDialog && w.Visible; });
	}

	static T Find<T> (Widget widget, string name) where T : Widget
	{
		// With a null name the first widget of type T wins, the widget itself checked before its
		// children, depth first.
		if (widget is T && (name == null || widget.Name == name))
			return (T)widget;
		Container container = widget as Container;
		if (container != null)
			foreach (Widget child in container.Children) {
				T found = Find<T> (child, name);
				if (found != null)
					return found;
			}
		return null;
	}

	static bool PumpUntil (Func<bool> done, int milliseconds)
	{
		DateTime end = DateTime.Now.AddMilliseconds (milliseconds);
		// Pending events run in rounds 10 ms apart so timers and callbacks can fire; the result
		// says whether done held by the deadline.
		while (!done () && DateTime.Now < end) {
			while (Application.EventsPending ())
				Application.RunIteration ();
			Thread.Sleep (10);
		}
		return done ();
	}

	[Test]
	public void FirstStartMakesSettingsFolderAndShowsGameSettings ()
	{
		MainWindow window = new MainWindow ();
		Assert.AreEqual (1, Directory.GetDirectories (home).Length);
		Notebook pages = Find<Notebook> (window, "notebook1");
		Assert.IsTrue (pages.Visible);
		Assert.AreEqual (0, pages.CurrentPage);
		Assert.AreEqual ("1680 x 1050", Find<ComboBoxEntry> (window, "screenRes").Entry.Text);
	}

	[Test]
	public void DeleteEventEndsTheMainLoop ()
	{
		MainWindow window = new MainWindow ();
		bool timedOut = false;
		GLib.Timeout.Add (100, delegate {
			window.ProcessEvent (Gdk.EventHelper.New (Gdk.EventType.Delete));
			return false;
		});
		// If the window never ends the loop, this guard quits it after 5 seconds and records the
		// timeout.
		uint guard = GLib.Timeout.Add (5000, delegate {
			timedOut = true;
			Application.Quit ();
			return false;
		});
		Application.Run ();
		// Removing the guard keeps it from quitting a later test's loop.
		GLib.Source.Remove (guard);
		Assert.IsFalse (timedOut);
	}
}
