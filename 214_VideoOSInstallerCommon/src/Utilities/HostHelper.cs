using System;

namespace VideoOS.Installer.Common.Utilities
{
    public static class HostHelper
    {
        /// <summary>
        /// Validate the format of the input string means scheme://host:port, and
        /// if the port number is missed in address, the port will be set to default value automatically.
        /// </summary>
        /// <param name="address"><see cref="Uri.OriginalString"/></param>
        /// <param name="validatedAddress">The real value after validation.</param>
        /// <returns><c>true</c> if the address is valid.</returns>
        public static bool ValidateAddress(string address, out Uri validatedAddress)
        {
            validatedAddress = null;
            // The scheme check runs before parsing, so a relative string or an address with any
            // other scheme fails here without ever being parsed.
            if (string.IsNullOrEmpty(address) || (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                                                  !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                return false;

            if (!Uri.TryCreate(address, UriKind.Absolute, out Uri uri) || uri == null)
                return false;

            validatedAddress = uri;
            return string.IsNullOrEmpty(uri.LocalPath) || uri.LocalPath == "/";
        }
    }
}
