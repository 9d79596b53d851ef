using System;
using Gtk;
using NUnit.Framework;

public partial class LauncherTests
{
	[TestCase ("x86_64", "bin/arena_64")]
	[TestCase ("i686", "bin/arena_32")]
	public void PlayGameStartsTheGameInXterm (string machine, string binary)
	{
		Fake ("uname", "echo " + machine);
		Fake ("xterm", Record);
		MainWindow window = new MainWindow ();
		Find<Button> (window, "playGameBtn").Click ();
		Assert.AreEqual ("-e\n" + binary + "\n-q" + SettingsDir + "/\n-r\n", Started ("xterm", "-r"));
	}

	[Test]
	public void StartServerStartsTheServerInXterm ()
	{
		Fake ("uname", "echo x86_64");
		Fake ("xterm", Record);
		MainWindow window = new MainWindow ();
		Find<Button> (window, "startServBtn").Click ();
		Assert.AreEqual ("-e\nbin/arena_64\n-q" + SettingsDir + "/\n-d\n", Started ("xterm", "-d"));
	}

	[Test]
	public void NewsLinksGoToTheBrowserOnlyWhenHttpOrHttps ()
	{
		const string news = "http://www.game-launcher.example/news_launcher_unix.php";
		Fake ("xdg-open", Record);
		WebKit.WebView view = Find<WebKit.WebView> (new MainWindow (), null);
		view.Click ();
		Assert.AreEqual (news + "\n", Started ("xdg-open", news));
		view.Open ("mailto:player@example.com");
		view.Click ();
		view.Open ("https://www.example.com/");
		view.Click ();
		Assert.AreEqual (news + "\nhttps://www.example.com/\n", Started ("xdg-open", "https://www.example.com/"));
	}
}
