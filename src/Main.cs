/*
 * Initializes GTK, opens the main window and runs its event loop.
 */
using Gtk;

public class MainClass
{
	public static void Main (string[] args)
	{
		Application.Init ();
		new MainWindow ();
		Application.Run ();
	}
}
