/*
 * A Host fixture starts the serve script once for the whole test class, polls until the page
 * answers, and at the end stops the server and deletes the site folder. QuickLaunchTests then
 * requests that page with query strings that set web part properties, and reads the rendered HTML
 * back with regular expressions. The constructor deletes the licence and etalon files before every
 * test, so no test inherits another's licence state. Postbacks copy the page's view state and then
 * fire either a web part menu item, through __EVENTTARGET and __EVENTARGUMENT, or a form button.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Security.Tests
{
	// The SharePoint host stand-in (stubs/SharePointHost/serve) serving its page on 127.0.0.1, with the
	// assemblies this test project was built with.
	public class Host : IDisposable
	{
		public string Site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public string Url = "http://127.0.0.1:18080/default.aspx";
		string[] environment;

		public Host()
		{
			// Name and value pairs that Run.Program reads two at a time; PORT must match the port
			// in Url.
			environment = new string[] {"SITE", Site, "PORT", "18080", "BIN", AppDomain.CurrentDomain.BaseDirectory};
			Serve("");
			// At most 61 attempts, 500 ms apart, which gives the server about 30 seconds; the 61st
			// failure (i == 60) is rethrown and fails the fixture.
			for (int i = 0; ; i++)
			{
				try
				{
					new WebClient().DownloadString(Url);
					return;
				}
				catch (WebException)
				{
					if (i == 60)
						throw;
					System.Threading.Thread.Sleep(500);
				}
			}
		}

		void Serve(string command)
		{
			string output;
			// A non-zero exit fails the test, with the script's output as the message.
			Assert.True(Run.Program(Path.Combine(Run.Root, "stubs/SharePointHost/serve"), command, Run.Root, environment, out output) == 0, output);
		}

		public void Dispose()
		{
			Serve("stop");
			Directory.Delete(Site, true);
		}
	}

	public class QuickLaunchTests : IClassFixture<Host>
	{
		Host host;

		public QuickLaunchTests(Host host)
		{
			this.host = host;
			// File.Delete does not throw when the file is absent, so a test that never created
			// these files is fine.
			File.Delete(LicenseFile);
			File.Delete(EtalonFile);
		}

		string LicenseFile
		{
			get {return Path.Combine(host.Site, "_wpresources/Lorlevo.QuickLaunch/1.0.0.0__b53260305f33423e/license.lcn");}
		}

		string EtalonFile
		{
			// On Unix the leading backslash is part of the name, so this is a file named with a
			// backslash inside the site folder.
			get {return Path.Combine(host.Site, "\\wql.bmp");}
		}

		string Get(string query)
		{
			return new WebClient().DownloadString(host.Url + query);
		}

		string PostBack(string page, string field, string value, string field2, string value2)
		{
			NameValueCollection form = new NameValueCollection();
			// The server needs the previous page's view state to restore the controls before it
			// handles the posted event. When the field is absent, the group is empty.
			form["__VIEWSTATE"] = Regex.Match(page, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
			form[field] = value;
			form[field2] = value2;
			return Encoding.UTF8.GetString(new WebClient().UploadValues(host.Url, form));
		}

		/// <summary>
		/// Joins group 1 of every match with single spaces, and gives an empty string when nothing
		/// matches. For example, three runapp attributes give "winword excel outlook".
		/// </summary>
		static string Found(string page, string pattern)
		{
			StringBuilder found = new StringBuilder();
			foreach (Match match in Regex.Matches(page, pattern))
				found.Append(match.Groups[1].Value).Append(' ');
			return found.ToString().Trim();
		}

		static string Apps(string page)
		{
			return Found(page, "runapp=\"([^\"]*)\"");
		}

		static string Error(string page)
		{
			return Found(page, "<span style=\"color:Red;\">([^<]*)</span>");
		}

		[Fact]
		public void StandardBarShowsOfficeBasicWithStylesheetAndScriptOnce()
		{
			string page = Get("");
			Assert.Equal("winword excel outlook", Apps(page));
			Assert.Equal("Word Excel Outlook", Found(page, "wsioInnerButtonText\" wstype=\"wsinner\">([^<]*)<"));
			Assert.Contains("src=\"/_wpresources/Lorlevo.QuickLaunch/1.0.0.0__b53260305f33423e/word16.jpg\"", page);
			Assert.Single(Regex.Matches(page, "LorlevoQuickLaunch.css"));
			Assert.Single(Regex.Matches(page, "function wsioLauncher_onclick"));
			Assert.Equal("", Error(page));
		}

		[Theory]
		[InlineData("StandardButtonsSet=OfficeStandard", "winword excel outlook powerpnt")]
		[InlineData("StandardButtonsSet=OfficePro", "winword excel outlook powerpnt mspub onenote")]
		[InlineData("StandardButtonsSet=OfficeFull", "winword excel outlook powerpnt mspub onenote visio winproj")]
		[InlineData("LauncherStyle=CustomOnly", "notepad calc")]
		[InlineData("LauncherStyle=CustomWithStandard", "winword excel outlook notepad calc")]
		public void ChangedButtonsRebuildTheBar(string query, string apps)
		{
			Assert.Equal(apps, Apps(Get("?" + query)));
		}

		[Theory]
		[InlineData("ButtonStyle=ImageOnly", "word16.jpg", "")]
		[InlineData("ButtonStyle=CaptionOnly", "", "Word")]
		[InlineData("ImageSize=size_32x32", "word32.jpg", "Word")]
		public void ChangedStyleRebuildsTheButtons(string query, string image, string caption)
		{
			// OfficeFull makes all eight buttons render, so each style change is checked against a
			// bar that is known to be full. ImageOnly must give word16.jpg and no caption.
			string page = Get("?StandardButtonsSet=OfficeFull&" + query);
			Assert.Equal(8, Apps(page).Split(' ').Length);
			Assert.Equal(image, Found(page, "/(word[0-9]+.jpg)\""));
			Assert.Equal(caption, Found(page, "wsioInnerButtonText\" wstype=\"wsinner\">(Word)<"));
		}

		[Fact]
		public void CustomButtonsComeFromAFileNamedByAPath()
		{
			Directory.CreateDirectory(Path.Combine(host.Site, "custom"));
			File.WriteAllText(Path.Combine(host.Site, "custom/buttons.xml"),
				"<BUTTONS><BUTTON><CAPTION>Paint</CAPTION><IMAGE_16>p16.jpg</IMAGE_16><IMAGE_32>p32.jpg</IMAGE_32><ALT>Paint</ALT><APPLICATION>mspaint</APPLICATION></BUTTON></BUTTONS>");
			// Custom_XML is a path relative to the site. Because ImageSize is size_32x32, the
			// IMAGE_32 entry is the one rendered.
			string page = Get("?Custom_XML=/custom/buttons.xml&LauncherStyle=CustomOnly&ImageSize=size_32x32");
			Assert.Equal("mspaint", Apps(page));
			Assert.Contains("src=\"/_wpresources/Lorlevo.QuickLaunch/1.0.0.0__b53260305f33423e/p32.jpg\"", page);
		}

		[Theory]
		[InlineData("", "Property 'Custom XML' does not set!")]
		[InlineData("missing.xml", "Could not find file")]
		public void CustomButtonsShowWhyTheyAreMissing(string customXml, string message)
		{
			string page = Get("?Custom_XML=" + customXml + "&LauncherStyle=CustomWithStandard");
			// CustomWithStandard still shows the three standard buttons when the custom file
			// fails, and the error text starts with the reason.
			Assert.Equal("winword excel outlook", Apps(page));
			Assert.StartsWith(message, Error(page));
		}

		[Fact]
		public void FirstViewWritesTheTrialAndAnExpiredTrialHidesTheBar()
		{
			Get("");
			Assert.True(File.Exists(LicenseFile));
			// The etalon is backdated past 30 days and the licence removed. The next view
			// recreates the trial and still shows the bar; only the view after that judges the
			// aged etalon and hides the bar.
			File.SetLastWriteTime(EtalonFile, DateTime.Today.AddDays(-31));
			File.Delete(LicenseFile);
			Assert.Equal("winword excel outlook", Apps(Get("")));

			string page = Get("");
			Assert.Equal("", Apps(page));
			Assert.Equal("Trial version expired!", Error(page));
			Assert.Contains(">Register</a>", page);
		}

		[Theory]
		[InlineData("", "License Key is empty", "winword excel outlook")]
		[InlineData("012034056", "Trial version expired!", "")]
		public void RegisterShowsTheRequestKeyAndChecksTheTypedKey(string key, string message, string apps)
		{
			// The base WebPart's RaisePostBackEvent compares the argument with each menu item ID
			// and calls the matching handler, here the Register item.
			string page = PostBack(Get(""), "__EVENTTARGET", "QuickLaunch1", "__EVENTARGUMENT", "MSOMenu_Register");
			Assert.Equal("", Apps(page));
			Assert.Matches("^([0-9]{3})+$", Found(page, "value=\"([0-9]*)\" readonly=\"ReadOnly\""));
			// Field names are read from the page because the naming container prefixes the child
			// control names.
			string licenseField = Found(page, "<span>License:</span></td><td><input type=\"text\" name=\"([^\"]*)\"");
			string registerButton = Found(page, "<input type=\"submit\" name=\"([^\"]*)\" value=\"Register\"");

			// An empty key is rejected and the bar stays. A typed key is written to the licence
			// file even when it is wrong, and the next read reports the trial as expired.
			page = PostBack(page, licenseField, key, registerButton, "Register");
			Assert.Equal(message, Error(page));
			Assert.Equal(apps, Apps(page));
			if (key != "")
				Assert.Equal(key, File.ReadAllText(LicenseFile).Trim());
		}
	}
}
