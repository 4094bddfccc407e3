/*
 * Turns a list of ACProperty key/value pairs into checked connection settings: it parses the port,
 * validates the address, builds an http base Uri and reads the user name and password. TryCreate
 * returns a validation result naming the key that failed, and sets systemConfig to null in that
 * case. The constructor is private, so TryCreate is the only way to get an instance.
 * IsValidAddress sorts the host by Uri.CheckHostName and passes DNS names on to IsDomain for label
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    internal class SystemConfig
    {
        internal Uri BaseUri { get; private set; }
        internal string UserName { get; private set; }
        internal string Password { get; private set; }

        private SystemConfig(Uri baseUri, string userName, string password)
        {
            BaseUri = baseUri;
            UserName = userName;
            Password = password;
        }

        internal static ACPropertyValidationResult TryCreate(IEnumerable<ACProperty> properties, out SystemConfig systemConfig)
        {
            // If the key is missing, FirstOrDefault gives null and TryParse fails, so the port is
            // reported invalid. With duplicate keys the first one wins. ushort limits the port to
            // 0–65535, so "70000" is rejected.
            var portString = properties.Where(p => p.Key == PropertyKeys.Port).Select(p => p.Value).FirstOrDefault();
            ushort port;
            if (!ushort.TryParse(portString, out port))
            {
                systemConfig = null;
                return new ACPropertyValidationResult(PropertyKeys.Port, StringResources.InvalidPort);
            }

            Uri baseUri;
            var address = properties.Where(p => p.Key == PropertyKeys.Address).Select(p => p.Value).FirstOrDefault();
            // UriBuilder can still throw UriFormatException for an address that passed the checks,
            // and the catch turns that into the same invalid-address result.
            try
            {
                if (!IsValidAddress(address))
                {
                    systemConfig = null;
                    return new ACPropertyValidationResult(PropertyKeys.Address, StringResources.InvalidAddress);
                }
                else
                {
                    baseUri = new UriBuilder("http", address, port).Uri;
                }
            }
            catch (UriFormatException)
            {
                systemConfig = null;
                return new ACPropertyValidationResult(PropertyKeys.Address, StringResources.InvalidAddress);
            }

            // User and password are not validated and are null when their keys are absent.
            var userName = properties.Where(p => p.Key == PropertyKeys.User).Select(p => p.Value).FirstOrDefault();
            var password = properties.Where(p => p.Key == PropertyKeys.Pass).Select(p => p.Value).FirstOrDefault();

            systemConfig = new SystemConfig(baseUri, userName, password);

            return new ACPropertyValidationResult();
        }

        /// <summary>
        /// A null address is classified as Unknown and falls to the default case, returning false.
        /// For IPv4 the extra split requires exactly four dot-separated parts.
        /// </summary>
        private static bool IsValidAddress(string address)
        {
            var type = Uri.CheckHostName(address);

            switch (type)
            {
                case UriHostNameType.IPv4:
                    return address.Split('.').Length == 4;
                case UriHostNameType.IPv6:
                    return true;
                case UriHostNameType.Dns:
                    return IsDomain(address);
                default:
                    return false;
            }
        }

        private static bool IsDomain(string address)
        {
            // The check rejects names whose last label is all digits, such as "host.123".
            var hostParts = address.Split('.');

            //The part after the last dot must not be entirely numeric
            if (hostParts.Length == 0 || hostParts[hostParts.Length - 1].Trim('0', '1', '2', '3', '4', '5', '6', '7', '8', '9') == string.Empty)
                return false;

            // Each label is lower-cased and then trimmed of allowed characters from both ends.
            // Anything left means a character outside letters, digits and dash, so "my_host"
            // leaves "_" and is rejected, while upper case such as "MyHost" passes.
            var validLetters = new[] { '-', 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            foreach (var part in hostParts)
            {
                //The domains must not be empty or too long
                if (part.Length == 0 || part.Length > 63) 
                    return false;

                //The dash must not be at the start or end of a part.
                if (part.StartsWith("-") || part.EndsWith("-") || part.ToLowerInvariant().Trim(validLetters) != string.Empty) 
                    return false;
            }

            return true;
        }
    }
}
