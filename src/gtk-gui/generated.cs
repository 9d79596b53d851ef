namespace Stetic
{
	internal class Gui
	{
		private static bool initialized;

		// The launcher registers no custom icons, so this only marks the GUI as initialized, once.
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if (Stetic.Gui.initialized == false) {
				Stetic.Gui.initialized = true;
			}
		}
	}
}
