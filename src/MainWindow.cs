/*
 * A GTK launcher window that builds its widgets in code and loads two plain-text settings files
 * from a per-user directory into them. The save buttons write those files back. Construction must
 * start with Build, because every later step reads the widget fields it assigns. A worker thread
 * fetches a remote version string and hands any UI change back to the GTK main loop through
 * Gtk.Application.Invoke. An embedded WebView shows a news page and passes clicked links to
 * xdg-open. The play and server buttons start a 32- or 64-bit binary in xterm, chosen by the x64
 * flag that Detect_x64 sets from uname.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using Gtk;
using Mono.Unix;
using WebKit;
using Gdk;
using Process = System.Diagnostics.Process;

/// <summary>
/// Every widget field stays null until Build assigns it, so no member below may run before the
/// constructor's Build call.
/// </summary>
public class MainWindow: Gtk.Window
{	
	WebView webView;
	Fixed fixed1;
	Gtk.Image image1;
	Fixed fixed2;
	Button playGameBtn;
	Button startServBtn;
	Notebook notebook1;
	Frame frame3;
	Alignment GtkAlignment;
	Fixed fixed7;
	Button saveGameBtn;
	Label label4;
	CheckButton FS;
	Label label5;
	Label label7;
	Label label8;
	Label label9;
	Label label10;
	ComboBoxEntry screenRes;
	ComboBoxEntry FSAA;
	ComboBoxEntry Aniso;
	ComboBoxEntry Shaders;
	ComboBoxEntry VSync;
	Label GtkLabel5;
	Label label1;
	Frame frame4;
	Alignment GtkAlignment1;
	Fixed fixed8;
	Button saveServBtn;
	Label label11;
	Entry servMsg;
	Entry servDesc;
	Entry servAdminPass;
	SpinButton servClients;
	Entry servPrivPass;
	CheckButton servRegister;
	Label label3;
	Label label6;
	Label label12;
	Label label13;
	Label label14;
	Label GtkLabel7;
	Label label2;
	Button configGame;
	Button configServ;
	Button updateBtn;
	/// <summary>
	/// Stays false unless Detect_x64 reads exactly "x86_64" from uname, so any other machine type
	/// launches the arena_32 binary.
	/// </summary>
	bool x64 = false;
	/// <summary>
	/// These instance initializers can read home_dir because static initializers run before any
	/// instance exists, so both paths are full paths inside the settings directory.
	/// </summary>
	string game_init = home_dir+"/init.cfg";	
	string serv_init = home_dir+"/server-init.cfg";
	/// <summary>
	/// If HOME is unset, the null concatenates as an empty string and the directory becomes a path
	/// directly under the root.
	/// </summary>
	static string home_dir = Environment.GetEnvironmentVariable("HOME") + "/Marble Arena 2";
	/// <summary>
	/// Relative to the working directory, like the bin/arena_ binaries started by the launch
	/// handlers.
	/// </summary>
	string ver_file = "bin/version.ini";	
	/// <summary>
	/// Its whole response body is compared with the first line of ver_file.
	/// </summary>
	string ver_url = "http://www.game-launcher.example/update.php?check=linux";	
	/// <summary>
	/// Not fetched here; updateBtnClick hands it to xdg-open.
	/// </summary>
	string update_url = "http://www.game-launcher.example/update.php?get=linux";
	
	public MainWindow () : base (Gtk.WindowType.Toplevel)
	{
		// Runs first because the font changes, the settings loads and the web view all touch
		// widgets it creates.
		Build();
		// Build calls ShowAll on the whole tree, so the settings notebook has to be hidden
		// afterwards; the config buttons show it again.
		notebook1.Visible = false;
		// Each button gets this once, since a second call would wrap the label in another span.
		SetButtonFont(configGame, 9);
		SetButtonFont(configServ, 9);		
		SetButtonFont(playGameBtn, 16);
		SetButtonFont(startServBtn, 16);
		SetButtonFont(saveGameBtn, 12);
		SetButtonFont(saveServBtn, 12);
		
		// Create home dir
		if (!Directory.Exists(home_dir))
			Directory.CreateDirectory(home_dir);

		// Besides reading init.cfg, this starts the update-check thread and opens the game page
		// when no settings file exists yet.
		LoadGameSettings();
		LoadServerSettings();
		InitWebView();
		// Runs last and blocks until uname exits; x64 is only read later, when a launch button is
		// clicked.
		Detect_x64();
	}
	
	void SetButtonFont(Button btn, int size)
	{
		// The cast holds because Build sets each button's Label text, which gives the button a
		// Label child.
		Label lbl = (Label)btn.Child;
		// For example, size 16 and "Play Game" give "<span font='16'>Play Game</span>"; a font
		// description holding only a number sets just the size.
		lbl.Text = "<span font='"+size+"'>"+lbl.Text+"</span>";
		lbl.UseMarkup = true;
	}
	
	void NavigationRequested(object o, NavigationRequestedArgs args)
	{
		// Stopping the load keeps the embedded view on its news page; any link the user follows
		// goes to the desktop browser instead.
		webView.StopLoading();
		Uri uri;
		// A missing URI is treated as an empty string, which fails TryCreate; anything that is not
		// absolute http or https is dropped without opening anything.
		if (!Uri.TryCreate(args.Request.Uri ?? "", UriKind.Absolute, out uri) ||
		    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			return;
		System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
	    p.FileName = "xdg-open";
	    // Backslashes are escaped before quotes so the backslashes added for quotes are not
	    // doubled; for example a"b becomes "a\"b".
	    p.Arguments = "\"" + uri.AbsoluteUri.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	    System.Diagnostics.Process.Start(p);		 
	}
	
	void InitWebView()
	{
		webView = new WebView ();
		// The view and its wrapper share one 283 by 475 size, and the wrapper sits at 491,26 on
		// fixed1, beside the settings area.
		webView.SetSizeRequest (283, 475);
		webView.Open ("http://www.game-launcher.example/news_launcher_unix.php");
		webView.NavigationRequested += new WebKit.NavigationRequestedHandler(NavigationRequested);
		
		Fixed webFixed = new Fixed ();
		webFixed.SetSizeRequest (283, 475);
		webFixed.Put (webView, 0, 0);
		fixed1.Put (webFixed, 491, 26);
		// Needed because Build's ShowAll ran before this widget was added.
		webFixed.ShowAll ();		
	}
	
	void Detect_x64()
	{
		// Get information about OS and architecture
		Process p = new Process();
		// uname -m prints the machine hardware name followed by a newline.
		p.StartInfo.FileName = "uname";
		p.StartInfo.Arguments = "-m";
		p.StartInfo.UseShellExecute = false;
		p.StartInfo.RedirectStandardOutput = true;
		p.Start();
		// Output is read only after exit; this works for uname's one short line.
		p.WaitForExit();
		string outstring = p.StandardOutput.ReadToEnd();
		// Detect 64-bit OS
		if (outstring.CompareTo("x86_64\n") == 0)
		{
			Console.Out.WriteLine("64 bit OS detected");
			x64 = true;
		}
	}
	
	/// <summary>
	/// Returns the whole response body decoded as ASCII, or the word "error" when GetResponse
	/// throws, for example on a network failure or an error status.
	/// </summary>
	private string GetLatestVersionID ()
	{
	    StringBuilder sb = new StringBuilder ();
	    byte[] buffer = new byte[8192];
	    HttpWebRequest web_req = (HttpWebRequest)WebRequest.Create (ver_url);
	    // A null proxy makes the request go directly to the host instead of through a configured
	    // proxy.
	    web_req.Proxy = null;
	    HttpWebResponse res;
	    
	    try {
	        res = (HttpWebResponse)web_req.GetResponse ();
	    } catch (Exception) {
	        return "error";
	    }
	    
	    Stream resstream = res.GetResponseStream ();
	    int count = 0;
	    
	    do {
	        // Reads in 8192-byte chunks until Read returns 0, which marks the end of the body.
	        count = resstream.Read (buffer, 0, buffer.Length);
	        if (count != 0) {
	            sb.Append (Encoding.ASCII.GetString (buffer, 0, count));
	        }
	    } while (count > 0);
	    res.Close ();
	    
	    return sb.ToString ();
	}

	/// <summary>
	/// Runs on the worker thread started in LoadGameSettings, so widgets are touched only inside
	/// Gtk.Application.Invoke callbacks, which run on the main loop.
	/// </summary>
	private void CheckForUpdate ()
	{
	    // ver_file is relative to the working directory. If the file is absent, no update check
	    // happens at all.
	    if (File.Exists (ver_file)) {
	    	/* get current version number */
	        TextReader tr = new StreamReader (ver_file);
	        // Only the first line counts, and the remote body has to equal it character for
	        // character.
	        string current_version = tr.ReadLine ();
	        tr.Close ();
	
	        /* get newest version number */
	        string remote_version = GetLatestVersionID ();
	
	        /* compare */
	        if (current_version != remote_version) {
	
	            /* if error */
	            if (remote_version == "error") {
	
					// Queued onto the main loop because GTK widgets must not be created from the
					// worker thread.
					Gtk.Application.Invoke (delegate {
		                MessageDialog md = new MessageDialog(
		                    this, 
		                    DialogFlags.Modal,
		                    MessageType.Error,
		                    ButtonsType.Ok, 
		                    false,
		                    "Oops, something went wrong while checking for updates !"
		                );
		
		                // Any response, including closing the dialog, destroys it.
		                md.Response += delegate { md.Destroy (); };
		                md.Show();
					});
	
	            } else {
					Console.WriteLine ("update available");
					
					Gtk.Application.Invoke (delegate {
						// Build hides this button, and it is shown only after a successful fetch
						// returns a different version string.
						updateBtn.Visible = true;
					});
	            }
	        }
	    }
	}
	
	/// <summary>
	/// Reads init.cfg line by line and puts each value into the game page's controls.
	/// </summary>
	protected void LoadGameSettings()
	{
		// Check for updates
		Thread T = new Thread (new ThreadStart (CheckForUpdate));
		// Started before the file is parsed so the network request runs while the settings load.
		T.Start ();

		// Check config file
		// Load game settings from init.cfg		
		
		if (File.Exists (game_init)) 
		{
			TextReader reader = new StreamReader (game_init);

			// defaults
			int x = 1920;
			int y = 1080;
			int fs = 1;
			int fsaa = -1;
			int aniso = 0; // off
			int vs = -1; // default
			int sh = -1; // default
			
			string line; 
			while((line = reader.ReadLine()) != null)
		    {
		    	// A key matches only at the start of a line and only with its trailing space, and
		    	// Substring skips that prefix, for example 6 characters for "scr_w ". A repeated
		    	// key keeps its last value, and lines with no known key, such as the header
		    	// comments written on save, are ignored.
		    	if(line.IndexOf("scr_w ") == 0)
		    	{
		    		x = int.Parse(line.Substring(6));
		    	}
		    	else if(line.IndexOf("scr_h ") == 0)
		    	{
		    		y = int.Parse(line.Substring(6));
		    	}
		    	else if(line.IndexOf("fullscreen ") == 0)
		    	{
		    		fs = int.Parse(line.Substring(11));
		    	}
		    	else if(line.IndexOf("fsaa ") == 0)
		    	{
		    		fsaa = int.Parse(line.Substring(5));
		    	}
		    	else if(line.IndexOf("aniso ") == 0)
		    	{
		    		aniso = int.Parse(line.Substring(6));
		    	}
		    	else if(line.IndexOf("vsync ") == 0)
		    	{
		    		vs = int.Parse(line.Substring(6));
		    	}
		    	else if(line.IndexOf("shaders ") == 0)
		    	{
		    		sh = int.Parse(line.Substring(8));
		    	}
		    }
			reader.Close();
			
			// Uses the same "W x H" form as the list items, for example "1920 x 1080".
			screenRes.Entry.Text = "" + x + " x " + y;			
			
			// fullscreen
			FS.Active = (fs==1);
			
			// fsaa
			if(fsaa == -1)
			{
				// -1 selects item 0 (Default) and 0 selects item 1 (Off); any other value is typed
				// into the entry, so 4 shows "4x".
				FSAA.Active = 0;				
			}
			else if(fsaa == 0)
			{
				FSAA.Active = 1;				
			}
			else
			{
				FSAA.Entry.Text = ""+fsaa+"x";				
			}
			
			// aniso
			if(aniso == 0)
			{
				// 0 selects Off; any other value is typed as text, for example 16 becomes "16x".
				Aniso.Active = 0;
			}
			else
			{
				Aniso.Entry.Text = ""+aniso+"x";
			}
			
			// vsync
			VSync.Active = vs+1;
			
			// shaders
			Shaders.Active = sh+1;
		}
		else 
		{
			// File is not found, display settings. 
			configGameClick(this, null);
			
			// defaults
			screenRes.Entry.Text = "1680 x 1050";						
		}
	}
		
	/// <summary>
	/// Loads server-init.cfg into the server page; if the file is absent, the widgets keep the
	/// values Build gave them (8 clients, register unchecked).
	/// </summary>
	private void LoadServerSettings ()
	{
	    // check if there is any server settings saved
	    if (File.Exists (serv_init)) {
	
	        TextReader reader = new StreamReader (serv_init);
	
	        // defaults
	        string msg = "";
	        string des = "";
	        string priv_pass = "";
	        string admin_pass = "";
	        int numclients = 8;
	        // When the file exists but has no updatemaster line, this default of 1 checks the
	        // register box.
	        int upd_master = 1;
	
	        string line;
	        while ((line = reader.ReadLine ()) != null) {
	            if (line.IndexOf ("serverdesc ") == 0) {
	                // Each prefix length includes its space, for example 11 for "serverdesc ".
	                // Stripping every quote undoes the quotes saveServClick puts around the value.
	                des = line.Substring (11);
	                des = des.Replace ("\"", "");
	            } else if (line.IndexOf ("servermotd ") == 0) {
	                msg = line.Substring (11);
	                msg = msg.Replace ("\"", "");
	            } else if (line.IndexOf ("serverpass ") == 0) {
	                priv_pass = line.Substring (11);
	                priv_pass = priv_pass.Replace ("\"", "");
	            } else if (line.IndexOf ("adminpass ") == 0) {
	                admin_pass = line.Substring (10);
	                admin_pass = admin_pass.Replace ("\"", "");
	            } else if (line.IndexOf ("maxclients ") == 0) {
	                // maxclients and updatemaster are written unquoted, so they are parsed
	                // directly.
	                numclients = int.Parse (line.Substring (11));
	            } else if (line.IndexOf ("updatemaster ") == 0) {
	                upd_master = int.Parse (line.Substring (13));
	            }
	        }
	        reader.Close ();
	
	        // server message
	        servMsg.Text = msg;
	
	        // server description
	        servDesc.Text = des;
	
	        // server password
	        servPrivPass.Text = priv_pass;
	
	        // admin password
	        servAdminPass.Text = admin_pass;
	
	        // max clients
	        servClients.Value = numclients;
	
	        // register with master
	        servRegister.Active = upd_master == 1;
	    }
	}
	
	/// <summary>
	/// Quit stops the main loop, and setting RetVal to true stops GTK's default destroy of the
	/// window.
	/// </summary>
	protected void OnDeleteEvent (object sender, DeleteEventArgs a)
	{
		Gtk.Application.Quit();
		a.RetVal = true;
	}
		
	/// <summary>
	/// Page 0 holds the game settings and page 1 the server settings; with tabs hidden, these
	/// handlers and the save buttons are the only way to switch or close pages.
	/// </summary>
	protected void configGameClick (object sender, EventArgs e)
	{
		notebook1.Visible = true;
		notebook1.CurrentPage = 0;
	}
	
	protected void configServClick (object sender, EventArgs e)
	{
		notebook1.Visible = true;
		notebook1.CurrentPage = 1;
	}
	
	protected void saveGameClick (object sender, EventArgs e)
	{
		// The notebook closes before validation, so it is hidden even when the resolution is
		// rejected.
		notebook1.Visible = false;
		// Save game settings to init.cfg
		
		// screen res
		string[] wxh = screenRes.Entry.Text.Split("x".ToCharArray());
		int w, h;
		// Splitting "1920 x 1080" on 'x' gives "1920 " and " 1080", which TryParse accepts because
		// its default style allows surrounding whitespace. A header row such as "----- 4:3 -----"
		// has no 'x', gives one part and fails.
		if (wxh.Length != 2 || !int.TryParse (wxh[0], out w) || !int.TryParse (wxh[1], out h))
		{
			MessageDialog md = new MessageDialog(
					this, 
					DialogFlags.Modal,
					MessageType.Error,
					ButtonsType.Ok, 
					false,
					"Incorrect screen resolution. Please select another from the list."
				);
	
				md.Response += delegate { md.Destroy (); };
				md.Show();
			
			// Returns before the writer is opened, so init.cfg keeps its previous contents.
			return;
		}
		
		// Opening the file this way replaces its contents instead of appending.
		TextWriter writer = new StreamWriter (game_init);
		// write comment
		writer.WriteLine("// automatically written on exit, DO NOT MODIFY");
		writer.WriteLine("// modify settings in game");
		
		writer.WriteLine("scr_w " + w);
		writer.WriteLine("scr_h " + h);
		
		// fullscreen		
		if (FS.Active)
			writer.WriteLine("fullscreen 1");
		else
			writer.WriteLine("fullscreen 0");
			
		// fsaa
		switch (FSAA.Active) {
		// Index 0 (Default) writes -1 and index 1 (Off) writes 0. Any other item, or typed text
		// where Active is -1, writes its number without the 'x', e.g. "8x" becomes "8". Typed
		// text with no number writes 0 for "Off", else -1.
		case 0:
			writer.WriteLine ("fsaa -1");
			break;
		case 1:
			writer.WriteLine ("fsaa 0");
			break;
		default:
			int fsaa;
			if (!int.TryParse (FSAA.Entry.Text.TrimEnd ('x'), out fsaa))
				fsaa = FSAA.Entry.Text == Catalog.GetString ("Off") ? 0 : -1;
			writer.WriteLine ("fsaa " + fsaa);
			break;
		}
		
		// aniso
		switch (Aniso.Active) {
		// Index 0 (Off) writes 0. Other entries write their number without the 'x', as for FSAA;
		// typed text with no number writes 0.
		case 0:
			writer.WriteLine ("aniso 0");
			break;
		default:
			int aniso;
			int.TryParse (Aniso.Entry.Text.TrimEnd ('x'), out aniso);
			writer.WriteLine ("aniso " + aniso);
			break;
		}
		
		//vsync
		writer.WriteLine ("vsync " + (VSync.Active - 1));
		
		//shaders
		writer.WriteLine ("shaders " + (Shaders.Active - 1));
		
		writer.Close();
	}
	
	/// <summary>
	/// Writes every server field in the same key order that LoadServerSettings can read in any
	/// order.
	/// </summary>
	protected void saveServClick (object sender, EventArgs e)
	{
		notebook1.Visible = false;
		/* Save server settings to server-init.cfg */		
		TextWriter writer = new StreamWriter (serv_init);			
	   	/* server message */
	   	writer.WriteLine ("serverdesc \"" + servDesc.Text + "\"");
		writer.WriteLine ("servermotd \"" + servMsg.Text + "\"");
      	/* server password */	    
	    writer.WriteLine ("serverpass \"" + servPrivPass.Text + "\"");
      	/* admin password */	    
	    writer.WriteLine ("adminpass \"" + servAdminPass.Text + "\"");
      	/* max clients */	
	    writer.WriteLine ("maxclients " + servClients.Value);
      	/* register with master */	
	    writer.WriteLine ("updatemaster " + (servRegister.Active == false ? "0" : "1"));
		writer.Close();
	}
	
	protected virtual void playGameClick (object sender, System.EventArgs e)
	{					
		System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();  
	    p.FileName = "xterm";
		// Runs bin/arena_64 or bin/arena_32 from the working directory inside xterm, passing the
		// settings directory with a trailing slash; the server handler below differs only in its
		// last flag.
		p.Arguments = "-e bin/arena_" + ((x64)?64:32) + " -q\"" + home_dir + "/\" -r";
	    System.Diagnostics.Process.Start(p);
	}
	
	protected virtual void startServClick (object sender, System.EventArgs e)
	{				
		System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
	    p.FileName = "xterm";
	    p.Arguments = "-e bin/arena_" + ((x64)?64:32) + " -q\"" + home_dir + "/\" -d";
	    System.Diagnostics.Process.Start(p);		
	}
	
	protected void updateBtnClick (object sender, EventArgs e)
	{
		System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
	    p.FileName = "xdg-open";
		// Opens update_url with the desktop's default handler, normally the browser.
		p.Arguments = update_url;
	    System.Diagnostics.Process.Start(p);
	}
	
	/// <summary>
	/// Creates a label that interprets its text as Pango markup, so the span and bold tags in
	/// Build's strings take effect.
	/// </summary>
	Label NewMarkupLabel (string name, string markup)
	{
		Label lbl = new Label ();
		lbl.Name = name;
		lbl.LabelProp = markup;
		lbl.UseMarkup = true;
		return lbl;
	}
	
	/// <summary>
	/// Only sizes, names and makes the button focusable; callers set its label text afterwards.
	/// </summary>
	Button NewButton (string name, int width, int height)
	{
		Button btn = new Button ();
		btn.WidthRequest = width;
		btn.HeightRequest = height;
		btn.CanFocus = true;
		btn.Name = name;
		return btn;
	}
	
	ComboBoxEntry NewCombo (string name, string[] items, int active)
	{
		// A text combo with an editable entry, so the user can type values that are not in the
		// list; in that case Active reads as -1.
		ComboBoxEntry combo = ComboBoxEntry.NewText ();
		foreach (string item in items)
			combo.AppendText (Catalog.GetString (item));
		combo.WidthRequest = 248;
		combo.HeightRequest = 26;
		combo.Name = name;
		// Sets the initial selection, which fills the entry with that item's text.
		combo.Active = active;
		return combo;
	}
	
	Entry NewEntry (string name)
	{
		Entry entry = new Entry ();
		entry.WidthRequest = 248;
		entry.HeightRequest = 25;
		entry.CanFocus = true;
		entry.Name = name;
		entry.IsEditable = true;
		// This character appears only if an entry's Visibility is turned off.
		entry.InvisibleChar = '●';
		return entry;
	}
	
	/// <summary>
	/// Builds the full widget tree with fixed pixel positions, shows it, hides the update button
	/// and finally connects the click handlers.
	/// </summary>
	protected virtual void Build ()
	{
		Stetic.Gui.Initialize (this);
		WidthRequest = 800;
		HeightRequest = 600;
		Name = "MainWindow";
		Title = Catalog.GetString ("Marble Arena 2 Launcher");
		WindowPosition = Gtk.WindowPosition.CenterOnParent;
		Resizable = false;
		AllowGrow = false;
		
		// main area
		fixed1 = new Fixed ();
		fixed1.WidthRequest = 800;
		fixed1.HeightRequest = 600;
		fixed1.Name = "fixed1";
		fixed1.HasWindow = false;
		
		image1 = new Gtk.Image ();
		image1.Name = "image1";
		// Loads the background image from a resource embedded in the assembly.
		image1.Pixbuf = Pixbuf.LoadFromResource ("MarbleArena2.launcherback.png");
		fixed1.Put (image1, 0, 0);
		
		fixed2 = new Fixed ();
		fixed2.WidthRequest = 433;
		fixed2.HeightRequest = 350;
		fixed2.Name = "fixed2";
		fixed2.HasWindow = false;
		fixed1.Put (fixed2, 25, 23);
		
		playGameBtn = NewButton ("playGameBtn", 190, 54);
		playGameBtn.Label = "Play Game";
		fixed1.Put (playGameBtn, 51, 447);
		
		startServBtn = NewButton ("startServBtn", 190, 54);
		startServBtn.Label = "Start Server";
		fixed1.Put (startServBtn, 249, 447);
		
		// The notebook is placed on fixed1 at nearly the same spot as fixed2, so when visible it
		// covers that area.
		notebook1 = new Notebook ();
		notebook1.WidthRequest = 435;
		notebook1.HeightRequest = 353;
		notebook1.CanFocus = true;
		notebook1.Name = "notebook1";
		notebook1.CurrentPage = 0;
		notebook1.TabPos = PositionType.Bottom;
		// With tabs hidden, the page labels set below are never displayed.
		notebook1.ShowTabs = false;
		
		// game settings page
		frame3 = new Frame ();
		frame3.Name = "frame3";
		GtkAlignment = new Alignment (0f, 0f, 1f, 1f);
		GtkAlignment.Name = "GtkAlignment";
		fixed7 = new Fixed ();
		fixed7.Name = "fixed7";
		fixed7.HasWindow = false;
		
		saveGameBtn = NewButton ("saveGameBtn", 166, 37);
		saveGameBtn.UseUnderline = true;
		saveGameBtn.Label = Catalog.GetString ("Save game settings");
		fixed7.Put (saveGameBtn, 247, 280);
		
		label4 = NewMarkupLabel ("label4", "<span font=\"12\" color=\"#666666\">Make sure to save your settings \nbefore clicking Play Game</span>");
		fixed7.Put (label4, 18, 279);
		
		FS = new CheckButton ();
		FS.WidthRequest = 100;
		FS.HeightRequest = 32;
		FS.CanFocus = true;
		FS.Name = "FS";
		FS.Label = Catalog.GetString ("Fullscreen");
		FS.DrawIndicator = true;
		fixed7.Put (FS, 175, 164);
		
		label5 = NewMarkupLabel ("label5", "<span font=\"13\"><b>Screen resolution:</b></span>");
		fixed7.Put (label5, 21, 3);
		label7 = NewMarkupLabel ("label7", "<span font=\"13\"><b>FSAA:</b></span>");
		fixed7.Put (label7, 21, 35);
		label8 = NewMarkupLabel ("label8", "<span font=\"13\"><b>Anisotropic:</b></span>");
		fixed7.Put (label8, 21, 67);
		label9 = NewMarkupLabel ("label9", "<span font=\"13\"><b>Shaders:</b></span>");
		fixed7.Put (label9, 21, 99);
		label10 = NewMarkupLabel ("label10", "<span font=\"13\"><b>VSync:</b></span>");
		fixed7.Put (label10, 21, 132);
		
		// Index 19 is "1680 x 1050", the same default LoadGameSettings uses when init.cfg is
		// missing. The ratio header rows can be selected but fail the resolution check in
		// saveGameClick.
		screenRes = NewCombo ("screenRes", new string[] {
			"----- 4:3 -----",
			"320 x 240",
			"640 x 480",
			"800 x 600",
			"1024 x 768",
			"1152 x 864",
			"1280 x 960",
			"1400 x 1050",
			"1600 x 1200",
			"1792 x 1344",
			"1856 x 1392",
			"1920 x 1440",
			"----- 16:10 -----",
			"320 x 200",
			"640 x 400",
			"1024 x 640",
			"1280 x 800",
			"1440 x 900",
			"1600 x 1000",
			"1680 x 1050",
			"1920 x 1200",
			"----- 16:9 -----",
			"1024 x 600",
			"1280 x 720",
			"1366 x 768",
			"1600 x 900",
			"1920 x 1080",
			"----- 5:4 -----",
			"600 x 480",
			"1280 x 1024",
			"1600 x 1280",
			"----- 5:3 -----",
			"800 x 480",
			"1280 x 768"
		}, 19);
		fixed7.Put (screenRes, 175, 3);
		
		// Item order matters: saveGameClick and LoadGameSettings treat index 0 as Default and
		// index 1 as Off.
		FSAA = NewCombo ("FSAA", new string[] { "Default", "Off", "1x", "2x", "4x", "8x", "16x" }, 0);
		fixed7.Put (FSAA, 175, 35);
		
		Aniso = NewCombo ("Aniso", new string[] { "Off", "2x", "4x", "8x", "16x" }, 0);
		fixed7.Put (Aniso, 175, 67);
		
		// Shaders and VSync indexes 0 to 2 map to the stored values -1 to 1.
		Shaders = NewCombo ("Shaders", new string[] { "Default", "No", "Yes" }, 0);
		fixed7.Put (Shaders, 175, 99);
		
		VSync = NewCombo ("VSync", new string[] { "Default", "No", "Yes" }, 0);
		fixed7.Put (VSync, 175, 131);
		
		GtkAlignment.Add (fixed7);
		frame3.Add (GtkAlignment);
		GtkLabel5 = new Label ();
		GtkLabel5.Name = "GtkLabel5";
		GtkLabel5.LabelProp = Catalog.GetString ("<span size=\"24\">Configure Game</span>");
		GtkLabel5.UseMarkup = true;
		frame3.LabelWidget = GtkLabel5;
		notebook1.Add (frame3);
		label1 = new Label ();
		label1.Name = "label1";
		label1.LabelProp = Catalog.GetString ("page1");
		notebook1.SetTabLabel (frame3, label1);
		label1.ShowAll ();
		
		// server settings page
		frame4 = new Frame ();
		frame4.Name = "frame4";
		GtkAlignment1 = new Alignment (0f, 0f, 1f, 1f);
		GtkAlignment1.Name = "GtkAlignment1";
		fixed8 = new Fixed ();
		fixed8.Name = "fixed8";
		fixed8.HasWindow = false;
		
		saveServBtn = NewButton ("saveServBtn", 166, 37);
		saveServBtn.UseUnderline = true;
		saveServBtn.Label = Catalog.GetString ("Save server settings");
		fixed8.Put (saveServBtn, 247, 280);
		
		label11 = NewMarkupLabel ("label11", "<span font=\"12\" color=\"#666666\">Make sure to save your settings \nbefore clicking Start Server</span>");
		fixed8.Put (label11, 18, 279);
		
		servMsg = NewEntry ("servMsg");
		fixed8.Put (servMsg, 170, 15);
		servDesc = NewEntry ("servDesc");
		fixed8.Put (servDesc, 170, 50);
		servAdminPass = NewEntry ("servAdminPass");
		fixed8.Put (servAdminPass, 170, 85);
		
		// Range 0 to 100 in steps of 1; the starting value of 8 matches LoadServerSettings'
		// default.
		servClients = new SpinButton (0d, 100d, 1d);
		servClients.WidthRequest = 148;
		servClients.HeightRequest = 25;
		servClients.CanFocus = true;
		servClients.Name = "servClients";
		servClients.Adjustment.PageIncrement = 10d;
		servClients.ClimbRate = 1d;
		servClients.Numeric = true;
		servClients.Value = 8d;
		fixed8.Put (servClients, 170, 120);
		
		servPrivPass = NewEntry ("servPrivPass");
		fixed8.Put (servPrivPass, 170, 210);
		
		servRegister = new CheckButton ();
		servRegister.CanFocus = true;
		servRegister.Name = "servRegister";
		servRegister.Label = Catalog.GetString ("Register with master server");
		servRegister.DrawIndicator = true;
		servRegister.UseUnderline = true;
		fixed8.Put (servRegister, 170, 240);
		
		label3 = NewMarkupLabel ("label3", "<span font=\"12\"><b>Server message:</b></span>");
		fixed8.Put (label3, 15, 15);
		label6 = NewMarkupLabel ("label6", "<span font=\"13\"><b>Server description:</b></span>");
		fixed8.Put (label6, 15, 50);
		label12 = NewMarkupLabel ("label12", "<span font=\"13\"><b>Admin password:</b></span>");
		fixed8.Put (label12, 15, 85);
		label13 = NewMarkupLabel ("label13", "<span font=\"13\"><b>Max clients:</b></span>");
		fixed8.Put (label13, 15, 120);
		label14 = NewMarkupLabel ("label14", "<span font=\"13\"><b>Server password:</b></span>");
		fixed8.Put (label14, 15, 210);
		
		GtkAlignment1.Add (fixed8);
		frame4.Add (GtkAlignment1);
		GtkLabel7 = new Label ();
		GtkLabel7.Name = "GtkLabel7";
		GtkLabel7.LabelProp = Catalog.GetString ("<span size=\"24\">Configure Server</span>");
		GtkLabel7.UseMarkup = true;
		frame4.LabelWidget = GtkLabel7;
		notebook1.Add (frame4);
		((Notebook.NotebookChild)notebook1 [frame4]).Position = 1;
		label2 = new Label ();
		label2.Name = "label2";
		label2.LabelProp = Catalog.GetString ("page2");
		notebook1.SetTabLabel (frame4, label2);
		label2.ShowAll ();
		fixed1.Put (notebook1, 24, 21);
		
		configGame = NewButton ("configGame", 102, 40);
		configGame.Label = "Configure\n    Game";
		fixed1.Put (configGame, 23, 399);
		
		configServ = NewButton ("configServ", 102, 40);
		configServ.Label = "Configure\n    Server";
		fixed1.Put (configServ, 365, 399);
		
		updateBtn = NewButton ("updateBtn", 180, 37);
		updateBtn.UseUnderline = true;
		updateBtn.Label = Catalog.GetString ("Update");
		fixed1.Put (updateBtn, 307, 533);
		
		Add (fixed1);
		if (Child != null)
			Child.ShowAll ();
		DefaultWidth = 816;
		DefaultHeight = 637;
		// Hidden after ShowAll so it stays hidden until CheckForUpdate reveals it.
		updateBtn.Hide ();
		Show ();
		
		// Handlers are connected last, after every widget they reference exists.
		DeleteEvent += new DeleteEventHandler (OnDeleteEvent);
		playGameBtn.Clicked += new EventHandler (playGameClick);
		startServBtn.Clicked += new EventHandler (startServClick);
		saveGameBtn.Clicked += new EventHandler (saveGameClick);
		saveServBtn.Clicked += new EventHandler (saveServClick);
		configGame.Clicked += new EventHandler (configGameClick);
		configServ.Clicked += new EventHandler (configServClick);
		updateBtn.Clicked += new EventHandler (updateBtnClick);
	}
}
