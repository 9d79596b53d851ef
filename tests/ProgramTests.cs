/*
 * Checks that the play and server buttons run the game in xterm, binary chosen by uname's machine
 * name, and that news clicks reach xdg-open only for http and https.
 */
using System;
using Gtk;
using NUnit.Framework;

public partial class LauncherTests
{
	[TestCase ("playGameBtn", "x86_64", "bin/arena_64", "-r")]
	[TestCase ("playGameBtn", "i686", "bin/arena_32", "-r")]
	[TestCase ("startServBtn", "x86_64", "bin/arena_64", "-d")]
	public void PlayGameAndStartServerStartTheGameInXterm (string button, string machine, string binary, string mode)
	{
		Fake ("uname", "echo " + machine);
		Fake ("xterm", Record);
		MainWindow window = new MainWindow ();
		Find<Button> (window, button).Click ();
		// For x86_64 and play, the log reads -e, bin/arena_64, -q joined to the settings folder
		// and slash, then -r.
		Assert.AreEqual ("-e\n" + binary + "\n-q" + SettingsDir + "/\n" + mode + "\n", Started ("xterm", mode));
	}

	[Test]
	public void NewsLinksGoToTheBrowserOnlyWhenHttpOrHttps ()
	{
		const string news = "http://www.game-launcher.example/news_launcher_unix.php";
		Fake ("xdg-open", Record);
		WebKit.WebView view = Find<WebKit.WebView> (new MainWindow (), null);
		view.Click ();
		Assert.AreEqual (news + "\n", Started ("xdg-open", news));
		// The mailto click must log nothing, so the final log holds only the two web addresses.
		view.Open ("mailto:player@example.com");
		view.Click ();
		view.Open ("https://www.example.com/");
		view.Click ();
		Assert.AreEqual (news + "\nhttps://www.example.com/\n", Started ("xdg-open", "https://www.example.com/"));
	}
}
