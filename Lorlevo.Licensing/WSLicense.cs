/*
 * Keeps a per-machine license file of lines encrypted with Triple DES, each written as three-digit
 * decimal bytes, and reports whether the installation is a trial and whether it has expired.
 * Construction derives the key and IV from the assembly name and host name. It then reads the
 * file, or if the file is missing or empty writes a TRIAL line dated from the creation time of a
 * marker file in the system directory. Any exception leaves an expired trial and records the
 * exception type name. GetRequestKey encrypts the host name under keys built from a fixed literal,
 * then restores the machine keys.
 */
namespace Lorlevo.Licensing
{
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;

public class WSLicense
{
private string licenseFile;
private byte[] byteKey;
private byte[] byteIV;
private string assemblyName;
private string etalon;
private string lcReadError;
/// <summary>
/// Both flags start true, so a path that never sets them reports an expired trial.
/// </summary>
private bool trial = true;
private bool trialExpired = true;

public bool IsTrial
{
	get {return trial;}
}
public bool Expired
{
	get {return trialExpired;}
}

public string LicenseReadError
{
	get {return lcReadError;}
}

public WSLicense(string licenseFullPath,string etalonFile)
{
	etalon = etalonFile;
	licenseFile = licenseFullPath;
	// Keys therefore depend on whichever assembly called this constructor.
	assemblyName = Assembly.GetCallingAssembly().GetName().Name;
	FillData();
}
public WSLicense(string licenseFullPath,string etalonFile, string assembly)
{
	etalon = etalonFile;
	licenseFile = licenseFullPath;
	assemblyName = assembly;
	FillData();
}
private void FillData()
{
	try
	{
		// Keys must exist before any read or write, since both branches encrypt or decrypt.
		InitializeKeys();
		if (!File.Exists(licenseFile))
		{
			AddTrialLicense();
			return;
		}
		ReadLicenseInfo();
	}
	catch (Exception e)
	{
		trial = true;
		trialExpired = true;
		lcReadError = e.GetType().ToString();
	}
}
private void ReadLicenseInfo()
{
	FileStream ifile = new FileStream(licenseFile, FileMode.Open, FileAccess.Read, FileShare.Read);
	StreamReader sr = new StreamReader(ifile);

	if (sr.EndOfStream)
	{
		sr.Close();
		ifile.Close();
		AddTrialLicense();
		return;
	}
	// Every line is checked in turn, so the last line decides the final flags.
	while (!sr.EndOfStream)
	{
		string sLCEncrypted = sr.ReadLine();					
		CheckString(DecryptedString(sLCEncrypted));
	}
	sr.Close();
	ifile.Close();
}
private void CheckString(string s)
{
	// A line without '#' gives -1 here, Substring throws, and FillData's catch marks an expired
	// trial.
	int i = s.IndexOf("#");
	string sType = s.Substring(0,i);
	string sInfo = s.Substring(i+1);

	switch (sType)
	{
		case "TRIAL":
			trial = true;
			// A trial dated day D counts as expired once today is later than D plus 30 days.
			trialExpired = DateTime.Parse(sInfo.ToString()).AddDays(30) < DateTime.Today;
			return;
		case "LICENSE_INFO":
			trial = false;
			trialExpired = false;
			return;
	}
	// Any other prefix is treated as an expired trial.
	trial = true;
	trialExpired = true;
}
private void InitializeKeys()
{
	string sAssembly = assemblyName;
	string sHostName = System.Net.Dns.GetHostName();

	byte[] baAsseblyName = Encoding.UTF8.GetBytes(sAssembly);
	byte[] baHostName = Encoding.UTF8.GetBytes(sHostName);

	// Key is assembly-name bytes, then host-name bytes, then zeros; e.g. 10 and 6 bytes give 16
	// bytes plus 8 zeros.
	byteKey = new byte[24];
	int i;
	for(i=0;i<byteKey.Length && i<baAsseblyName.Length;i++)
	{
		byteKey[i] = baAsseblyName[i];
	}
	for(int j=0;i<byteKey.Length && j<baHostName.Length;i++,j++)
	{
		byteKey[i] = baHostName[j];
	}
	for(;i<byteKey.Length;i++)
	{
		byteKey[i] = 0;
	}


	// IV puts host-name bytes first, then assembly-name bytes, then zeros.
	byteIV = new byte[8];
	for(i=0;i<byteIV.Length && i<baHostName.Length;i++)
	{
		byteIV[i] = baHostName[i];
	}
	for(int j=0;i<byteIV.Length && j<baAsseblyName.Length;i++,j++)
	{
		byteIV[i] = baAsseblyName[j];
	}
	for(;i<byteIV.Length;i++)
	{
		byteIV[i] = 0;
	}
}

/// <summary>
/// Same layout as InitializeKeys with a fixed literal replacing the host name, so the result does
/// not depend on the machine.
/// </summary>
private void InitializeKeysToLorlevo()
{
	string sAssembly = assemblyName;
	string sHostName = "lorlevo";

	byte[] baAsseblyName = Encoding.UTF8.GetBytes(sAssembly);
	byte[] baHostName = Encoding.UTF8.GetBytes(sHostName);

	byteKey = new byte[24];
	int i;
	for(i=0;i<byteKey.Length && i<baAsseblyName.Length;i++)
	{
		byteKey[i] = baAsseblyName[i];
	}
	for(int j=0;i<byteKey.Length && j<baHostName.Length;i++,j++)
	{
		byteKey[i] = baHostName[j];
	}
	for(;i<byteKey.Length;i++)
	{
		byteKey[i] = 0;
	}


	byteIV = new byte[8];
	for(i=0;i<byteIV.Length && i<baHostName.Length;i++)
	{
		byteIV[i] = baHostName[i];
	}
	for(int j=0;i<byteIV.Length && j<baAsseblyName.Length;i++,j++)
	{
		byteIV[i] = baAsseblyName[j];
	}
	for(;i<byteIV.Length;i++)
	{
		byteIV[i] = 0;
	}
}

public string GetRequestKey()
{
	InitializeKeysToLorlevo();
	string ret="";
	try
	{
		ret = EncryptedString(System.Net.Dns.GetHostName());
	}
	finally
	{
		// Restores the machine keys even if encryption throws, since all other methods rely on
		// them.
		InitializeKeys();
	}
	return ret;
}

private void AddTrialLicense()
{
	DateTime dt2;
	// The marker's creation time is reused as the trial start, so recreating the license file
	// keeps the original date.
	string fileToSelect = System.Environment.SystemDirectory + "\\" + etalon;
	if (File.Exists(fileToSelect))
	{
		dt2 = System.IO.File.GetCreationTime(fileToSelect);
	}
		else 
	{
		dt2 = DateTime.Today;
		FileStream ifile = new FileStream(fileToSelect, FileMode.Create);
		ifile.Close();
	}
		
	
	FileStream f = new FileStream(licenseFile,FileMode.Create, FileAccess.Write);
	StreamWriter sw = new StreamWriter(f);
	
	// Written with ToShortDateString and read back with DateTime.Parse, both in the current
	// culture.
	sw.WriteLine(EncryptedString("TRIAL#" + dt2.ToShortDateString()));
	
	sw.Close();
	f.Close();

	trial = true;
	trialExpired = false;
}
public void SetLicenseInfo(string sLicense)
{
	// Truncate needs an existing file. The string is written unchanged, so it must already be in
	// the encoded form that ReadLicenseInfo decrypts. Expired is left as it was.
	FileStream f = new FileStream(licenseFile, FileMode.Truncate, FileAccess.Write);
	StreamWriter sw = new StreamWriter(f);
	
	sw.WriteLine(sLicense);
	
	sw.Close();
	f.Close();
	
	trial = true;
}

public string EncryptedString(string s)
{
	byte[] byteData = Encoding.UTF8.GetBytes(s);
	StringBuilder stbResult = new StringBuilder("");
	TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();

	desProvider.Key = byteKey;
	desProvider.IV = byteIV;

	ICryptoTransform encryptor = desProvider.CreateEncryptor();

	byte[] baBlocks = encryptor.TransformFinalBlock(byteData,0,byteData.Length);
	// Each cipher byte becomes exactly three digits, e.g. 7 becomes "007", so the output is three
	// times the cipher length.
	for (int i=0;i<baBlocks.Length;i++)
	{
		string sByte = baBlocks[i].ToString();
		while (sByte.Length<3)		sByte = "0" + sByte;
		stbResult.Append(sByte);
	}

	return stbResult.ToString();
}

public string DecryptedString(string s)
{
	// Reverses that encoding; characters beyond the last full group of three are ignored.
	byte[] baBlocks = new byte[s.Length/3];
	int pos = 0;
	int i;
	for (i = 0; i<baBlocks.Length;i++)
	{
		string sByte = s.Substring(pos,3);
		baBlocks[i] = Convert.ToByte(sByte);
		pos+=3;
	}
	
	TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();

	desProvider.Key = byteKey;
	desProvider.IV = byteIV;

	ICryptoTransform decryptor = desProvider.CreateDecryptor();
	
	byte[] baValues = decryptor.TransformFinalBlock(baBlocks,0,baBlocks.Length);
	string sResult = Encoding.UTF8.GetString(baValues);

	return sResult;
}
}
}
