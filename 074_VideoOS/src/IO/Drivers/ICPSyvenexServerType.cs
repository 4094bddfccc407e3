/*
 * Validates a server type and product version pair reported by a server. Init parses the type as
 * an integer in 1..99 and requires the version to begin with digits followed by a dot. It can also
 * reject a major version below 1. On failure it returns false with a message and one of the
 * error-code constants.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.IO.Drivers
{
    internal class ICPSyvenexServerType
    {

		public const int SyvenexProductMin = 1;
		public const int SyvenexProductMax = 99;

		public const int NoError = 0;
		public const int ServerTypeUnknown = 1;
		public const int ProductVersionUnknown = 2;
		public const int ProductVersionNotSupported = 3;
        public const int ServerNotIdentified = 4;
        private const int _SyvenexVersion = 1;

        private int _serverType;

		public bool Init(string serverType, string productVersion, bool checkVersion, out string errorMessage, out int errorCode)
		{
		    // TryParse writes straight into the field, which becomes 0 on failure, so "abc" fails
		    // here with ServerTypeUnknown.
		    if (false == int.TryParse(serverType, out _serverType))
			{
				errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
				errorCode = ServerTypeUnknown;
				return false;
			}

			// Only the leading major number is used: "2.5.1" gives 2, while "2" or "v2.0" fails.
			Match match = Regex.Match(productVersion, @"^(\d+)\.");
			int productMajor = 0;
			int productType = 0;
			if ( match.Success )
			{
				productMajor = System.Convert.ToInt32(match.Groups[1].Value, CultureInfo.InvariantCulture);
			}
			else
			{
				errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown product version. Version: {0}.", productVersion);
				errorCode = ProductVersionUnknown;
				return false;
			}

			// The range is checked only after the version, so "500" with a bad version reports
			// ProductVersionUnknown rather than ServerTypeUnknown.
			if ((SyvenexProductMin <= _serverType) && (_serverType <= SyvenexProductMax))
			{
				productType = _SyvenexVersion;
			}
			else
			{
				errorMessage = string.Format(CultureInfo.InvariantCulture, "Unknown server type. Server type: {0}.", serverType);
				errorCode = ServerTypeUnknown;
				return false;
			}

			if (checkVersion)
			{
				// productType is always 1 at this point, so a version such as "0.9" is the only
				// kind rejected.
				if (productMajor < productType)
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

    }
}
