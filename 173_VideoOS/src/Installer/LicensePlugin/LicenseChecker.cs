/*
 * Validates an installer license file. The bytes are decrypted with a fixed RC2 and Deflate
 * configuration, parsed as XML, and checked against an embedded RSA public key and an optional
 * expiry. The first three characters of the SLC element are then compared with the product key. A
 * document is stored in _license only after it validates as Ok; the getters read from it and
 * return 0 or an empty string until then.
 */
using System;
using System.IO;
using System.Xml;
using VideoOS.Installer.Interfaces;
using VideoOS.Common.XPEUtilities.Cryptography;
using VideoOS.Common.Crypto;

namespace VideoOS.Installer.LicensePlugin
{
	internal class LicenseChecker
	{
		/// <summary>
		/// Null until Check accepts a license. Check never clears it, so a later failing Check on
		/// the same instance leaves an earlier license in place.
		/// </summary>
		private XmlDocument _license = null;
		
		/// <summary>
		/// Only read the license, not convert to license object
		/// returns LicenseStatus representing whether the license is OK
		/// If OK, you'll be able to get the other parameters
		/// </summary>
		internal LicenseStatus Check(string licenseFile, string productKey)
		{
			string licenseContent;
			try
			{
				using (FileStream fs = File.OpenRead(licenseFile))
				{
					// An empty file is rejected before any decryption is attempted.
					if (fs.Length == 0)
					{
						return LicenseStatus.Invalid;
					}

					byte[] license = new byte[fs.Length];
					fs.Read(license, 0, Convert.ToInt32(fs.Length));
					fs.Close();

					licenseContent = DecryptLicense(license);
				}

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(licenseContent);

				LicenseStatus status = InternalValidate(doc);
				if (status == LicenseStatus.Ok)
				{
					_license = doc;
				}

				// Additionally check the slc against the productKey
				string slc = GetSlc();
				// Case-insensitive comparison of at most three characters, so 'abc-123' matches an
				// SLC starting 'ABC'. On a fresh instance a non-Ok document was not stored, so
				// GetSlc returns an empty string and any non-empty productKey fails here with
				// Invalid.
				if (String.Compare(productKey, 0, slc, 0, 3, true) != 0)
				{
					return LicenseStatus.Invalid;
				}

				return status;
			}
			catch (DirectoryNotFoundException)
			{
				return LicenseStatus.NotFound;
			}
			catch (FileNotFoundException)
			{
				return LicenseStatus.NotFound;
			}
			catch (Exception)
			{
				// Decryption, XML, signature and conversion failures all end here as Invalid; only
				// a missing file or folder gives NotFound.
				return LicenseStatus.Invalid;
			}
		}

		private string DecryptLicense(byte[] license)
		{
			// Keys resolves to the nested private class below, not the shared Keys class.
			EncryptionHelper helper = new EncryptionHelper(Keys.SymmetricAlgorithmConfigurationXml);
			return helper.DecryptStringData(license);
		}

		/// <summary>
		/// Any exception becomes Invalid, including the SecurityException from a missing or bad
		/// signature and a DateTime.Parse failure. A missing Expires element means the license
		/// never expires.
		/// </summary>
		private LicenseStatus InternalValidate(XmlDocument licenseDoc)
		{
			try
			{
				XmlSignatureHelper helper = new XmlSignatureHelper(Keys.CompanyPublicKey);
				helper.VerifyXmlDocument(licenseDoc);

				XmlNode expiresNode = licenseDoc.DocumentElement.SelectSingleNode("Expires");
				
				if (expiresNode != null)
				{
					DateTime expires = DateTime.Parse(expiresNode.InnerText);
					// Expires is parsed with the current culture and compared with the UTC time
					// now; a date already past gives Expired.
					if (expires < DateTime.UtcNow)
					{
						return LicenseStatus.Expired;
					}
				}
				return LicenseStatus.Ok;
			}
			catch (Exception)
			{
				return LicenseStatus.Invalid;
			}
		}

		public bool IsLicenseValid()
		{
			// Re-validates on every call, so it turns false once the stored license's expiry has
			// passed.
			return _license != null && InternalValidate(_license) == LicenseStatus.Ok;
		}

		public string GetSlc()
		{
			if (_license != null)
			{
				XmlNode slcNode = _license.DocumentElement.SelectSingleNode("SLC");
				if (slcNode != null)
				{
					return slcNode.InnerText;
				}
			}
			return "";
		}

		public int GetApplianceCameraCount()
		{
			if (_license != null)
			{
				// Paths are relative to the root element; text that int.TryParse rejects gives 0.
				XmlNode applianceCameraCount = _license.DocumentElement.SelectSingleNode("Software/Features/Feature[@Name = 'Appliance']/Parameters/Parameter[@Name = 'ChannelCount']");
				
				if (applianceCameraCount != null)
				{
					int count = 0;
					int.TryParse(applianceCameraCount.InnerText, out count);
					return count;
				}
			}
			return 0;
		}

		public int GetMaxCameraCount()
		{
			if (_license != null)
			{
				XmlNode countNode = _license.DocumentElement.SelectSingleNode("Feeds/Feed[@name = 'Camera']");
				
				if (countNode != null)
				{
					int count = 0;
					int.TryParse(countNode.InnerText, out count);
					return count;
				}
			}
			return 0;
		}

		public int GetGraceDays()
		{
			if (_license != null)
			{
				XmlNode graceNode = _license.DocumentElement.SelectSingleNode("HardwareGracePeriod");
				if (graceNode != null)
				{
					int grace = 0;
					int.TryParse(graceNode.InnerText, out grace);
					return grace;
				}
			}
			return 0;
		}

		/// <summary>
		/// Inside LicenseChecker this nested class takes precedence over the shared Keys class of
		/// the same name.
		/// </summary>
		private static class Keys
		{
			public static string SymmetricAlgorithmConfigurationXml
			{
				get { return @"<?xml version=""1.0"" encoding=""utf-16""?>
					<SymmetricAlgorithmConfiguration>
						<Algorithm>RC2</Algorithm>
						<Key>YOUR_RC2_KEY_BASE64</Key>
						<IV>pKvqRM06QzQ=</IV>
						<Compression>Deflate</Compression>
					</SymmetricAlgorithmConfiguration>"; }
			}
			public static string CompanyPublicKey
			{
				get { return @"<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
			}
		}
	}
}
