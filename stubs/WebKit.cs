// Stand-in for webkit-sharp, the GTK 2 binding of the WebKit HTML renderer, which no package
// registry here serves. It renders no HTML: the view shows the address it was opened with, and a
// click on it raises NavigationRequested for that address, as following a link does in the real view.
using System;

namespace WebKit
{
	public class NetworkRequest
	{
		public string Uri;
	}

	public class NavigationRequestedArgs : EventArgs
	{
		public NetworkRequest Request = new NetworkRequest ();
	}

	public delegate void NavigationRequestedHandler (object o, NavigationRequestedArgs args);

	public class WebView : Gtk.Button
	{
		public event NavigationRequestedHandler NavigationRequested;

		public WebView ()
		{
			Relief = Gtk.ReliefStyle.None;
			Clicked += delegate {
				NavigationRequestedArgs args = new NavigationRequestedArgs ();
				args.Request.Uri = Label;
				if (NavigationRequested != null)
					NavigationRequested (this, args);
			};
		}

		public void Open (string uri)
		{
			Label = uri;
		}

		public void StopLoading ()
		{
		}
	}
}
