/*
 * Installs or removes a web part package by running stsadm.exe from the folder recorded in the
 * registry, then makes sure two empty marker files exist. Main creates one instance and calls
 * Exec, which opens the log first, because every other method writes through WriteToLog.
 * SetArguments then fills the action and package fields from the command line. Exec validates
 * them, starts stsadm, and calls CreateLicenseFiles. It always closes the log in its finally
 * block.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace QuickLaunchInstaller
{	
	// Class is used to install Package File
	class clsInstaller
	{
		/// <summary>
		/// Set only to "INSTALL" or "UNINSTALL", and stays empty otherwise; a later matching
		/// argument overwrites an earlier one.
		/// </summary>
		string sAction="";
		string sCabPath="";
		string sCabName="";
		/// <summary>
		/// Null until Exec opens it, so WriteToLog must not be called before that.
		/// </summary>
		StreamWriter sw;
			
		[STAThread]
		static void Main(string[] args)
		{
			clsInstaller oInstaller = new clsInstaller();
			oInstaller.Exec();
		}

		public void Exec()
		{
			try
			{
				sw = new StreamWriter("c:\\LorlevoInstaller.log",false);
			}
			catch
			{
				// Thrown before the outer try, so the finally block never touches a null writer.
				throw new System.ArgumentException ("Log file 'c:\\LorlevoInstaller.log'can't be created");
			}

			try
			{

				WriteToLog("Start");
				SetArguments();
				if(sAction=="")
				{
					WriteToLog("Invalid arguments: Action is not defined");
					throw new System.ApplicationException("Invalid arguments: Action is not defined");
				}
				if(sCabPath=="")
				{
					WriteToLog("Invalid arguments: CAB is not defined");
					throw new System.ApplicationException("Invalid arguments: CAB is not defined");
				}

				WriteToLog("Action: "+sAction);
				WriteToLog("CAB: "+sCabPath);

				string sWssLocation;
				try
				{
					// A missing key or value raises NullReferenceException here, which is caught
					// and turned into an ApplicationException.
					sWssLocation=Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Shared Tools\\Web Server Extensions\\12.0").GetValue("Location").ToString();
				}
				catch
				{
					WriteToLog("Can't read wss location from registry");
					throw new System.ApplicationException("Probably you are trying to run this setup on machine without SPS/WSS installed");
				}
		
				System.Diagnostics.Process proc = new System.Diagnostics.Process();

				// The registry Location value is used as a prefix with no separator added, so it
				// must end with a backslash; FileName is one file name, spaces included, without quotes.
				proc.StartInfo.FileName = sWssLocation+"bin\\stsadm.exe";
				WriteToLog("StartInfo.FileName = "+proc.StartInfo.FileName);

				// Any action other than INSTALL means uninstall, which deletes by the bare file
				// name rather than the full path.
				if(sAction=="INSTALL")
					proc.StartInfo.Arguments = "-o addwppack -filename \""+sCabPath+"\" -globalinstall -force";
				else
					proc.StartInfo.Arguments = "-o deletewppack -name \""+sCabName+"\"";

				WriteToLog("StartInfo.Arguments = "+proc.StartInfo.Arguments);
				proc.Start();

				// Only install blocks until stsadm exits, and its exit code is never checked.
				if(sAction=="INSTALL")
					proc.WaitForExit();

				CreateLicenseFiles();
			}
			finally
			{
				// Runs on failures too, so "End" is logged and the file is closed even after an
				// exception.
				WriteToLog("End");
				sw.Flush();
				sw.Close();
			}
		}
		// Because STSADM doesn't has right permission to write to WebPartResources directory
		private void CreateLicenseFiles()
		{
			WriteToLog("CreateLicenseFiles Start");

			// 1. Create empty license file to "12/WebPartResources/Lorlevo.QuickLaunch/1.0.0.0__b53260305f33423e/license.lcn"
			
			StreamWriter sw = null;
			
			string sLicFile="";
			try
			{
				sLicFile = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Shared Tools\\Web Server Extensions").GetValue("WebPartResources").ToString();
			}
			catch
			{
				WriteToLog("Can't read wss location from registry");
				throw new System.ApplicationException("Probably you are trying to run this setup on machine without SPS/WSS installed");
			}
			// The registry value is used as a prefix, so it must end with a backslash; the target
			// directory must already exist.
			sLicFile += "Lorlevo.QuickLaunch\\1.0.0.0__b53260305f33423e\\license.lcn";

			// An existing file is left untouched; otherwise a zero-length file is created.
			if(!File.Exists(sLicFile))
			{
				WriteToLog("Stage 1. File not found");
				sw = new StreamWriter(sLicFile, false);
				sw.Close();
				WriteToLog("Stage 1. Created");
			}
			else
			{
				WriteToLog("Stage 1. File exists");
			}

			string sSysDirFile = System.Environment.SystemDirectory + "\\wql.bmp";

			if(!File.Exists(sSysDirFile))
			{
				WriteToLog("Stage 2. File not found");
				sw = new StreamWriter(sSysDirFile, false);
				sw.Close();
				WriteToLog("Stage 2. Created");
			}
			else 
			{
				WriteToLog("Stage 2. File exists");
				// Logs the existing file's creation time.
				WriteToLog("Stage 2. File data: "+File.GetCreationTime(sSysDirFile).ToString());
			}

			WriteToLog("CreateLicenseFiles End");
		}

		private void WriteToLog(string sInfo)
		{
			sw.WriteLine(DateTime.Now.ToString()+"   "+sInfo);
			// Flushing each line keeps the log complete if the process dies.
			sw.Flush();
		}
	        
		private void SetArguments()
		{
			string[] args = Environment.GetCommandLineArgs();
		
			WriteToLog("args.length: "+args.Length);

			// Starts at 1 because element 0 is the program path; matching is case-sensitive, so
			// "Install" is ignored.
			for(int i=1;i<args.Length;i++)
			{
				WriteToLog("arg["+i.ToString()+"]: "+args[i]);

				if(args[i].StartsWith("pack="))
				{
					// "pack=a.cab" yields "a.cab", but "pack=x=y.cab" yields only "x".
					sCabName = args[i].Split('=')[1];
					string sCurrentLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
					// For example, "C:\setup\inst.exe" becomes "C:\setup\", giving sCabPath
					// "C:\setup\a.cab".
					sCurrentLocation = sCurrentLocation.Substring(0,sCurrentLocation.LastIndexOf("\\")+1);
					sCabPath = sCurrentLocation+sCabName;
				}
				else 
				{
					if(args[i]=="install")
						sAction = "INSTALL";
					if(args[i]=="uninstall")
						sAction = "UNINSTALL";
				}
			}
		}
    }
}
