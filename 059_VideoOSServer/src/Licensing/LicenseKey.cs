/*
 * Models license keys per MAC address and temporary licenses per device. LicenseBase keeps the MAC
 * upper-cased and makes each key kind supply a type identifier and its own XML body.
 * TemporaryLicense carries an expiry date and a changes-without-activation token, and
 * PermanentLicense carries a key string that is written as is. TemporaryDeviceLicense repeats the
 * token logic for a single device and uses TemporaryLicense.CalculateYearIndex, so both kinds
 * build and check tokens the same way.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml;

namespace VideoOS.Server.Licensing
{
    internal abstract class LicenseBase
    {
        /// <summary>
        /// Always stored upper-cased, because the setter applies ToUpperInvariant; the value must
        /// therefore not be null.
        /// </summary>
        private string macAddress;
        public string MacAddress
        {
            [DebuggerStepThrough]
            get
            {
                return macAddress;
            }
            [DebuggerStepThrough]
            set
            {
                macAddress = value.ToUpperInvariant();
            }
        }

        protected LicenseBase(string macAddress)
        {
            MacAddress = macAddress.ToUpperInvariant();
        }

        public abstract string Type { get; }
        
        public abstract void WriteLicenseDetails(XmlTextWriter xmlTextWriter);
    }

    internal sealed class TemporaryDeviceLicense
    {
        public DateTime ExpiryDateUtc { get; private set; }
        public string MacAddress { get; private set; }
        public string UniqueIdentifier { get; private set; }
        public Guid OriginalDeviceId { get; set; }
        public string ChangesWithoutActivationToken { get; private set; }

        /// <summary>
        /// Requires a UTC-kind expiry and throws ArgumentException otherwise. Unlike
        /// TemporaryLicense, it keeps the time of day. A null token becomes empty, and
        /// OriginalDeviceId starts as Guid.Empty until it is set.
        /// </summary>
        internal TemporaryDeviceLicense(string macAddress, string uniqueDeviceId, DateTime expiryDateUtc, string changesWithoutActivationToken)
        {
            if (expiryDateUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Date must be UTC or max value", nameof(expiryDateUtc));
            }
            MacAddress = macAddress;
            this.UniqueIdentifier = uniqueDeviceId;
            ExpiryDateUtc = expiryDateUtc;
            ChangesWithoutActivationToken = changesWithoutActivationToken ?? String.Empty;
            OriginalDeviceId = Guid.Empty;
        }

        /// <summary>
        /// The token is the year index, an underscore, then today's UTC date in the invariant short
        /// date pattern. HasCurrentYearToken reads back only the part before the underscore.
        /// </summary>
        public void SetChangesWithoutActivationToken(DateTime dateActivated)
        {
            ChangesWithoutActivationToken = TemporaryLicense.CalculateYearIndex(dateActivated, DateTime.UtcNow).ToString(CultureInfo.InvariantCulture) +
                                            "_" +  DateTime.UtcNow.ToString("d", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compares calendar dates only, so the license stays valid through the whole expiry day
        /// and counts as expired from the next UTC day.
        /// </summary>
        public bool IsExpired()
        {
            return DateTime.UtcNow.Date > ExpiryDateUtc.Date;
        }

        public bool IsChangedWithoutActivation()
        {
            return !string.IsNullOrWhiteSpace(ChangesWithoutActivationToken);
        }

        public void ClearChangesWithoutActivationToken()
        {
            ChangesWithoutActivationToken = String.Empty;
        }

        /// <summary>
        /// Returns false when there is no token and true for a token without an underscore.
        /// Otherwise it is true only while the stored year index is at least the index for now, so
        /// a token stops counting once another activation anniversary passes. A non-numeric prefix
        /// makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public bool HasCurrentYearToken(DateTime dateActivated)
        {
            if (IsChangedWithoutActivation())
            {
                if (ChangesWithoutActivationToken.Contains("_"))
                {
                    var yearIndex = Convert.ToInt32(ChangesWithoutActivationToken.Split('_')[0], CultureInfo.InvariantCulture);
                    return yearIndex >= TemporaryLicense.CalculateYearIndex(dateActivated, DateTime.UtcNow);
                }

                return true;
            }
            return false;
        }
    }

    internal sealed class TemporaryLicense : LicenseBase
    {
        public DateTime ExpiryDateUtc { get; set; }
        public string ChangesWithoutActivationToken { get; private set; }

        /// <summary>
        /// Expiry must be UTC-kind and is cut to its date part. A null or whitespace token is
        /// stored as empty.
        /// </summary>
        public TemporaryLicense(string macAddress, DateTime expiryDateUtc, string replacementToken)
            : base(macAddress)
        {
            if (expiryDateUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Date must be UTC or max value", nameof(expiryDateUtc));
            }
            ExpiryDateUtc = expiryDateUtc.Date;
            ChangesWithoutActivationToken = string.IsNullOrWhiteSpace(replacementToken) ? string.Empty : replacementToken;
        }

        public override string Type => "ffac8a74-85c4-4ce9-8099-8ce7a790387d";

        public bool IsExpired()
        {
            return DateTime.UtcNow.Date > ExpiryDateUtc.Date;
        }

        public bool IsChangedWithoutActivation()
        {
            return !string.IsNullOrWhiteSpace(ChangesWithoutActivationToken);
        }

        public void ClearChangesWithoutActivationToken()
        {
            ChangesWithoutActivationToken = String.Empty;
        }

        public void SetChangesWithoutActivationToken(DateTime dateActivated)
        {
            ChangesWithoutActivationToken = CalculateYearIndex(dateActivated, DateTime.UtcNow).ToString(CultureInfo.InvariantCulture) +
                                            "_" + DateTime.UtcNow.ToString("d", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Follows the same rule as TemporaryDeviceLicense.HasCurrentYearToken.
        /// </summary>
        public bool HasCurrentYearToken(DateTime dateActivated)
        {
            if (IsChangedWithoutActivation())
            {
                if (ChangesWithoutActivationToken.Contains("_"))
                {
                    var yearIndex = Convert.ToInt32(ChangesWithoutActivationToken.Split('_')[0], CultureInfo.InvariantCulture);
                    return yearIndex >= CalculateYearIndex(dateActivated, DateTime.UtcNow);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Counts the full anniversaries of dateActivated reached by dateAsked; a dateAsked in the
        /// same or an earlier calendar year gives 0. Example: for activation on day 10 of month 6,
        /// asking one calendar year later gives 0 on day 9 of month 6, 1 on day 10 of month 6 and 1
        /// in any later month. Asking two years later, in month 3, gives 1.
        /// </summary>
        internal static int CalculateYearIndex(DateTime dateActivated, DateTime dateAsked)
        {
            var yearDiff =  dateAsked.Year - dateActivated.Year - 1;
            if (yearDiff < 0)
            {
                return 0;
            }

            var monthDiff =  dateAsked.Month - dateActivated.Month;
            if (monthDiff == 0)
            {
                var dayDiff = dateAsked.Day - dateActivated.Day;
                if (dayDiff >= 0)
                {
                    yearDiff++;
                }
            }
            else if (monthDiff > 0)
            {
                yearDiff++;                
            }

            return yearDiff;
        }

        /// <summary>
        /// Writes the expiry ticks as an invariant decimal string, turned into UTF-16 bytes and
        /// then Base64, under dlk. The token is encoded the same way under replacementToken. A null
        /// writer throws ArgumentNullException.
        /// </summary>
        public override void WriteLicenseDetails(XmlTextWriter xmlTextWriter)
        {
            if (xmlTextWriter == null)
            {
                throw new ArgumentNullException(nameof(xmlTextWriter));
            }
            var dlk = Convert.ToString(ExpiryDateUtc.Ticks, CultureInfo.InvariantCulture);
            var base64dlk = Convert.ToBase64String(Encoding.Unicode.GetBytes(dlk));
            xmlTextWriter.WriteElementString("dlk", base64dlk);

            var base64replacementToken = Convert.ToBase64String(Encoding.Unicode.GetBytes(ChangesWithoutActivationToken));
            xmlTextWriter.WriteElementString("replacementToken", base64replacementToken);
        }
    }

    internal sealed class PermanentLicense : LicenseBase
    {
        public string DeviceLicenseKey;

        public PermanentLicense(string macAddress, string deviceLicenseKey)
            : base(macAddress)
        {
            DeviceLicenseKey = deviceLicenseKey;
        }

        public override string Type => "ffac8a74-85c4-4ce9-8f99-8ce7a790387d";

        /// <summary>
        /// Writes the stored key string unencoded under dlk, with no token element.
        /// </summary>
        public override void WriteLicenseDetails(XmlTextWriter xmlTextWriter)
        {
            if (xmlTextWriter == null)
            {
                throw new ArgumentNullException(nameof(xmlTextWriter));
            }

            xmlTextWriter.WriteElementString("dlk", DeviceLicenseKey);
        }
    }
}
