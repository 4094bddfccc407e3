using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Common.Integration;
using VideoOS.Licensing;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// FeatureCacheManager
  /// </summary>
  internal class FeatureCacheManager : IFeatureCacheManager
  {
    /// <summary>
    /// False until a license document has been read; every query reads the license lazily while
    /// this stays false.
    /// </summary>
    private bool _initialized;

    private VideoOS.Common.Integration.FeatureManager featureManager = new VideoOS.Common.Integration.FeatureManager();


    /// <summary>
    /// FeatureCacheManager ctor
    /// </summary>
    public FeatureCacheManager()
    {
      _initialized = false;
    }

    public string GetFeatureParameterValue(IGeminiRequestContext requestContext, string featureName, string parameterName)
    {
      if (!_initialized)
      {
        // Update may leave the cache uninitialized if no license can be read, in which case the
        // feature manager answers from its initial state.
        Update(requestContext);
      }

      return featureManager.GetFeatureParameterValue(featureName, parameterName);
    }

    public int FeatureParameterCount(IGeminiRequestContext requestContext, string featureName)
    {

      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.FeatureParameterCount(featureName);
    }

    public bool TryGetFeatureParameterValue(IGeminiRequestContext requestContext, string featureName, string parameterName, out string value)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.TryGetFeatureParameterValue(featureName, parameterName, out value);
    }

    public void CheckFeatureLicense(IGeminiRequestContext requestContext, string featureName)
    {
      if (!IsFeatureLicensed(requestContext, featureName))
      {
        throw new FeatureNotLicensedException();
      }
    }

    public bool IsFeatureLicensed(IGeminiRequestContext requestContext, string featureName)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.IsFeatureLicensed(featureName);
    }

    /// <summary>
    /// Identifies if the system is running on TrialLicense.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <returns>Returns true - System is running on Local TrialLicense, otherwise returns false.</returns>
    public bool IsTrialLicense(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.IsTrialLicense;
    }


    public int GetRecorderLicenseCount(IGeminiRequestContext requestContext)
    {

      if (!_initialized)
      {
        Update(requestContext);
      }

      int result;
      if (!featureManager.TryGetRecorderLicenseCount(out result))
      {
        // The base should never be 0, if it is - no driver base license file is found.
        return 0;
      }
      return result;
    }

    public string GetLicenseProductName(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.LicenseProductName;
    }

    /// <summary>
    /// On an installation without a license at all this one return false
    /// All other state should expect a valid license
    /// </summary>
    /// <param name="requestContext">Request context created by Tracker or the service</param>
    /// <returns>true if the software is licenses</returns>
    public bool HasLicense(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.HasLicense;
    }

    public string GetSLC(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.SLC;
    }

    public string GetSLCEnvironment(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.SLCEnvironment;
    }

    public string GetProductSku(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.ProductSku;
    }

    public int GetProductCode(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return CorporateProductCodes.GetProductCode(featureManager.ProductSku);
    }

    public DateTime GetLicenseExpiryDate(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.LicenseExpiryDate;
    }

    public bool LicenseExpires(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.LicenseExpires;
    }

    public IEnumerable<string> QueryAllFeatureNames(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.AllFeatureNames;
    }

    public void Update(IGeminiRequestContext requestContext)
    {
      // The license is read late and tolerates failure, since during an upgrade it may not yet be
      // readable; problems only matter once values are used.
      try
      {
        // During upgrade the license tracker will copy and create a new license in the database
        // If we are parsing the license long after the license tracker is complete there license tracking system istracking paths as is a pain
        // Very tricky for a tool like db editor,
        // If we read the license here, on upgrade before all controllers are running there could also be an error

        // Therefore conclusion a late update to read the license, that will silently fail in special cases, 
        // Where the license can not be read are not problems, unless one accesses the values returned
        using (ILicenseComponent licenseComponent = requestContext.CreateLicenseComponent())
        {
          VideoOS.Common.Interfaces.Licensing.ILicenseDocument licenseDocument = licenseComponent.QueryLicenseDocument();
          // A null document leaves the cache uninitialized, so the next call tries again.
          if (licenseDocument != null)
          {
            featureManager.Initialize(licenseDocument);
            _initialized = true;
          }
        }
      }
      catch (LicenseException lex)
      {
        // A read failure is only logged before the first success; once a license has been loaded,
        // a later failure is rethrown.
        if (!_initialized)
        {
          GeminiTrace.Error("License unreadable, this may happen during an upgrade due to changes in license format, In that case the license belonging to the upgrade is applied immediately after and no action is required", lex);
        }
        else
        {
          throw;
        }
      }
    }


    public bool IsZeroLicensed(IGeminiRequestContext requestContext, string driverName)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      string value;
      // A driver counts as zero-licensed only when its CustomLicenseType parameter exists and
      // equals ZeroLicenseType exactly.
      return featureManager.TryGetFeatureParameterValue("CustomLicenseType", driverName, out value) && value == "ZeroLicenseType";
    }

    public IEnumerable<VideoOS.Common.Interfaces.Licensing.ILicenseProperty> QueryAllLicenseProperties(IGeminiRequestContext requestContext)
    {
      if (!_initialized)
      {
        Update(requestContext);
      }

      return featureManager.AllLicenseProperties;
    }
  }
}
