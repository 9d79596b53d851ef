/*
 * Writes bin/version.ini under the test root before building the window, then pumps events while
 * the version check runs. An older version must show the update button, whose click sends the
 * download address to xdg-open; version 1.1 must keep it hidden with no dialog.
 */
using System;
using System.IO;
using Gtk;
using NUnit.Framework;

public partial class LauncherTests
{
	// The stand-in update server, which make test starts, answers 1.1.
	static Button StartWithVersion (string version)
	{
		Directory.CreateDirectory ("bin");
		File.WriteAllText ("bin/version.ini", version + "\n");
		return Find<Button> (new MainWindow (), "updateBtn");
	}

	[Test]
	public void OlderVersionShowsTheUpdateButtonThatOpensTheDownload ()
	{
		const string download = "http://www.game-launcher.example/update.php?get=linux";
		Fake ("xdg-open", Record);
		Button update = StartWithVersion ("1.0");
		Assert.IsTrue (PumpUntil (delegate { return update.Visible; }, 10000));
		update.Click ();
		Assert.AreEqual (download + "\n", Started ("xdg-open", download));
	}

	[Test]
	public void NewestVersionKeepsTheUpdateButtonHidden ()
	{
		Button update = StartWithVersion ("1.1");
		// Pumps the full 2 seconds, since a late reply could still show the button.
		PumpUntil (delegate { return false; }, 2000);
		Assert.IsFalse (update.Visible);
		Assert.IsNull (VisibleDialog ());
	}
}
