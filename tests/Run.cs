/*
 * Starts a program with redirected output and error and optional environment variables, waits for
 * it to exit, and returns its exit code with everything it printed. Root walks up from the test
 * output folder to the folder that holds Security.slnx.
 */
using System.Diagnostics;
using System.IO;

namespace Security.Tests
{
	// Starts a program as a user would and gives back what it printed.
	static class Run
	{
		public static string Root
		{
			get
			{
				string dir = System.AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "Security.slnx")))
					dir = Path.GetDirectoryName(dir);
				return dir;
			}
		}

		public static int Program(string file, string arguments, string workingFolder, string[] environment, out string output)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, arguments);
			info.WorkingDirectory = workingFolder;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			// The environment array holds flat name and value pairs, so the index steps by two.
			for (int i = 0; i < environment.Length; i += 2)
				info.EnvironmentVariables[environment[i]] = environment[i + 1];
			using (Process process = Process.Start(info))
			{
				// Error is read asynchronously while output is read to the end, so neither pipe
				// can fill up and block the child. The result is output followed by error.
				System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
				output = process.StandardOutput.ReadToEnd() + error.Result;
				process.WaitForExit();
				return process.ExitCode;
			}
		}
	}
}
