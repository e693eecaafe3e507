/*
 * Renders a SharePoint web part toolbar. The toolbar is a one-row HTML table whose cells are
 * buttons. Clicking a button in the browser runs the program named in that cell's runapp attribute
 * through a WScript.Shell ActiveX object. Shared web part properties choose the built-in button
 * set, whether buttons are also read from an XML file, and how images and captions look; changing
 * most of them clears and rebuilds the child controls. CreateChildControls reads the license state
 * (cached in ViewState), adds the licenser control, and then builds the table through
 * CreateButtons and CreateSingleButton. A PreRender handler registers the stylesheet link and the
 * client script once per page.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebPartPages;
using Lorlevo.Licensing;

namespace Lorlevo.SPS2003.WebParts
{
	/// <summary>
	/// QuickLaunch for SharePoint Portal Server 2003
	/// </summary>
	[XmlRoot(Namespace = "Lorlevo.SPS2003.WebParts")]
	[ToolboxData("<{0}:QuickLaunch runat=server></{0}:QuickLaunch>")]
	public class QuickLaunch : Microsoft.SharePoint.WebPartPages.WebPart
	{
		/// <summary>
		/// Web-relative folder used in two ways. It is the base URL for button images and the
		/// stylesheet. Through Page.MapPath, it is also the disk folder for the license file and
		/// for a Custom_XML value that has no slash or backslash.
		/// </summary>
		private string imagePath = "/_wpresources/Lorlevo.QuickLaunch/1.0.0.0__b53260305f33423e/";
		private const enLauncherStyle defaultLauncherStyle = enLauncherStyle.Standard;
		private const enStandardButtons defaultButtonsSet = enStandardButtons.OfficeBasic;
		private const enButtonStyle defaultButtonStyle = enButtonStyle.ImageAndCaption;
		private const enImageSize defaultImageSize = enImageSize.size_16x16;
		private const string defaultXML = "demo.xml";

		/// <summary>
		/// CSS class names shared by the server markup and the client script; the script text is
		/// built from cssButton, cssButtonSelected and cssButtonPressed, so a rename here reaches
		/// both sides.
		/// </summary>
		private string cssBar = "wsioBar";
		private string cssInnerTable = "wsioInnerTable";
		private string cssInnerImageCell = "wsioInnerImageCell";
		private string cssInnerImage = "wsioInnerImage";
		private string cssInnerButtonText = "wsioInnerButtonText";
		private string cssButton = "wsioButton";
		private string cssButtonSelected = "wsioButtonSelected";
		private string cssButtonPressed = "wsioButtonPressed";

		// WebParts Properties
		
		private string mCustomXML = defaultXML;
		// Type of launcher
		private enLauncherStyle mLauncherStyle = defaultLauncherStyle;
		private enButtonStyle mButtonStyle = defaultButtonStyle;
		private enImageSize mImageSize = defaultImageSize;
		private enStandardButtons mStandardButtons = defaultButtonsSet;

		// License properties
		private bool licenseMode;
        /// <summary>
        /// Set by CheckLicense. A trial adds the Register menu item, and an expired trial hides the
        /// toolbar and shows an error.
        /// </summary>
        private bool isTrialVersion;
        private bool isTrialExpired;

		/// <summary>
		/// A non-null tblMain marks that child controls have already been built; the property
		/// setters use it to decide whether to rebuild at once.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTable tblMain;
		protected System.Web.UI.HtmlControls.HtmlTableRow wsioRow;
		protected Lorlevo.Licensing.LorlevoLicenser wLicenser;
		
	#region Public Properties

		[WebPartStorage(Storage.Shared), 
			Category("QuickLaunch"), 
			FriendlyName("Buttons Set"), 
			Description("Define standard buttons set"), 
			DefaultValue(enStandardButtons.OfficeBasic), 
			Browsable(true)]
		public enStandardButtons StandardButtonsSet		{
			get{return mStandardButtons;}
			set
			{
				// Only a real change does any work; if controls already exist they are cleared and
				// rebuilt so the new set shows in the same request.
				if(value != mStandardButtons)
				{
					mStandardButtons = value;
					if (tblMain != null)
					{
						Controls.Clear();
						CreateChildControls();
					}
				}
			}
		}

		[WebPartStorage(Storage.Shared), 
			Category("QuickLaunch"), 
			FriendlyName("Button Style"), 
			Description("Set button style"), 
			DefaultValue(enButtonStyle.ImageAndCaption), 
			Browsable(true)]
		public enButtonStyle ButtonStyle		{
			get{return mButtonStyle;}
			set
			{
				// Same rebuild rule as the other setters, so the new style applies to every
				// existing button.
				if(value != mButtonStyle)
				{
					mButtonStyle = value;
					if (tblMain != null)
					{
						Controls.Clear();
						CreateChildControls();
					}
				}
			}
		}


		[WebPartStorage(Storage.Shared), 
			Category("QuickLaunch"), 
			FriendlyName("Image Size"), 
			Description("Set image size"), 
			DefaultValue(enImageSize.size_16x16), 
			Browsable(true)]
		public enImageSize ImageSize		{
			get{return mImageSize;}
			set
			{
				// Rebuilding also recomputes every image URL, since GetImageSize is read during
				// button creation.
				if(value != mImageSize)
				{
					mImageSize = value;
					if (tblMain != null)
					{
						Controls.Clear();
						CreateChildControls();
					}
				}
			}
		}


		[WebPartStorage(Storage.Shared), 
			Category("QuickLaunch"), 
			FriendlyName("Launcher Style"), 
			Description("Quick Launcher Style"), 
			DefaultValue(defaultLauncherStyle), 
			Browsable(true)]
		public enLauncherStyle LauncherStyle		{
			get{return mLauncherStyle;}
			set
			{
				if(value != mLauncherStyle)
				{
					mLauncherStyle = value;
					if (tblMain != null)
					{
						Controls.Clear();
						CreateChildControls();
					}
				}
			}
		}

		[WebPartStorage(Storage.Shared), 
			Category("QuickLaunch"), 
			FriendlyName("Custom XML"), 
			Description("Custom XML file"), 
			DefaultValue(defaultXML), 
			Browsable(true)]
		public string Custom_XML
		{
			get
			{
				return mCustomXML;
			}
			set
			{
				// Unlike the other settings, assigning this does not rebuild; the new path is read
				// the next time CreateChildControls runs.
				mCustomXML = value;
			}
		}

		
		#endregion
        
        #region License functions

		/// <summary>
		/// Creates WebPart menu and add items to it.
		/// </summary>
		public override void CreateWebPartMenu()
		{	
			base.CreateWebPartMenu();
			// Uses cached trial flags when ViewState already has them; only a trial gets the
			// Register item, and a licensed install keeps the base menu unchanged.
			CheckLicense(false);
			if (! isTrialVersion)
				return;
			if(this.WebPartMenu == null)
			{
				this.WebPartMenu = new Microsoft.SharePoint.WebPartPages.Menu();
			}
			
			// Choosing Register calls SetLicenseMode, which rebuilds the part with the licenser
			// shown and the toolbar hidden.
			Microsoft.SharePoint.WebPartPages.MenuItem item = new Microsoft.SharePoint.WebPartPages.MenuItem(
				"Register", 
				"MSOMenu_Register", 
				new System.EventHandler(this.SetLicenseMode));

			this.WebPartMenu.MenuItems.Add(item);
        }

		/// <summary>
		/// Turn the WebPart into license mode
		/// </summary>
		private void SetLicenseMode(Object sender, System.EventArgs eventArgs)
		{
			// licenseMode drives visibility in CreateChildControls, so the controls must be
			// rebuilt after it changes.
			licenseMode = true;
			Controls.Clear();
			CreateChildControls();
		}

		/// <summary>
		/// Processing Get License key event
		/// </summary>
		protected void LicenseReceived(Object sender, LicenseEventArgument args)
		{
			// Leaves license mode and rebuilds first, so the licenser disappears whatever the
			// outcome; any error label is then appended after the rebuilt toolbar.
			licenseMode = false;
			Controls.Clear();
			CreateChildControls();
			if (args.LicenseKey == "")
			{
				ShowError("License Key is empty");
				return;
			}
			try
			{
				// Any exception while storing the key or rereading the license is reported as an
				// incorrect key. CheckLicense(true) skips the ViewState cache so the new state
				// comes from the license file, and the second rebuild shows it.
				WSLicense licchecker = new WSLicense(this.Page.MapPath(imagePath) + "license.lcn", "wql.bmp") ;
				licchecker.SetLicenseInfo(args.LicenseKey);
				CheckLicense(true);
				Controls.Clear();
				CreateChildControls();
			}
			catch (System.Exception)
			{
				ShowError("License key is incorrect!");
			}
		}

		/// <summary>
		/// Check the license and display error message if failed
		/// </summary>
		private string CheckLicense(bool forceCheck)
		{
			// With forceCheck false and a cached TRIAL entry, both flags come from ViewState and
			// an empty error string is returned; both entries are written together below, so
			// TRIAL_EXPIRED is present whenever TRIAL is.
			if ( (!forceCheck) && (ViewState["TRIAL"] != null))
			{
				this.isTrialVersion = (bool)ViewState["TRIAL"];
				this.isTrialExpired = (bool)ViewState["TRIAL_EXPIRED"];
				return "";
			}

			// Otherwise the license file in the resource folder is read and the flags are cached
			// for later postbacks. The reader's error text is returned so CreateChildControls can
			// add it to the expiry message.
			WSLicense licchecker = new WSLicense(this.Page.MapPath(imagePath) + "license.lcn", "wql.bmp") ;
			this.isTrialVersion = licchecker.IsTrial;
			this.isTrialExpired = licchecker.Expired;

			ViewState["TRIAL"] = this.isTrialVersion;
			ViewState["TRIAL_EXPIRED"] = this.isTrialExpired;

			return licchecker.LicenseReadError;
		}

		/// <summary>
		/// Show an error message
		/// </summary>
		private void ShowError(string errMessage)
		{
			// The label is appended to the end of Controls, so it renders after whatever was built
			// before the call.
			Label lbl = new Label();
			lbl.ForeColor = Color.Red;
			Controls.Add(lbl);
			lbl.Text = errMessage;
		}

		#endregion

		public QuickLaunch()
		{
			// Hooking PreRender in the constructor makes style and script registration run on
			// every request that renders the part.
			PreRender += new EventHandler(this.LorlevoQuickLaunch_PreRender);
		}

		/// <summary>
		/// Check page for ClientScriptBlock registrations
		/// </summary>
		private void  LorlevoQuickLaunch_PreRender(object sender, EventArgs e)
		{
			// Fixed keys make several instances on one page share a single stylesheet link and
			// script block.
			if(! Page.IsClientScriptBlockRegistered("QuickLaunchCssKey"))
			{
				string csskey = "<link rel='stylesheet' type='text/css'\r\n" +
					"                    href=\"" + imagePath + "LorlevoQuickLaunch.css\"/>";
				Page.RegisterClientScriptBlock("QuickLaunchCssKey", csskey);
			}

			if(! Page.IsClientScriptBlockRegistered("QuickLaunchJS"))
			{
				// Built per request from the CSS fields. wsioLauncher_getButton climbs
				// parentElement from the event source until it reaches wstype 'wsioButton'. It
				// gives up at the root, or at any element other than TR or TBODY whose wstype is
				// empty, such as the outer table. The mouse handlers swap the cell's class for
				// hover, press and release. onclick runs the cell's runapp value in a normal
				// window without waiting and shows an alert on any exception.
				string jsBlock = @"<script language='javascript' type='text/javascript' id='wsioLauncherJS'>
                function wsioLauncher_getButton(el)
                    {
                        var tmp;
                        tmp = el;
                        while (el.wstype != ""wsioButton"")
	                    {
	                        el = el.parentElement;  
                            if (el == null)
                    	     return null;
  
	                        if ((el.tagName != ""TR"") && (el.tagName != ""TBODY"") && (el.wstype == """"))
                    	     return null;
	                    }
                        return el;  
                    }


                function wsioLauncher_onmouseover()
                    {
                        var sender;
                        sender = wsioLauncher_getButton(window.event.srcElement);
                        if (sender == null)
                        {
                            return;
                        }
                        sender.className = """ + this.cssButtonSelected + @""";  
                    }


                function wsioLauncher_onmouseout() 
                    {
                        var sender;
                        sender = wsioLauncher_getButton(window.event.srcElement);
                        if (sender == null)
                            return;
                        sender.className = """ + this.cssButton + @""";  

                    }

                function wsioLauncher_onmousedown() 
                    {
                        var sender;
                        sender = wsioLauncher_getButton(window.event.srcElement);
                        if (sender == null)
                            return;
                        sender.className = """ + this.cssButtonPressed + @""";  

                    }

                function wsioLauncher_onmouseup() 
                    {
                        var sender;
                        sender = wsioLauncher_getButton(window.event.srcElement);
                        if (sender == null)
                            return;
                        sender.className = """ + this.cssButtonSelected + @""";  
                    }

                function wsioLauncher_onclick() 
                    {
                        var sender;
                        try
                        {
                        sender = wsioLauncher_getButton(window.event.srcElement);
                        if (sender == null)
                            return;
                        var shell = new ActiveXObject(""WScript.Shell"");
                        shell.run( sender.runapp, 1, false);
                        }
                        catch(e)
                        {
                            alert(""An exception occurred. Error name: "" + e.name 
                            + "" "" +  e.message);
                        }
                    }
                </script>";
				Page.RegisterClientScriptBlock("QuickLaunchJS", jsBlock);
			}
		}

		protected override void CreateChildControls()
		{
			string err_message;
			base.CreateChildControls();
			// The returned read error is used only in the expiry message below; the call also
			// refreshes isTrialVersion and isTrialExpired for the visibility checks.
			err_message = CheckLicense(false);
			// A new licenser is created and hooked to LicenseReceived on every build, so a
			// submitted key reaches the current instance.
			wLicenser = new LorlevoLicenser();
			wLicenser.LicenseEvent += new LicenseEventHandler(LicenseReceived);
			Controls.Add(wLicenser);
			wLicenser.Visible = licenseMode;
			if (wLicenser.Visible)
			{
				// In license mode the licenser is given a request key computed from the license
				// file.
				WSLicense licchecker = new WSLicense(this.Page.MapPath(imagePath) + "license.lcn", "wql.bmp") ;
				wLicenser.RequestKey = licchecker.GetRequestKey();
			}
			tblMain = new System.Web.UI.HtmlControls.HtmlTable();
			// The toolbar is built even when hidden, so wsioRow always exists for CreateButtons.
			tblMain.Visible = (! licenseMode) && (! isTrialExpired);
			Controls.Add(this.tblMain);
			tblMain.Attributes.Add("class", cssBar);
			// The empty wstype stops the client-side climb at this table, so events outside any
			// button cell are ignored.
			tblMain.Attributes.Add("wstype", "");
			// All mouse events are handled once at the table and routed to a button by the client
			// script.
			tblMain.Attributes.Add("onmouseup", "wsioLauncher_onmouseup()");
			tblMain.Attributes.Add("onmousedown", "wsioLauncher_onmousedown()");
			tblMain.Attributes.Add("onmouseover", "wsioLauncher_onmouseover()");
			tblMain.Attributes.Add("onmouseout", "wsioLauncher_onmouseout()");
			tblMain.Attributes.Add("onclick", "wsioLauncher_onclick()");
			tblMain.CellPadding = 2;
			tblMain.CellSpacing = 2;
			tblMain.Border = 0;
			wsioRow = new System.Web.UI.HtmlControls.HtmlTableRow();
			this.tblMain.Rows.Add(wsioRow);
			
			// Create the Buttons
			
			CreateButtons();

            if (isTrialExpired)
            {
                ShowError("Trial version expired! "+err_message);
            }

		}
		
		private void CreateButtons()
		{
			// Standard and CustomWithStandard add built-in buttons; CustomOnly skips them.
			if (mLauncherStyle != enLauncherStyle.CustomOnly)
			{
				// Each larger set adds its own buttons after those of the smaller sets. For
				// example, OfficePro gives the three basic buttons, then the standard one, then
				// the two pro ones, for six cells.
				switch(mStandardButtons)
				{
					case enStandardButtons.OfficeBasic:
						CreateOfficeBasicButtons();
						break;

					case enStandardButtons.OfficeStandard:
						CreateOfficeBasicButtons();
						CreateOfficeStandardButtons();
						break;
					
					case enStandardButtons.OfficePro:
						CreateOfficeBasicButtons();
						CreateOfficeStandardButtons();
						CreateOfficeProButtons();
						break;

					case enStandardButtons.OfficeFull:
						CreateOfficeBasicButtons();
						CreateOfficeStandardButtons();
						CreateOfficeProButtons();
						CreateOfficeFullButtons();
						break;

					default:
						// An unrecognized set value returns here, so custom buttons are skipped as
						// well.
						return;
				}
			}
			// CustomOnly and CustomWithStandard append XML buttons after any built-in ones.
			if (mLauncherStyle != enLauncherStyle.Standard)
			{
				CreateCustomButtons();
			}
		}

		private void CreateCustomButtons()
		{
			try
			{
				string path = "";
				// An empty value shows an error and adds no custom buttons.
				if (mCustomXML == "")
				{
					ShowError("Property 'Custom XML' does not set!");
					return;
				}
				else
				{
					// A value containing / or \ is mapped as given; a bare file name, such as the
					// default, is looked up in the resource folder.
					if (mCustomXML.IndexOf("/") >= 0)
					{
						path = Page.MapPath(mCustomXML);
					}
					else 
						if (mCustomXML.IndexOf(@"\") >= 0)
					{
						path = Page.MapPath(mCustomXML);
					}
					else
					{
						path = Page.MapPath(imagePath + mCustomXML);
					}

				}
				
				XmlDocument xdoc = new XmlDocument();
				// With no resolver set, external DTDs and entities are not fetched while the file
				// loads.
				xdoc.XmlResolver = null;
				xdoc.Load(path);
				// Expects a root BUTTONS element with BUTTON children. Each child holds CAPTION,
				// ALT, APPLICATION, and either IMAGE_16 or IMAGE_32, chosen by the image size.
				XmlNodeList xnodes = xdoc.SelectNodes("BUTTONS/BUTTON");
				string imageSize = GetImageSize();
				foreach(XmlNode node in xnodes)
				{
					// Image paths from the file get the resource folder prefix. A missing child
					// element makes SelectSingleNode return null, and the InnerText access then
					// throws into the catch below; buttons created before that stay in the row.
					CreateSingleButton(node.SelectSingleNode("CAPTION").InnerText,
						imagePath + node.SelectSingleNode("IMAGE_"+imageSize).InnerText,
						node.SelectSingleNode("ALT").InnerText,
						node.SelectSingleNode("APPLICATION").InnerText);
				}
			}
			catch (System.Exception ex)
			{
				// Any failure, including an unreadable or malformed file, becomes a red label
				// showing the exception message.
				ShowError(ex.Message);
			}
		}

		/// <summary>
		/// Create Office FULL set buttons
		/// </summary>
		private void CreateOfficeFullButtons()
		{
			// Each set appends its cells after those already in the row, so call order fixes
			// button order.
			string imageSize = GetImageSize();
			CreateSingleButton("Visio", 
				imagePath + "visio" + imageSize + ".jpg",
				"Microsoft Office Visio",
				"visio");
			CreateSingleButton("Project", 
				imagePath + "project" + imageSize + ".jpg",
				"Microsoft Office Project",
				"winproj");
		}

		/// <summary>
		/// Create Office PRO set buttons
		/// </summary>
		private void CreateOfficeProButtons()
		{
			// Called only for the OfficePro and OfficeFull sets, after the basic and standard
			// buttons.
			string imageSize = GetImageSize();
			CreateSingleButton("Publisher", 
				imagePath + "publisher" + imageSize + ".jpg",
				"Microsoft Office Publisher",
				"mspub");
			CreateSingleButton("OneNote", 
				imagePath + "one" + imageSize + ".jpg",
				"Microsoft Office OneNote",
				"onenote");
		}

		/// <summary>
		/// Return images size
		/// </summary>
		private string GetImageSize()
		{
			// Any value other than size_16x16 maps to "32". The result is used both in built-in
			// image file names and in the XML IMAGE_ element name.
			if (mImageSize == enImageSize.size_16x16)
			{
				return "16";
			}
			return "32";
		}

		/// <summary>
		/// Create Office STANDARD set buttons
		/// </summary>
		private void CreateOfficeStandardButtons()
		{
			// Adds one button, used by every set from OfficeStandard up.
			string imageSize = GetImageSize();
			CreateSingleButton("PowerPoint", 
                imagePath + "powerpoint" + imageSize + ".jpg",
				"Microsoft Office PowerPoint",
				"powerpnt");
		}
		

		/// <summary>
		/// Create Office BASIC set buttons
		/// </summary>
		private void CreateOfficeBasicButtons()
		{
			// Image names join a base name, the size and .jpg, so the 32x32 size gives names
			// ending in 32.jpg; the last argument becomes the command the cell runs.
			string imageSize = GetImageSize();
			CreateSingleButton("Word", 
				imagePath + "word" + imageSize + ".jpg",
				"Microsoft Office Word",
				"winword");
			CreateSingleButton("Excel", 
				imagePath + "excel" + imageSize + ".jpg",
				"Microsoft Office Excel",
				"excel");
			CreateSingleButton("Outlook",
				imagePath + "outlook" + imageSize + ".jpg",
				"Microsoft Office Outlook",
				"outlook");
		}

		/// <summary>
		/// Создание одной кнопки в панели быстрого запуска
		/// </summary>
		private void CreateSingleButton(
			string buttonCaption, 
			string imageURL,
			string imageAlt,
			string execAttribute)
		{
			// Create new cell
			HtmlTableCell cell = new HtmlTableCell();
			// Cells are appended to wsioRow, so CreateChildControls must create that row before
			// any button is made.
			this.wsioRow.Cells.Add(cell);
			cell.Attributes.Add("class", cssButton);
			// wstype marks the cell where the client-side climb stops, and runapp holds the
			// command that onclick passes to WScript.Shell.run.
			cell.Attributes.Add("wstype", "wsioButton");
			cell.VAlign = "middle";
			cell.Attributes.Add("runapp", execAttribute);
			// Create inner table
			HtmlTable innerTbl = new HtmlTable();
			innerTbl.Attributes.Add("class", cssInnerTable);
			// Inner elements get wstype 'wsinner' rather than an empty value, so the client-side
			// climb passes through them to the button cell.
			innerTbl.Attributes.Add("wstype", "wsinner");
			innerTbl.CellPadding = 2;
			innerTbl.CellSpacing = 0;
			innerTbl.Border = 0;
			cell.Controls.Add(innerTbl);
			// Create inner table row
			HtmlTableRow innerRow = new HtmlTableRow();
			innerTbl.Rows.Add(innerRow);
			innerRow.Attributes.Add("wstype", "wsinner");
			// ImageAndCaption creates both cells, image first; ImageOnly skips the text cell and
			// CaptionOnly skips the icon cell.
			if (mButtonStyle != enButtonStyle.CaptionOnly)
			{
				// Create icon cell
				HtmlTableCell iconCell = new HtmlTableCell();
				innerRow.Cells.Add(iconCell);
				iconCell.Attributes.Add("class", cssInnerImageCell);
				iconCell.Attributes.Add("wstype", "wsinner");
				// Create icon
				HtmlImage img = new HtmlImage();
				img.Attributes.Add("class", cssInnerImage);
				img.Attributes.Add("wstype", "wsinner");
				img.Src = imageURL;
				img.Alt=imageAlt;
				iconCell.Controls.Add(img);			
			}
			if (mButtonStyle != enButtonStyle.ImageOnly)
			{
				// Create button text cell
				HtmlTableCell textCell = new HtmlTableCell();
				innerRow.Cells.Add(textCell);
				textCell.Attributes.Add("class", cssInnerButtonText);
				textCell.Attributes.Add("wstype", "wsinner");
				textCell.InnerText = buttonCaption;
			}
		}
	}

	/// <summary>
	/// Stored through the ButtonStyle property; CreateSingleButton tests it with !=, so each
	/// non-default value removes one inner cell.
	/// </summary>
	public enum enButtonStyle
	{
		ImageAndCaption = 0,
		ImageOnly = 1,
		CaptionOnly = 2
	}

	/// <summary>
	/// Only size_16x16 is tested by GetImageSize; every other value gives 32-pixel image names.
	/// </summary>
	public enum enImageSize
	{
		size_16x16 = 0,
		size_32x32 = 1
	}

	/// <summary>
	/// Standard shows only built-in buttons, CustomOnly only XML buttons, and CustomWithStandard
	/// both, built-in first.
	/// </summary>
	public enum enLauncherStyle
	{
		Standard = 0,
		CustomOnly = 1,
		CustomWithStandard = 2
	}

	/// <summary>
	/// Each value includes the buttons of all lower values, in ascending order.
	/// </summary>
	public enum enStandardButtons
	{
		OfficeBasic = 0,
		OfficeStandard = 1,
		OfficePro = 2,
		OfficeFull = 3
	}
}
