/*
 * Each test builds WSLicense objects over a licence file in its own temp folder and an etalon with
 * a unique name, then builds a second instance to read back what the first one wrote. The state is
 * checked through IsTrial, Expired and LicenseReadError, while SetLicenseInfo and EncryptedString
 * let a test write chosen content into the licence file. Dispose removes the folder and the etalon
 * file.
 */
using System;
using System.IO;
using Lorlevo.Licensing;
using Xunit;

namespace Security.Tests
{
	// The licensing library as the web part calls it: a licence file in a folder, the etalon file
	// named bare (the library keeps it in the working folder under Mono), and the keys of the web
	// part's assembly (this assembly's short name would give TripleDES a weak key).
	public class WSLicenseTests : IDisposable
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		/// <summary>
		/// A unique etalon name keeps one test's trial start from leaking into another test.
		/// </summary>
		string etalon = "wql-" + Guid.NewGuid() + ".bmp";

		public WSLicenseTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
			File.Delete(EtalonFile);
		}

		string LicenseFile
		{
			get {return Path.Combine(folder, "license.lcn");}
		}

		string EtalonFile
		{
			get {return Path.Combine(Environment.CurrentDirectory, Environment.SystemDirectory + "\\" + etalon);}
		}

		WSLicense Read()
		{
			return new WSLicense(LicenseFile, etalon, "Lorlevo.QuickLaunch");
		}

		[Fact]
		public void NewLicenseFileStartsARunningTrialThatReadsBackRunning()
		{
			WSLicense first = Read();
			Assert.True(first.IsTrial);
			Assert.False(first.Expired);
			Assert.True(File.Exists(LicenseFile));
			Assert.True(File.Exists(EtalonFile));

			WSLicense again = Read();
			Assert.True(again.IsTrial);
			Assert.False(again.Expired);
			Assert.Null(again.LicenseReadError);
		}

		[Fact]
		public void EmptyLicenseFileFromTheInstallerStartsATrial()
		{
			// A zero-length file is filled in by the first read, and later reads still see a
			// running trial.
			File.WriteAllText(LicenseFile, "");
			Assert.False(Read().Expired);
			Assert.NotEqual(0, new FileInfo(LicenseFile).Length);
			Assert.False(Read().Expired);
		}

		[Theory]
		[InlineData(30, false)]
		[InlineData(31, true)]
		public void TrialRunsThirtyDaysFromTheEtalonFile(int etalonAgeInDays, bool expired)
		{
			File.WriteAllText(EtalonFile, "");
			File.SetLastWriteTime(EtalonFile, DateTime.Today.AddDays(-etalonAgeInDays));
			// The first read after the etalon is aged still reports a running trial; the second
			// read judges by age, so 30 days is still running and 31 days is expired.
			Assert.False(Read().Expired);

			WSLicense next = Read();
			Assert.True(next.IsTrial);
			Assert.Equal(expired, next.Expired);
		}

		[Fact]
		public void WrongKeyLeavesTheLicenceExpiredWithTheErrorType()
		{
			// A key that fails to decrypt leaves a trial that reads as expired, and
			// LicenseReadError holds the name of the exception type.
			Read().SetLicenseInfo("012034056");

			WSLicense next = Read();
			Assert.True(next.IsTrial);
			Assert.True(next.Expired);
			Assert.EndsWith("Exception", next.LicenseReadError);
		}

		[Fact]
		public void UnknownLineReadsAsExpired()
		{
			WSLicense license = Read();
			// A well-encrypted line with an unknown prefix reads as expired without any read
			// error, so unrecognised content is not treated as a failure.
			license.SetLicenseInfo(license.EncryptedString("OTHER#" + DateTime.Today.ToShortDateString()));

			WSLicense next = Read();
			Assert.True(next.Expired);
			Assert.Null(next.LicenseReadError);
		}

		[Fact]
		public void RequestKeyLeavesTheInstanceKeysWorking()
		{
			WSLicense license = Read();
			string own = license.EncryptedString(System.Net.Dns.GetHostName());

			// Making the request key must not disturb this instance's keys: encrypting the host
			// name gives the same text before and after, and that text still decrypts back to the
			// host name.
			string requestKey = license.GetRequestKey();

			Assert.Matches("^([0-9]{3})+$", requestKey);
			Assert.NotEqual(own, requestKey);
			Assert.Equal(own, license.EncryptedString(System.Net.Dns.GetHostName()));
			Assert.Equal(System.Net.Dns.GetHostName(), license.DecryptedString(own));
		}
	}
}
