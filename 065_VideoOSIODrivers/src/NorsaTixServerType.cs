/*
 * Checks a server type code and product version string before the server is used, reporting the
 * outcome as a bool plus an out message and error code. The server type must parse as an integer
 * and match one of the listed codes, and the major version is the leading digits before the first
 * dot. With checkVersion set, every listed type needs a major version of at least 6.
 */
namespace VideoOS.IO.Drivers
{
    #region Using Directives
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    #endregion

    internal class NorsaTixServerType
    {
        /// <summary>
        /// Server type codes accepted by Init; anything else is reported as ServerTypeUnknown.
        /// </summary>
        public const int XPCO = 600;
        public const int XPET = 500;
        public const int XPPp = 480;
        public const int XPEXp = 460;
        public const int XPESp = 440;
        public const int XPLA = 422;
        public const int XPLL = 421;

        private const int _xpcoVersion = 6;
        private const int _xpexVersion = 6;


        /// <summary>
        /// Values returned through errorCode.
        /// </summary>
        public const int NoError = 0;
        public const int ServerTypeUnknown = 1;
        public const int ProductVersionUnknown = 2;
        public const int ProductVersionNotSupported = 3;
        public const int ServerNotIdentified = 4;
        /// <summary>
        /// Holds the parsed server type; it is set even when Init later fails.
        /// </summary>
        private int _serverType;

        /// <summary>
        /// For example, "500" with "5.2" and checkVersion set gives major 5, which is below 6, so
        /// the result is ProductVersionNotSupported. "600" with "6" fails the dot pattern and gives
        /// ProductVersionUnknown. Without checkVersion, any recognised type with a parsable version
        /// passes.
        /// </summary>
        public bool Init(string serverType, string productVersion, bool checkVersion, out string errorMessage, out int errorCode)
        {
            if (!int.TryParse(serverType, out _serverType))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
                errorCode = ServerTypeUnknown;
                return false;
            }

            var match = Regex.Match(productVersion, @"^(\d+)\.");
            var major = 0;
            int requiredMajor = 0;
            if (match.Success)
            {
                major = Convert.ToInt32(match.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown product version. Version: {0}.", productVersion);
                errorCode = ProductVersionUnknown;
                return false;
            }

            switch (_serverType)
            {
                case XPCO:
                    requiredMajor = _xpcoVersion;
                    break;
                case XPET:
                    requiredMajor = _xpexVersion;
                    break;
                case XPPp:
                    requiredMajor = _xpexVersion;
                    break;
                case XPEXp:
                    requiredMajor = _xpexVersion;
                    break;
                case XPLA:
                    requiredMajor = _xpexVersion;
                    break;
                case XPLL:
                    requiredMajor = _xpexVersion;
                    break;

                default:
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
                    errorCode = ServerTypeUnknown;
                    return false;
            }

            if (checkVersion && major < requiredMajor)
            {
                errorMessage = "This version is not supported.";
                errorCode = ProductVersionNotSupported;
                return false;
            }

            errorMessage = string.Empty;
            errorCode = NoError;
            return true;
        }
    }
}
