/*
 * Saves game and server settings through the window's buttons, compares the written init.cfg and
 * server-init.cfg text exactly, then builds a new window to check the values read back. It also
 * checks that a malformed resolution leaves the saved file as it was and opens a message dialog
 * that OK destroys, and that FSAA typed as Off and anisotropy left empty are written as 0.
 */
using System;
using System.IO;
using Gtk;
using NUnit.Framework;

public partial class LauncherTests
{
	[Test]
	public void GameSettingsSaveAndShowAgainAfterTwoStarts ()
	{
		MainWindow window = new MainWindow ();
		// The test expects list index 16 to be 1280 x 800, saved as scr_w 1280 and scr_h 800.
		Find<ComboBoxEntry> (window, "screenRes").Active = 16;
		Find<CheckButton> (window, "FS").Active = true;
		// These indexes are expected to save as fsaa 0, aniso 4, shaders 1 and vsync 0, and to
		// show again as Off and 4x.
		Find<ComboBoxEntry> (window, "FSAA").Active = 1;
		Find<ComboBoxEntry> (window, "Aniso").Active = 2;
		Find<ComboBoxEntry> (window, "Shaders").Active = 2;
		Find<ComboBoxEntry> (window, "VSync").Active = 1;
		Find<Button> (window, "saveGameBtn").Click ();
		string saved = File.ReadAllText (SettingsDir + "/init.cfg");
		Assert.AreEqual ("// automatically written on exit, DO NOT MODIFY\n// modify settings in game\n" +
			"scr_w 1280\nscr_h 800\nfullscreen 1\nfsaa 0\naniso 4\nvsync 0\nshaders 1\n", saved);

		window = new MainWindow ();
		Assert.AreEqual ("1280 x 800", Find<ComboBoxEntry> (window, "screenRes").Entry.Text);
		Assert.IsTrue (Find<CheckButton> (window, "FS").Active);
		Assert.AreEqual ("Off", Find<ComboBoxEntry> (window, "FSAA").Entry.Text);
		Assert.AreEqual ("4x", Find<ComboBoxEntry> (window, "Aniso").Entry.Text);
		Assert.AreEqual (2, Find<ComboBoxEntry> (window, "Shaders").Active);
		Assert.AreEqual (1, Find<ComboBoxEntry> (window, "VSync").Active);
		// Saving the reloaded values unchanged must reproduce the file exactly, so load and save
		// map onto each other.
		Find<Button> (window, "saveGameBtn").Click ();
		Assert.AreEqual (saved, File.ReadAllText (SettingsDir + "/init.cfg"));
	}

	[Test]
	public void BadResolutionIsRefusedWithADialogThatClosesAndTheFileIsKept ()
	{
		MainWindow window = new MainWindow ();
		Button save = Find<Button> (window, "saveGameBtn");
		// This default save creates the file that the refused saves below must leave untouched.
		save.Click ();
		string saved = File.ReadAllText (SettingsDir + "/init.cfg");
		ComboBoxEntry screenRes = Find<ComboBoxEntry> (window, "screenRes");
		// The test expects the first list entry to be refused as a resolution.
		screenRes.Active = 0;
		save.Click ();
		Assert.AreEqual (saved, File.ReadAllText (SettingsDir + "/init.cfg"));
		Dialog dialog = (Dialog)VisibleDialog ();
		bool destroyed = false;
		dialog.Destroyed += delegate { destroyed = true; };
		// OK must destroy the dialog, not only hide it.
		dialog.Respond (ResponseType.Ok);
		Assert.IsTrue (destroyed);

		// A width with no height is refused the same way.
		screenRes.Entry.Text = "1280 x";
		save.Click ();
		Assert.AreEqual (saved, File.ReadAllText (SettingsDir + "/init.cfg"));
	}

	[Test]
	public void TypedOffAndEmptyFsaaAndAnisoSaveNumbers ()
	{
		MainWindow window = new MainWindow ();
		Find<ComboBoxEntry> (window, "FSAA").Entry.Text = "Off";
		Find<ComboBoxEntry> (window, "Aniso").Entry.Text = "";
		Find<Button> (window, "saveGameBtn").Click ();
		StringAssert.Contains ("\nfsaa 0\naniso 0\n", File.ReadAllText (SettingsDir + "/init.cfg"));
	}

	[Test]
	public void ServerSettingsSaveAndShowAgain ()
	{
		string[] fields = { "servDesc", "servMsg", "servPrivPass", "servAdminPass" };
		MainWindow window = new MainWindow ();
		foreach (string field in fields)
			Find<Entry> (window, field).Text = "text of " + field;
		Find<SpinButton> (window, "servClients").Value = 16;
		Find<CheckButton> (window, "servRegister").Active = false;
		Find<Button> (window, "saveServBtn").Click ();
		// Text fields are written in double quotes, and the unticked register box as updatemaster
		// 0.
		Assert.AreEqual ("serverdesc \"text of servDesc\"\nservermotd \"text of servMsg\"\n" +
			"serverpass \"text of servPrivPass\"\nadminpass \"text of servAdminPass\"\nmaxclients 16\nupdatemaster 0\n",
			File.ReadAllText (SettingsDir + "/server-init.cfg"));

		window = new MainWindow ();
		foreach (string field in fields)
			Assert.AreEqual ("text of " + field, Find<Entry> (window, field).Text);
		Assert.AreEqual (16, Find<SpinButton> (window, "servClients").Value);
		Assert.IsFalse (Find<CheckButton> (window, "servRegister").Active);
	}
}
