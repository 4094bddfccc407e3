/*
 * Provides the registry, process-launch, parameter-encryption and command-line helpers that the
 * central utilities share. Every registry access targets the HKLM subkey named by
 * CentralConstants.InstallRegistryLocation, and failures are swallowed and reported as a default
 * value or a false return. Application paths are registered under a value name and later read back
 * to start the program. Parameters are stored as Base64 of DES ciphertext, with the shared key
 * used as both key and IV, and DesEncrypt and DesDecrypt perform the transform.
 */
namespace VideoOS.Central.Util
{
	using System;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Security.Cryptography;

	/// <summary>
	/// Summary description for Util.
	/// </summary>
	public class Util
	{
		public Util()
		{
		}

		public static readonly string DataErrorString = "@£$½";

		public static string ReadRegistryValue(string propertyName)	
		{
			return ReadRegistryValue(propertyName, null);
		}

		public static string ReadRegistryValue(string propertyName, String defaultValue)	
		{
			// Get the key			
			string rtnValue = defaultValue;

			// A missing subkey makes key null, and the resulting exception is caught, as is a
			// non-string value failing the cast, so defaultValue is returned.
			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(CentralConstants.InstallRegistryLocation);
				rtnValue = (string) key.GetValue(propertyName, defaultValue);
			}
			catch(ArgumentException aex)
			{
			}
			catch(Exception ex)
			{
			}

			return rtnValue;
		}
		
		public static bool WriteRegistryValue(string propertyName, string propertyValue)	
		{
			// Get the key
			bool success = true;
			
			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(CentralConstants.InstallRegistryLocation, true);
				// Opening for write returns null when the subkey doesn't exist yet, so it is
				// created on the first write.
				if(key == null)
				{
					key = Registry.LocalMachine.CreateSubKey(CentralConstants.InstallRegistryLocation);
				}
				key.SetValue(propertyName, propertyValue);
			}
			catch(Exception ex)
			{
				success = false;
			}

