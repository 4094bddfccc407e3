namespace VideoOS.Common.Utilities.Network
{
    using System;

    /// <summary>
    /// Provides help for validation of different network addresses. 
    /// </summary>
    public class AddressValidation
    {
        /// <summary>
        /// Validates an Internet address.
        /// </summary>
        /// <param name="address">Address to validate.</param>
        /// <returns>True if correct, false otherwise.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static bool ValidateWebAddress(string address)
        {
            return ValidateWebAddress(address, true);
        }

        /// <summary>
        /// Validates an Internet address.
        /// </summary>
        /// <param name="address">Address to validate.</param>
        /// <param name="allowHttps">Can be used to prevent HTTPS web addresses.</param>
        /// <returns>True if correct, false otherwise.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static bool ValidateWebAddress(string address, bool allowHttps)
        {
            // Null and empty input throw rather than return false.
            if (address == null)
                throw new ArgumentNullException("address");

            if (address.Length == 0)
                throw new ArgumentException("address");

            Uri uri;

            // Relative addresses are rejected.
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                return false;
            }

            if (!string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) &&
                (!string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) || !allowHttps))
            {
                return false;
            }

            return true;
        }
    }
}
