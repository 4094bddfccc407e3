using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Feature manager is responsible for managing and providing access to the licensed features
    /// of a particular license
    /// </summary>
    public class FeatureManager : IFeatureManager
    {
        /// <summary>
        /// Null until Initialize or Refresh is called. Most members then answer "unlicensed"
        /// defaults instead of throwing.
        /// </summary>
        private ILicenseDocument _licenseDocument;

        /// <summary>
        /// Initializes the license document. License document is of type ILicenseDocument 
        /// which is part of <see cref="VideoOS.Common.Interfaces.Licensing"/> library. The 
        /// feature manager can query the license document to get the required feature information.
        /// </summary>
        /// <param name="licenseDocument"> valid license document instance</param>
        public void Initialize(ILicenseDocument licenseDocument)
        {
            // Initialize and Refresh do the same thing and both accept null, which puts the
            // manager back into the no-license state.
            _licenseDocument = licenseDocument;
        }

        /// <summary>
        /// Refresh the current license document with the updated license document.
        /// </summary>
        /// <param name="licenseDocument"></param>
        public void Refresh(ILicenseDocument licenseDocument)
        {
            _licenseDocument = licenseDocument;
        }

        /// <summary>
        /// Checks to see if the feature corresponding to the feature name
        /// is licensed
        /// </summary>
        /// <param name="featureName">feture name to be checked for validity</param>
        /// <returns>true if the feature corresponding to the feature name is licensed</returns>
        public virtual bool IsFeatureLicensed(string featureName)
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            // With no license every feature counts as unlicensed, but the argument is still
            // checked first.
            if (_licenseDocument == null) return false;

            return _licenseDocument.IsFeatureLicensed(featureName);
        }

        /// <summary>
        /// Gets the value corresponding to the feature parameter.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>
        /// Parameter value
        /// </returns>
        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            if (parameterName == null)
                throw new ArgumentNullException("parameterName");

            if (_licenseDocument == null) return null;

            return _licenseDocument.GetFeatureParameterValue(featureName, parameterName);
        }

        /// <summary>
        /// Returns the value corresponding to the feature parameter.
        /// </summary>
        /// <typeparam name="T">Type of the feature parameter</typeparam>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>Parameter value of Type T</returns>
        public T GetFeatureParameterValue<T>(string featureName, string parameterName) where T : struct
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            if (parameterName == null)
                throw new ArgumentNullException("parameterName");

            // The generic getter throws when there is no license, unlike the string overload,
            // which returns null.
            if (_licenseDocument == null)
            {
                throw new InvalidFeatureParameterException();
            }

            T retValue;
            string value;
            try
            {
                // The null test repeats the check above, so this branch always calls the license
                // document.
                value = _licenseDocument != null ? _licenseDocument.GetFeatureParameterValue(featureName, parameterName) : null;
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the document, such as for an unknown feature, is
                // reported as InvalidFeatureParameterException. TryGetFeatureParameterValue<T>
                // depends on that.
                throw new InvalidFeatureParameterException();
            }
            if (value == null)
                throw new InvalidFeatureParameterException();

            if (typeof(T).IsEnum)
            {
                try
                {
                    // Enum.Parse also accepts numeric strings. For example "7" parses even when no
                    // member has the value 7, so IsDefined rejects values outside the enum.
                    retValue = (T)Enum.Parse(typeof(T), value);
                }
                catch (ArgumentException)
                {
                    throw new InvalidFeatureParameterException();
                }
                catch (OverflowException)
                {
                    throw new InvalidFeatureParameterException();
                }
                if (!Enum.IsDefined(typeof(T), retValue))
                    throw new InvalidFeatureParameterException();
            }
            else if (typeof(T).Equals(typeof(Guid)))
            {
                try
                {
                    // Convert.ChangeType cannot produce a Guid, so the type converter is used.
                    // Parsing is culture invariant.
                    retValue = (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
                }
                catch (FormatException)
                {
                    throw new InvalidFeatureParameterException();
                }
            }
            else
            {
                try
                {
                    // Parsing is culture invariant, so "1.5" parses as one and a half on every
                    // server locale. Overflow, such as "300" for a byte, is reported as an invalid
                    // parameter.
                    retValue = (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                    throw new InvalidFeatureParameterException();
                }
                catch (FormatException)
                {
                    throw new InvalidFeatureParameterException();
                }
                catch (OverflowException)
                {
                    throw new InvalidFeatureParameterException();
                }
            }

            return retValue;
        }

        /// <summary>
        /// Gets the parameter count of the specified feature.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <returns>Number of parameters associated with the specified feature name</returns>
        public int FeatureParameterCount(string featureName)
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            if (_licenseDocument == null) return 0;

            return _licenseDocument.FeatureParameterCount(featureName);
        }

        /// <summary>
        /// Gets the value corresponding to the feature parameter.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">Parameter value</param>
        /// <returns> true if the parameter can be found, false otherwise</returns>
        public bool TryGetFeatureParameterValue(string featureName, string parameterName, out string value)
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            if (parameterName == null)
                throw new ArgumentNullException("parameterName");

            value = null;
            if (_licenseDocument == null) return false;

            return  _licenseDocument.TryGetFeatureParameterValue(featureName, parameterName, out value);            
        }

        /// <summary>
        /// Returns the value corresponding to the feature parameter.
        /// </summary>
        /// <typeparam name="T">Type of the feature parameter</typeparam>
        /// <param name="featureName">Name of the feature.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">Parameter value</param>
        /// <returns> true if the parameter can be found, false otherwise</returns>
        public bool TryGetFeatureParameterValue<T>(string featureName, string parameterName, out T value) where T : struct
        {
            if (featureName == null)
                throw new ArgumentNullException("featureName");

            if (parameterName == null)
                throw new ArgumentNullException("parameterName");

            // Every failure, including a missing license, becomes false with default(T). The null
            // checks above still throw.
            try
            {
                value = GetFeatureParameterValue<T>(featureName, parameterName);
                return true;
            }
            catch (ArgumentException)
            {
                value = default(T);
                return false;
            }
            catch (InvalidFeatureParameterException)
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// checks to see if the license document contains a valid license
        /// </summary>
        public bool HasLicense
        {
            get { return _licenseDocument != null; }
        }

        /// <summary>
        /// Checks if license is a trial license
        /// </summary>
        public bool IsTrialLicense
        {
            get
            {
                // Unlike the other members, this has no null guard and throws
                // NullReferenceException when no license is loaded.
                return _licenseDocument.IsTrialLicense;
            }
        }

        /// <summary>
        /// Get the license product name
        /// </summary>
        public string LicenseProductName
        {
            get
            {
                // With no license the OEM product name is used instead of an empty string.
                return _licenseDocument is null ? OemResources.Instance.App.ProductName : _licenseDocument.ProductName;
            }
        }

        /// <summary>
        /// Gets a white space delimited list of Software License Codes (SLCs).
        /// Returns an empty string if not found.<br />
        /// SLCs are alphanumeric strings to uniquely identify a particular VideoOS Network System installation.
        /// It's a 5 x 6 string.<br />
        /// Example: XXXXX-XXXXX-XXXXX-XXXXX-XXXXX
        /// </summary>
        public string SLC
        {
            get
            {
                return _licenseDocument is null ? string.Empty : _licenseDocument.SoftwareLicenseCode;
            }
        }

        /// <summary>
        /// Gets the Software License Code (SLC) environment. 
        /// Returns empty if not found. <br />
        /// SLCs are alphanumeric strings to uniquely identify a particular VideoOS Network System installation.
        /// It's a 5 x 6 string. <br />
        /// Example: XXXXX-XXXXX-XXXXX-XXXXX-XXXXX
        /// </summary>
        public string SLCEnvironment
        {
            get
            {
                return _licenseDocument is null ? string.Empty : _licenseDocument.SoftwareLicenseCodeEnvironment;
            }
        }

        /// <summary>
        /// Gets Product Sku from Software License Code if applicable.
        /// Returns empty if not found.  <br />    
        /// Example - for SLC of PRODUCTSKU-XXXXXX0000, 
        /// the Product SKU = PRODUCTSKU.
        /// </summary>
        public string ProductSku
        {
            get
            {
                return _licenseDocument is null ? string.Empty : _licenseDocument.ProductSku;
            }
        }

        /// <summary>
        /// Gets if the license has an expiry/expiration date
        /// </summary>
        public bool LicenseExpires
        {
            get
            {
                // DateTime.MinValue in the document means "never expires". LicenseExpiryDate
                // returns the same value when there is no license.
                return _licenseDocument is null ? false : _licenseDocument.ExpiryDate != DateTime.MinValue;
            }
        }

        /// <summary>
        /// Get the license expiry/expiration date
        /// </summary>
        public DateTime LicenseExpiryDate
        {
            get
            {
                return _licenseDocument is null ? DateTime.MinValue : _licenseDocument.ExpiryDate;
            }
        }

        /// <summary>
        /// Gets an enumerable list of all the feature names
        /// </summary>
        public IEnumerable<string> AllFeatureNames
        {
            get {
                // A fresh empty array is returned each time there is no license, so callers never
                // get null.
                return _licenseDocument is null ? new string[] { } : _licenseDocument.AllFeatureNames;
            }
        }

        /// <summary>
        /// Gets all the license properties of the license document
        /// </summary>
        public IEnumerable<ILicenseProperty> AllLicenseProperties
        {
            get { return _licenseDocument is null ? new ILicenseProperty[] { } : _licenseDocument.AllLicenseProperties; }
        }

        /// <summary>
        /// Try to get the camera license count
        /// </summary>
        /// <param name="count">license count value</param>
        /// <returns>true if license exist, false if not found</returns>
        public bool TryGetRecorderLicenseCount(out int count)
        {
            // A loaded license always gives true, even when the count is 0, so false only means no
            // license.
            if (_licenseDocument != null)
            {
                count = _licenseDocument.RecorderLicenseCount;
                return true;
            }
            count = 0;
            return false;
        }
    }
}
