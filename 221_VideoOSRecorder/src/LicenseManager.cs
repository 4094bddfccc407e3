/*
 * Holds one parsed XML license in memory and answers feature, hardware and device queries against
 * it. UpdateLicense parses incoming bytes into a LicenseDocument and keeps it only when it was
 * issued later than the current one. Null bytes or a failed update clear the license. Each query
 * reads the field into a local once, so the whole call works against a single document even if an
 * update swaps it meanwhile. With no document, feature queries return false, but hardware and
 * device checks throw. Checks report failure by throwing LicenseException, not by returning a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using VideoOS.Licensing;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Recorder
{
  internal sealed class LicenseManager: ILicenseFeatureProvider, ILicensedHardwareProvider, ILicenseUpdateProvider
  {
    private LicenseDocument _licenseDocument;

    public LicenseManager()
    {
    }

    public bool IsFeatureLicensed(string featureName)
    {
      return ValidateFeature(featureName, false);
    }

    public IEnumerable<VideoOS.Common.Interfaces.Licensing.IFeature> QueryVisibleFeatures()
    {
      throw new InvalidOperationException();
    }

    public bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate)
    {
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Returns nothing: success means returning normally, and any failure surfaces as a
    /// LicenseException from CheckHardwareLicensed.
    /// </summary>
    public void IsHardwareLicensed(string macAddress)
    {
      LicenseDocument license = _licenseDocument;
      if (license == null)
      {
        throw new LicenseException("No license applied");
      }
      license.CheckHardwareLicensed(macAddress);
    }


    public void IsDeviceLicensed(string mac, Guid deviceId)
    {
      LicenseDocument license = _licenseDocument;
      if (license == null)
      {
        throw new LicenseException("No license applied");
      }
      license.CheckDeviceLicensed(mac, deviceId);
    }


    /// <summary>
    /// Only a strictly later issued date replaces the current document; an equal or older one is
    /// silently ignored. Any exception from parsing or from reading the issued date clears the
    /// license before rethrowing, so a bad update leaves no license applied.
    /// </summary>
    public void UpdateLicense(byte[] license)
    {
      if (license == null)
      {
        _licenseDocument = null;
        return;
      }

      try
      {
        LicenseDocument newLicenseDocument = new LicenseDocument(license);
        if (_licenseDocument == null || newLicenseDocument.IssueDate > _licenseDocument.IssueDate)
        {
          _licenseDocument = newLicenseDocument;
        }
      }
      catch (Exception)
      {
        _licenseDocument = null;
        throw;
      }
    }

    /// <summary>
    /// Same lookup as IsFeatureLicensed, but it skips the document expiry check in VerifyLicense.
    /// </summary>
    public bool IsFeatureLicensedDoNotValidateLicense(string featureName)
    {
      return ValidateFeature(featureName, true);
    }

    private bool ValidateFeature(string featureName, bool skipLicenseVerification)
    {
      LicenseDocument licenseDocument = _licenseDocument;
      if (licenseDocument == null)
      {
        return false;
      }
      return licenseDocument.IsFeatureLicensed(featureName, skipLicenseVerification);
    }


    /// <summary>
    /// Wraps the license XML, whose root is "configuration" with issued, expires, features and
    /// licenses/license entries keyed by a mac element.
    /// </summary>
    internal sealed class LicenseDocument
    {
      private XmlDocument xmlLicense = null;

      /// <summary>
      /// Parsed with the invariant culture. It returns DateTime.MinValue only when no XML is
      /// loaded.
      /// </summary>
      public DateTime IssueDate
      {
        get
        {
          if (xmlLicense == null)
          {
            return DateTime.MinValue;
          }
          XmlNode node = xmlLicense.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "configuration/issued"));
          return System.DateTime.Parse(node.InnerText, CultureInfo.InvariantCulture);
        }
      }


      /// <summary>
      /// The bytes are decoded as UTF-8 before parsing. Malformed XML throws from LoadXml, so no
      /// document object is produced.
      /// </summary>
      public LicenseDocument(byte[] license)
      {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(System.Text.Encoding.UTF8.GetString(license));

        xmlLicense = xmlDocument;
      }

      /// <summary>
      /// The mac is matched exactly as given, with no upper-casing as in CheckHardwareLicensed. The
      /// Guid is formatted in its default lowercase hyphenated form. A device entry must have both
      /// a type and an expire element to pass.
      /// </summary>
      public void CheckDeviceLicensed(string mac, Guid deviceId)
      {
        XmlNode deviceNode = xmlLicense.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "configuration/licenses/license[mac='{0}']/devices/device[id ='{1}']", mac, deviceId));
        if (deviceNode == null)
        {
          throw new LicenseException(string.Format(CultureInfo.InvariantCulture, "Device with id {0} is not licensed.", deviceId));
        }

        XmlNode licenseTypeNode = deviceNode.SelectSingleNode("type");

        if (licenseTypeNode != null)
        {
          XmlNode expiration_date = deviceNode.SelectSingleNode("expire");
          long expiryTicks;
          DateTime todayUtcTicks;
          if (expiration_date != null)
          {
            // Expire holds a tick count compared with today's UTC midnight. If it equals midnight
            // of some day, the device passes throughout that day and fails from the next.
            expiryTicks = Convert.ToInt64(expiration_date.InnerText, CultureInfo.InvariantCulture);
            todayUtcTicks = DateTime.UtcNow.Date;
            if (todayUtcTicks.Ticks > expiryTicks)
            {
              throw new LicenseException("Temporary license is expired");
            }
          }
          else
          {
            throw new LicenseException("License expire date is not specified");
          }

          // For this type, expiry may lie at most 120 days plus one hour after now. For example,
          // an expiry 121 days ahead gives a positive difference and throws.
          if (licenseTypeNode.InnerText == "ffac8a74-85c4-4ce9-8099-8ce7a790387d")
          {
            long convertedExpiryUtcTicks = Convert.ToInt64(expiryTicks, CultureInfo.InvariantCulture);
            DateTime currentUtcTicks = DateTime.UtcNow;
            if ((convertedExpiryUtcTicks - currentUtcTicks.Ticks - TimeSpan.FromDays(120.0).Ticks - TimeSpan.FromHours(1.0).Ticks) > 0L)
            {
              throw new LicenseException("Temporary time to long");
            }
          }
        }
        else
        { 
          throw new LicenseException("Unknown license type");
        }
      }

      /// <summary>
      /// Checks a Base64 RSA PKCS#1 v1.5 signature over the SHA-1 hash of data, using the embedded
      /// public key. Invalid Base64 throws FormatException rather than LicenseException.
      /// </summary>
      private static void VerifySignature(string data, string signatureString)
      {
        byte[] hash = CreateHash(data);
        byte[] signature = Convert.FromBase64String(signatureString);
        using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
        {
          RSAalg.FromXmlString("<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
          RSAPKCS1SignatureDeformatter RSADeformatter = new RSAPKCS1SignatureDeformatter(RSAalg);
          RSADeformatter.SetHashAlgorithm("SHA1");
          if (!RSADeformatter.VerifySignature(hash, signature))
          {
            throw new LicenseException("Invalid signature");
          }
        }
      }

	    /// <summary>
	    /// Encoding.Unicode yields UTF-16 little-endian bytes, so a signature only verifies if it
	    /// was made over the same encoding.
	    /// </summary>
	    private static byte[] CreateHash(string data)
      {
        using (var hashAlgorithm = SHA1.Create())
        {
          var dataBytes = System.Text.Encoding.Unicode.GetBytes(data);
          return hashAlgorithm.ComputeHash(dataBytes);
        }
      }

      /// <summary>
      /// The expiry check on the whole document runs first. The MAC is upper-cased for the lookup,
      /// so the document must store MACs in upper case to match.
      /// </summary>
      public void CheckHardwareLicensed(string macAddress)
      {
        VerifyLicense();
        XmlNode licenseNode = xmlLicense.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "configuration/licenses/license[mac='{0}']", macAddress.ToUpperInvariant()));
        if (licenseNode == null)
        {
          throw new LicenseException("Hardware license not found in license document.");
        }
        XmlNode licenseTypeNode = licenseNode.SelectSingleNode("type");
        XmlNode signatureNode = licenseNode.SelectSingleNode("dlk");
        string dataHash = string.Empty;
        string licenseType = licenseTypeNode.InnerText;
        long decodedDateTicks;

        switch (licenseType)
        {
          // If the raw-MAC fallback also fails, its LicenseException propagates. Returning here
          // skips the 120-day limit below, which applies only to the other type.
          case "ffac8a74-85c4-4ce9-8f99-8ce7a790387d":
            try
            {
              dataHash = MacAddressUtilities.CreateMacAddressHashString(macAddress);
              VerifySignature(dataHash, signatureNode.InnerText);
            }
            catch (LicenseException)
            {
              // Some old licenses created with 1 as structure of the MA address and not the new one.
              // Verifying that instead to accept those licenses.
              VerifySignature(macAddress, signatureNode.InnerText);
            }
            return;
          case "ffac8a74-85c4-4ce9-8099-8ce7a790387d":
            // For this type, dlk holds the Base64 of UTF-16 text containing a tick count, not a
            // signature.
            string decodedDateString = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(signatureNode.InnerText));
            
            decodedDateTicks = Convert.ToInt64(decodedDateString, CultureInfo.InvariantCulture);
            {
              XmlNode replacementTokenNode = licenseNode.SelectSingleNode("replacementToken");
              var decodedReplacementTokenString = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(replacementTokenNode.InnerText));
              DateTime currentUtcTicks = DateTime.UtcNow.Date;
              // A past date is tolerated only when replacementToken decodes to non-blank text. A
              // missing replacementToken element throws before this test.
              if (currentUtcTicks.Ticks > decodedDateTicks && string.IsNullOrWhiteSpace(decodedReplacementTokenString))
              {
                throw new LicenseException("Temporary license is expired and not a replacement.");
              }
            }
            break;
          default:
            throw new LicenseException("Unknown license type");
        }

        // Reached only from the second case, and it applies the same limit of 120 days plus one
        // hour as CheckDeviceLicensed.
        long convertedDateTicks = Convert.ToInt64(decodedDateTicks, CultureInfo.InvariantCulture);
        DateTime currentUtcTick = DateTime.UtcNow;
        if ((convertedDateTicks - currentUtcTick.Ticks - TimeSpan.FromDays(120.0).Ticks - TimeSpan.FromHours(1.0).Ticks) > 0L)
        {
          throw new LicenseException("Temporary time to long");
        }
      }

      /// <summary>
      /// The feature name must equal a feature element's full text exactly, including case.
      /// </summary>
      public bool IsFeatureLicensed(string featureName, bool skipLicenseVerification)
      {
        if (!skipLicenseVerification)
        {
          // Basic license document verification is done first just to make sure that the license document is not fake.
          // Checks that the license document is not expired.
          VerifyLicense();
        }

        // Then the users feature list is verified to se if the license contains the requested feature.
        XmlNode featureNode = xmlLicense.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "configuration/features/feature[.='{0}']", featureName));
        return featureNode != null;
      }

      public void VerifyLicense()
      {
        VerifyExpiryDate();
      }

      /// <summary>
      /// With no expires element, the document never expires. The text must follow the "u" pattern
      /// yyyy-MM-dd HH:mm:ssZ. The document stays valid through its expiry date and fails from the
      /// next UTC day.
      /// </summary>
      private void VerifyExpiryDate()
      {
        try
        {
          XmlNode expiresNode = xmlLicense.SelectSingleNode("configuration/expires");
          if (expiresNode == null)
          {
            return;
          }
          DateTime expiresDate = DateTime.ParseExact(expiresNode.InnerText, "u", CultureInfo.InvariantCulture);
          if ((DateTime.UtcNow.Date - expiresDate.Date).TotalDays > 0)
          {
            throw new LicenseException("License document is expired");
          }
        }
        catch (LicenseException)
        {
          // Expiry failures pass through unchanged, so they are not rewrapped by the general
          // handler below.
          throw;
        }
        catch (OutOfMemoryException)
        {
          throw;
        }
        catch (Exception ex)
        {
          // Any other failure, such as an unparsable date, becomes an "Invalid license"
          // LicenseException. OutOfMemoryException is the only other exception left unwrapped.
          throw new LicenseException("Invalid license", ex);
        }
      }
    }
  }
}
