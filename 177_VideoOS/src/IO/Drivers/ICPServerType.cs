/*
 * Validates a recorder's server type code and product version string, then answers which feature
 * groups that server type offers. Init must run first, because the capability checks read the type
 * code it stores. A failed parse leaves that code at zero, so every type-dependent check then
 * answers false.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.IO.Drivers
{
    internal class ICPServerType
    {
        /// <summary>
        /// Xpgo has no case in Init, so type code 100 parses but is reported as ServerTypeUnknown.
        /// </summary>
        public const int Xpgo = 100;
        public const int Xpes = 200;
        public const int Xpex = 250;
        public const int Xpp = 300;
        public const int Xpe = 400;

        /// <summary>
        /// Error codes that Init returns through its errorCode out parameter.
        /// </summary>
        public const int NoError = 0;
        public const int ServerTypeUnknown = 1;
        public const int ProductVersionUnknown = 2;
        public const int ProductVersionNotSupported = 3;
        public const int ServerNotIdentified = 4;

        /// <summary>
        /// Lowest main product version accepted for each server type when Init is asked to check
        /// versions.
        /// </summary>
        private const int _xpesVersion = 2;
        private const int _xpexVersion = 1;
        private const int _xppVersion = 8;
        private const int _xpeVersion = 8;

        private int _serverType;

        public bool Init(string serverType, string productVersion, bool checkVersion, out string errorMessage, out int errorCode)
        {
            // The type is parsed before the version, so a non-numeric type reports
            // ServerTypeUnknown even when the version is also unreadable.
            if (!int.TryParse(serverType, out _serverType))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
                errorCode = ServerTypeUnknown;
                return false;
            }

            // Takes the digits before the first dot, so "8.1.2" gives 8. A version without a dot,
            // such as "8", fails to match and is reported as ProductVersionUnknown.
            var versionMatch = System.Text.RegularExpressions.Regex.Match(productVersion, @"^(\d+)\.");
            int productMainVersion = 0;
            int requiredMainVersion = 0;
            if (versionMatch.Success)
            {
                productMainVersion = Convert.ToInt32(versionMatch.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown product version. Version: {0}.", productVersion);
                errorCode = ProductVersionUnknown;
                return false;                
            }

            // Only the four listed codes pass. Any other number, even with a readable version,
            // ends as ServerTypeUnknown.
            switch (_serverType)
            {
                case ICPServerType.Xpes:
                    requiredMainVersion = _xpesVersion;
                    break;
                case ICPServerType.Xpex:
                    requiredMainVersion = _xpexVersion;
                    break;
                case ICPServerType.Xpp:
                    requiredMainVersion = _xppVersion;
                    break;
                case ICPServerType.Xpe:
                    requiredMainVersion = _xpeVersion;
                    break;
                default:
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
                    errorCode = ServerTypeUnknown;
                    return false;
            }

            // Example: type "300" with version "7.5" needs 8, so 7 < 8 returns
            // ProductVersionNotSupported. With checkVersion false the same input succeeds.
            if (checkVersion)
            {
                if (productMainVersion < requiredMainVersion)
                {
                    errorMessage = "This version is not supported.";
                    errorCode = ProductVersionNotSupported;
                    return false;
                }
            }
            errorMessage = string.Empty;
            errorCode = NoError;
            return true;
        }

        /// <summary>
        /// Cameras and audio inputs are reported for every type, even before Init. The remaining
        /// checks depend on the stored type code.
        /// </summary>
        public bool AreCamerasSupported()
        {
            return true;
        }
        public bool AreAudioInputsSupported()
        {
            return true;
        }
        public bool AreAudioOutputsSupported()
        {
            return _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
        public bool AreInputsSupported()
        {
            return _serverType == ICPServerType.Xpex || _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
        public bool AreOutputsSupported()
        {
            return _serverType == ICPServerType.Xpex || _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
        public bool AreMotionEventsSupported()
        {
            return _serverType == ICPServerType.Xpex || _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
        public bool AreManualEventsSupported()
        {
            return _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
        public bool AreCentralSupported()
        {
            return _serverType == ICPServerType.Xpex || _serverType == ICPServerType.Xpp || _serverType == ICPServerType.Xpe;
        }
    }
}