			return success;
		}
		

		public static bool RemoveRegistryValue(string propertyName)	
		{
			// Get the key
			bool success = true;
			
			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(CentralConstants.InstallRegistryLocation, true);
				// Passing false means a missing value is not an error. Only a missing subkey or an
				// access failure returns false.
				key.DeleteValue(propertyName, false);
			}
			catch(Exception ex)
			{
				success = false;
			}

			return success;
		}
		
		public static bool RegisterApplicationPath(string applicationKey)	
		{
			bool success = true;

			try
			{
				string applicationPath = Application.ExecutablePath;
				success = Util.WriteRegistryValue(applicationKey, applicationPath);
			}
			catch (Exception ex)
			{
				success = false;
			}

			return success;
		}


		public static bool UnregisterApplication(string applicationKey)	
		{
			return Util.RemoveRegistryValue(applicationKey);
		}
		
	
		public static bool StartRegisteredApplication(string applicationKey, bool waitForExit)
		{
			bool success = true;

			try
			{
				// A null path means the key was never registered. Throwing lets the shared catch
				// turn that into a false return.
				string applicationPath = Util.ReadRegistryValue(applicationKey);

				if (applicationPath == null)
				{
					throw new ApplicationException("Application is not registered");
				}

				ProcessStartInfo psi = new ProcessStartInfo(applicationPath);
				psi.UseShellExecute = false;
				string dirName = System.IO.Path.GetDirectoryName(applicationPath);
				// The program runs with its own folder as its working directory, so relative paths
				// inside it resolve next to the executable.
				psi.WorkingDirectory = dirName;

				Process proc = Process.Start(psi);
								
				if (waitForExit)
				{
					proc.WaitForExit();
				}
			}
			catch (Exception ex)
			{
				success = false;
			}

			return success;
		}


		public static void SaveAndEncryptParameter(string parmName, string value)	
		{
			byte[] byteArray = DesEncrypt(Encoding.ASCII.GetBytes(value), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey));
			string encodedString = Convert.ToBase64String(byteArray); 
			WriteRegistryValue(parmName, encodedString);
		}
		
		public static string LoadAndDecryptParameter(string parmName)
		{
			string encoded = ReadRegistryValue(parmName);
			
			if(encoded == null)
			{
				return string.Empty;
			}
			else
			{
				// Unlike the connection-string loader, this has no plain-text check. Invalid
				// Base64 or a failed decryption falls back to returning the stored text.
				try
				{
					byte[] decoded = Convert.FromBase64String(encoded); 
					byte[] byteArray = DesDecrypt(decoded, Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey));
					return Encoding.ASCII.GetString(byteArray);
				}
				catch 
				{
					// Parm is not encrypted so assume clear text
					return encoded; 
				}	
			}
		}

		public static CommandLineStatus CheckCommandLineStatus(String[] args)
		{
			CommandLineStatus rValue = CommandLineStatus.Empty;
			if (args.Length > 0)
			{
				// Only the first argument is checked and args must not be null. The comparisons
				// ignore case, so "/Register" and "/REGISTER" both match, and no arguments gives
				// Empty.
				String arg = args[0].ToUpper();
				if( String.Compare(arg, CentralConstants.RegisterSwitch, true) == 0 )
				{
					rValue = CommandLineStatus.Register;
				}
				else if( String.Compare(arg, CentralConstants.UnregisterSwitch, true) == 0 )
				{
					rValue = CommandLineStatus.UnRegister;
				}
				else
				{
					rValue = CommandLineStatus.Other;
				}
			}
			return rValue;
		}

		#region Encryption/Decryption Methods

		// key and iv can be any random data.
		public static byte[] DesEncrypt(byte[] data, byte[] desKey, byte[] desIV)
		{
			// Create a MemoryStream.
			MemoryStream memoryStream = new MemoryStream(data.Length + 4096); // make stream slightly bigger then data
			
			// Create a DES encryptor from the DES instance.
			DES des = new DESCryptoServiceProvider();

			CryptoStream encStream = new CryptoStream(memoryStream , des.CreateEncryptor(desKey, desIV), CryptoStreamMode.Write);
			encStream.Write(data, 0, data.Length); // Encrypt data into stream.
			// FlushFinalBlock writes the padded last block, so the stream position equals the
			// ciphertext length. With the default PKCS7 padding, a 20-byte input becomes 24 bytes.
			encStream.FlushFinalBlock();

			byte[] encryptedByteArray = new Byte[memoryStream.Position];
			memoryStream.Position = 0;
			memoryStream.Read(encryptedByteArray, 0, encryptedByteArray.Length); 

			// Close both the CryptoStream and MemoryStream.
			encStream.Close();
			
			return encryptedByteArray;
		}
		
		
		// Decrypt sent string
		public static  byte[] DesDecrypt(byte[] data, byte[] desKey, byte[] desIV)
		{
			// Create  a new MemoryStream using the passed 
			// array of encrypted data.
			MemoryStream msDecrypt = new MemoryStream(data.Length);

			// Create a DES decryptor from the DES instance.
			DES des = new DESCryptoServiceProvider();
			
			// Create crypto stream set to read and do a 
			// DES decryption transform on incoming bytes.	
			CryptoStream csDecrypt = new CryptoStream(msDecrypt, des.CreateDecryptor(desKey, desIV), CryptoStreamMode.Read);
			
			// Write the data to the MemoryStream
			msDecrypt.Write(data, 0, data.Length);

			// Position the msDecrypt back to beginning
			msDecrypt.Position = 0; 

			// Read the plaintext stream from the CryptoStream into 
			// a string.
			StreamReader srDecrypt = new StreamReader(csDecrypt); 
			// The decrypted bytes are decoded as text and then re-encoded as ASCII, so only ASCII
			// plaintext round-trips unchanged. A wrong key or corrupt data usually throws a
			// CryptographicException during this read, which the load methods catch.
			string fromEncrypt = srDecrypt.ReadToEnd();

			// Close the streams.
			csDecrypt.Close();
			
			// Return the decrypted data.
			return Encoding.ASCII.GetBytes(fromEncrypt); 
		}
		#endregion
	}

	
	public enum CommandLineStatus
	{
		Empty = 0,
		Register = 1,
		UnRegister = 2,
		Other = 3
	}
}
