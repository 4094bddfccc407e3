using System;
using System.Text.RegularExpressions;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// Class to hold auto detection parameters for a driver.
	/// </summary>
    public class DriverAutoDetectSettings
    {
        private readonly DriverActivationInformation _autodetection;
        private readonly string _defaultloginname;
        private readonly string _defaultloginpassword;
        private readonly string[] _macaddressidentifiers;

        /// <summary>
        /// Creates a new DriverAutoDetectionSettings class
        /// </summary>
        /// <param name="activation">The driver activation information</param>
        /// <param name="defaultLogOnName">The default logon name</param>
        /// <param name="defaultLogOnPassword">The default logon password</param>
        /// <param name="macAddressIdentifiers">The default mac address identifiers</param>
        public DriverAutoDetectSettings(DriverActivationInformation activation, string defaultLogOnName, string defaultLogOnPassword, string[] macAddressIdentifiers)
        {
            _autodetection = activation;
            _defaultloginname = defaultLogOnName;
            _defaultloginpassword = defaultLogOnPassword;
            _macaddressidentifiers = macAddressIdentifiers;
        }

        /// <summary>
        /// DriverActivation information
        /// </summary>
        public DriverActivationInformation DriverActivation
        {
            get { return _autodetection; }
        }

        /// <summary>
        /// Default log on name
        /// </summary>
        public string DefaultLogOnName
        {
            get { return _defaultloginname; }
        }

        /// <summary>
        /// Default log on password
        /// </summary>
        public string DefaultLogOnPassword
        {
            get { return _defaultloginpassword; }
        }

        /// <summary>
        /// MAC address identifiers
        /// </summary>
        public string[] MacAddressIdentifiers
        {
            get { return _macaddressidentifiers; }
        }

        /// <summary>
        /// Matches the MAC address identifiers against the MAC address.
        /// </summary>
        /// <param name="macAddress">MAC address</param>
        /// <returns>True if MAC address matches one of the identifiers.</returns>
        public bool MacAddressHasSameMacAddressIdentifier(string macAddress)
        {
            try
            {
                // With a null or empty identifier list no address can match, so this returns
                // before running any regex.
                if (_macaddressidentifiers == null || _macaddressidentifiers.Length == 0)
                {
                    return false;
                }

                // This matches three hex pairs, which may be joined by one optional separator that
                // is not a hex digit. "00:1A:2B", "00-1a-2b" and "001A2B" all match with groups
                // 00, 1A, 2B. Only the first such run in the string is used, which is the vendor
                // prefix when the full address is given.
                const string pattern = @"([0-9A-F]{2})[^0-9A-F]?([0-9A-F]{2})[^0-9A-F]?([0-9A-F]{2})";
                Match mac = Regex.Match(macAddress, pattern, RegexOptions.IgnoreCase);

                if (!mac.Success)
                {
                    return false;
                }

                foreach (string macAddressIdentifier in _macaddressidentifiers)
                {
                    // Identifiers that do not parse are skipped, so one bad entry does not stop
                    // the others from matching.
                    Match macId = Regex.Match(macAddressIdentifier, pattern, RegexOptions.IgnoreCase);
                    if (macId.Success)
                    {
                        // Each pair is compared without regard to case, so "0a" matches "0A".
                        if (string.Equals(macId.Groups[1].Value, mac.Groups[1].Value, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(macId.Groups[2].Value, mac.Groups[2].Value, StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(macId.Groups[3].Value, mac.Groups[3].Value, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (OutOfMemoryException)
            {
                // Because it is highly unlikely that we can continue when this exception happens.
                throw;
            }
            catch
            {
                // Any other failure, for example a null macAddress reaching Regex.Match, is
                // reported as no match rather than thrown.
                return false;
            }
        }
    }
}
