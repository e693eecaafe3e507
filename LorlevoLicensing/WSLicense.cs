/*
 * Decides whether the calling assembly runs under a trial or a full license kept in a file of
 * encrypted text lines. The constructor derives a Triple DES key and IV from the calling assembly
 * name and the host name, then reads that file or, when it is missing or empty, writes a new trial
 * line. Each line is decrypted and split as KEY#value to set the trial and expiry flags.
 * GetRequestKey briefly swaps in a host-independent key, and both string methods encode ciphertext
 * as three decimal digits per byte.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.Net;
using System.Web;

namespace Lorlevo.Licensing
{
	public class WSLicense
	{
		public string SayMiau()
		{
			return "It's ne Miau!" ;
		}

		private string licenseFile;
		/// <summary>
		/// Every encrypt and decrypt reads these; GetRequestKey replaces them only for the span of
		/// one call.
		/// </summary>
		private byte[] byteKey;
		private byte[] byteIV;
		private string assemblyName;
		/// <summary>
		/// File name looked up in the system directory; its creation time fixes the trial start
		/// date.
		/// </summary>
		private string etalon;
		/// <summary>
		/// Exception type name from a failed load; stays null when loading succeeded.
		/// </summary>
		private string lcReadError;
				
		public bool IsTrial 
		{
			get 
			{
				return trial;
			}
		}

		public bool Expired 
		{
			get 
			{
				return trialExpired;
			}
		}

		public string LicenseReadError 
		{
			get 
			{
				return lcReadError;
			}
		}

		/// <summary>
		/// Starts as trial and expired until the license file proves otherwise.
		/// </summary>
		private bool trial = true, trialExpired=true;

		public WSLicense(string licenseFullPath,string etalonFile)
		{
			etalon = etalonFile;
			licenseFile	= licenseFullPath;
			// The calling assembly's name feeds the key, so a file written under one assembly is
			// unlikely to decrypt under another.
			assemblyName= Assembly.GetCallingAssembly().GetName().Name;
			FillData();
		}


		/// <summary>
		/// Any exception in key setup, reading or trial creation, such as an undecryptable line,
		/// leaves the state trial and expired.
		/// </summary>
		private void FillData()
		{
			try 
			{
				InitializeKeys();

				if (!File.Exists(licenseFile))
				{
					AddTrialLicense();
				}
				else 
				{
					ReadLicenseInfo();
				}
			}
			catch (Exception e) 
			{
				trial = true;
				trialExpired = true;
				lcReadError = e.GetType().ToString();
			}
		}

		/// <summary>
		/// Lines are applied in order, so later lines override earlier flags; TRIAL then
		/// LICENSE_INFO leaves trial false with the computed expiry.
		/// </summary>
		private void ReadLicenseInfo()
		{
			FileStream fStream = new FileStream(licenseFile,FileMode.Open,FileAccess.Read,FileShare.Read);
			StreamReader reader = new StreamReader(fStream);
			// get previously trial date or if there is no more info 
			// add to license file
			
			if (reader.BaseStream.Position>=reader.BaseStream.Length) 
			{
				reader.Close();
				fStream.Close();
				AddTrialLicense();
				return;
			}
			while(reader.BaseStream.Position<reader.BaseStream.Length) 
			{
				string readString = reader.ReadLine();
				CheckString(DecryptedString(readString)); 
			}
			reader.Close();
			fStream.Close();
							
		}

		/// <summary>
		/// Splits at the first '#'; unknown keys mark the license as trial and expired.
		/// </summary>
		private void CheckString(string s) 
		{
			
			int sep = s.IndexOf("#");
			string sKey = s.Substring(0,sep);
			string sVal = s.Substring(sep+1);
			switch (sKey) 
			{
				case "TRIAL":
					trial = true;
					// Parsed with the current culture, matching the ToShortDateString format used
					// when writing.
					DateTime expireDate = DateTime.Parse(sVal.ToString()).AddDays(30);
					// The expiry day itself still counts as valid: a trial dated the 1st expires
					// only once today passes the 31st.
					trialExpired = expireDate<DateTime.Today;
					break;
				case "LICENSE_INFO":
					trial = false;
					break;
				default:
					trial = true;
					trialExpired = true;
					break;
			}
			
		}

		/// <summary>
		/// Key is the UTF-8 assembly name followed by the host name, zero-padded or cut to 24
		/// bytes; IV is host then assembly name in 8 bytes. Assembly "App" and host "srv1" give key
		/// "Appsrv1" plus 17 zeros and IV "srv1App" plus one zero.
		/// </summary>
		private void InitializeKeys()
		{
			/*
			 *	Key	== AssemblyName | TNS Name | /
			 *	IV	== TNS Name | AssemblyName |    

			 */
			string asmName = assemblyName;
			string tnsName = Dns.GetHostName();
			byte[] byteName;
			byte[] byteServiceName;

			byteName = System.Text.Encoding.UTF8.GetBytes(asmName);
			byteServiceName = System.Text.Encoding.UTF8.GetBytes(tnsName);
			
			
			//byteKey init
			byteKey = new byte[24];

			int i=0;
			for (;(i<byteKey.Length)&&(i<byteName.Length);i++) 
			{
				byteKey[i] = byteName[i];
			}

			int j=0;
			while ((i<byteKey.Length)&&(j<byteServiceName.Length))
			{
				byteKey[i++] = byteServiceName[j++];
			}

			while (i<byteKey.Length)
			{
				byteKey[i++] = 0;
			}
			
			
			//byteIV init
			byteIV = new byte[8];
			for (i=0;(i<byteIV.Length)&&(i<byteServiceName.Length);i++) 
			{
				byteIV[i] = byteServiceName[i];
			}
			
			for (j=0; (i<byteIV.Length)&&(j<byteName.Length); ) 
			{
				byteIV[i++] = byteName[j++];
			}

			while (i<byteIV.Length) 
			{
				byteIV[i++] = 0;
			}
		}

		/// <summary>
		/// Same layout as InitializeKeys with a fixed name in place of the host name, so the result
		/// is the same on every machine.
		/// </summary>
		private void InitializeKeysToLorlevo()
		{
			/*
			 *	Key	== AssemblyName | TNS Name | /
			 *	IV	== TNS Name | AssemblyName |    

			 */
			string asmName = assemblyName;
			string tnsName = "lorlevo";

			byte[] byteName;
			byte[] byteServiceName;
			byteName = System.Text.Encoding.UTF8.GetBytes(asmName);
			byteServiceName = System.Text.Encoding.UTF8.GetBytes(tnsName);
			
			
			//byteKey init
			byteKey = new byte[24];

			int i=0;
			for (;(i<byteKey.Length)&&(i<byteName.Length);i++) 
			{
				byteKey[i] = byteName[i];
			}

			int j=0;
			while ((i<byteKey.Length)&&(j<byteServiceName.Length))
			{
				byteKey[i++] = byteServiceName[j++];
			}

			while (i<byteKey.Length)
			{
				byteKey[i++] = 0;
			}
			
			
			//byteIV init
			byteIV = new byte[8];
			for (i=0;(i<byteIV.Length)&&(i<byteServiceName.Length);i++) 
			{
				byteIV[i] = byteServiceName[i];
			}
			
			for (j=0; (i<byteIV.Length)&&(j<byteName.Length); ) 
			{
				byteIV[i++] = byteName[j++];
			}

			while (i<byteIV.Length) 
			{
				byteIV[i++] = 0;
			}
		}

		/// <summary>
		/// The finally block restores the host-based key even if encryption throws, so later
		/// license reads still match.
		/// </summary>
		public string GetRequestKey()
		{
			InitializeKeysToLorlevo();
			string sRequest="";
			
			try
			{
				sRequest = EncryptedString(Dns.GetHostName());
			}
			finally
			{	
				InitializeKeys();
			}

			return sRequest;
		}

		private void AddTrialLicense()
		{

						
			DateTime dt;
			//check whether the etalon file exists
			string etalonFullName = Environment.SystemDirectory + "\\" + etalon;
			if (File.Exists(etalonFullName))
			{
				dt = System.IO.File.GetCreationTime(etalonFullName);
			}
			else
			{
				dt = DateTime.Today;
				FileStream fs1= new FileStream(etalonFullName,FileMode.Create);
				fs1.Close();
			}
			// create license file
			FileStream fStream = new FileStream(licenseFile,FileMode.Create,FileAccess.Write);
			StreamWriter avml = new StreamWriter(fStream);
			avml.WriteLine(EncryptedString("TRIAL#"+dt.ToShortDateString()));
			avml.Close();
			fStream.Close();
			trial = true;
			trialExpired = false;
		}

		/// <summary>
		/// Writes the given text as is, without encrypting it; Truncate requires the file to exist,
		/// and flags change only when a later instance reads it.
		/// </summary>
		public void SetLicenseInfo(string sLicense)
		{
			FileStream fStream = new FileStream(licenseFile,FileMode.Truncate,FileAccess.Write);
			StreamWriter avml = new StreamWriter(fStream);
			avml.WriteLine(sLicense);
			avml.Close();
			fStream.Close();
			trial = true;
		}

		/// <summary>
		/// Each cipher byte becomes three zero-padded digits, so bytes 7 and 200 give "007200".
		/// </summary>
		public string EncryptedString(string s) 
		{
			Byte[] byteData = System.Text.Encoding.UTF8.GetBytes(s);
			System.Text.StringBuilder sbResult = new System.Text.StringBuilder("");

			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			des.Key = byteKey;
			des.IV = byteIV;

			ICryptoTransform trans = des.CreateEncryptor();
			
			Byte[] bByte = trans.TransformFinalBlock(byteData,0, byteData.Length);
			
			for (int i=0; i<bByte.Length; i++) 
			{
				string temp = bByte[i].ToString();
				while (temp.Length<3) 
				{
					temp = "0" + temp;
				}
				sbResult.Append(temp);			
			}
			
			return sbResult.ToString();
		}

		/// <summary>
		/// Reads s in three-digit groups, ignoring one or two trailing characters; a group above
		/// 255 or non-numeric throws, as does a wrong key.
		/// </summary>
		public string DecryptedString(string s) 
		{
			Byte[] byteData = new Byte[s.Length/3];
			int variable = 0;
			for (int i=0; i<byteData.Length;i++) 
			{
				string temp = s.Substring(variable,3);
				byteData[i] = System.Convert.ToByte(temp);
				variable+=3;
			}
			
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			des.Key = byteKey;
			des.IV = byteIV;

			ICryptoTransform trans = des.CreateDecryptor();
			
			Byte[] bByte = trans.TransformFinalBlock(byteData,0, byteData.Length);

			String sResult = System.Text.Encoding.UTF8.GetString(bByte);
			
			return sResult;
		}
	}
}
