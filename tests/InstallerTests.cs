/*
 * Runs the installer executable under Mono as a child process, inside a fresh copy of the machine
 * folder for each test, then checks its exit code, what it printed and the log it leaves in that
 * folder. xUnit builds a new instance for every test, so the constructor's copy and Dispose's
 * delete keep one test's licence files and log away from the next. The registry folder passed
 * through MONO_REGISTRY_PATH decides whether the installer can find where to install. Install
 * keeps the latest printed text in a field, and the assertions read it after each call.
 */
using System;
using System.IO;
using Xunit;

namespace Security.Tests
{
	// QuickLaunchInstaller.exe run under Mono as a user runs it, in a scratch copy of the SharePoint
	// machine stand-in (its registry folder, stsadm and WebPartResources folder).
	public class InstallerTests : IDisposable
	{
		/// <summary>
		/// A new GUID under the temp folder, so every test instance gets its own machine copy.
		/// </summary>
		string machine = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string output;

		public InstallerTests()
		{
			string ignored;
			// Copies the machine tree with cp -r so the installer changes only the copy and never
			// the tree in the repository.
			Run.Program("cp", "-r \"" + Path.Combine(Run.Root, "stubs/SharePointMachine") + "\" \"" + machine + "\"", Run.Root, new string[0], out ignored);
		}

		public void Dispose()
		{
			Directory.Delete(machine, true);
		}

		/// <summary>
		/// Runs the executable from the test output folder with the machine copy as working folder,
		/// so the relative paths it writes land in the copy. The registry argument is a folder name
		/// relative to that copy; "no-registry" makes the location lookup fail.
		/// </summary>
		int Install(string arguments, string registry)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuickLaunchInstaller.exe");
			return Run.Program("mono", "\"" + exe + "\" " + arguments, machine, new string[] {"MONO_REGISTRY_PATH", registry}, out output);
		}

		string Log
		{
			// The drive prefix and backslashes are ordinary characters on Unix, so this names a
			// single file directly inside the machine copy.
			get {return File.ReadAllText(Path.Combine(machine, "c:\\LorlevoInstaller.log"));}
		}

		string LicenseFile
		{
			// Only the forward slash separates folders here; the backslashes stay part of the file
			// name inside wpresources.
			get {return Path.Combine(machine, "wpresources/Lorlevo.QuickLaunch\\1.0.0.0__b53260305f33423e\\license.lcn");}
		}

		[Fact]
		public void InstallAddsThePackAndCreatesTheLicenceFilesOnce()
		{
			Assert.Equal(0, Install("install pack=Lorlevo.cab", "registry"));
			Assert.Contains("stsadm got 6 arguments: -o addwppack -filename Lorlevo.cab -globalinstall -force", output);
			Assert.Contains("StartInfo.Arguments = -o addwppack -filename \"Lorlevo.cab\" -globalinstall -force", Log);
			Assert.Contains("Stage 1. Created", Log);
			Assert.Contains("Stage 2. Created", Log);
			Assert.EndsWith("End" + Environment.NewLine, Log);
			Assert.Equal(0, new FileInfo(LicenseFile).Length);
			Assert.True(File.Exists(Path.Combine(machine, "\\wql.bmp")));

			// A second install over the same copy must log "File exists" for both stages, which
			// shows the step leaves existing licence files alone.
			Assert.Equal(0, Install("install pack=Lorlevo.cab", "registry"));
			Assert.Contains("Stage 1. File exists", Log);
			Assert.Contains("Stage 2. File exists", Log);
		}

		[Fact]
		public void UninstallDeletesThePackAndRunsTheFilesStep()
		{
			// Uninstall also runs the licence files step, so the licence file exists afterwards
			// even though the pack was deleted.
			Assert.Equal(0, Install("uninstall pack=Lorlevo.cab", "registry"));
			Assert.Contains("stsadm got 4 arguments: -o deletewppack -name Lorlevo.cab", output);
			Assert.Contains("CreateLicenseFiles End", Log);
			Assert.True(File.Exists(LicenseFile));
		}

		[Theory]
		[InlineData("pack=Lorlevo.cab", "registry", "Invalid arguments: Action is not defined", "Invalid arguments: Action is not defined")]
		[InlineData("install", "registry", "Invalid arguments: CAB is not defined", "Invalid arguments: CAB is not defined")]
		[InlineData("install pack=Lorlevo.cab", "no-registry", "Can't read wss location from registry", "Probably you are trying to run this setup on machine without SPS/WSS installed")]
		public void RunFailsWithItsMessage(string arguments, string registry, string logged, string message)
		{
			// Each row fails before the admin tool is started, so its output must not appear, yet
			// the log is still closed with End.
			Assert.NotEqual(0, Install(arguments, registry));
			Assert.Contains("System.ApplicationException: " + message, output);
			Assert.Contains(logged, Log);
			Assert.EndsWith("End" + Environment.NewLine, Log);
			Assert.DoesNotContain("stsadm", output);
		}
	}
}
