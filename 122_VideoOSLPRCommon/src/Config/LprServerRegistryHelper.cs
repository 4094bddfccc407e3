/*
 * Reads and writes LPR server settings under one HKLM key and caches each value after its first
 * successful read. CurrentRegistryView picks the 32-bit or 64-bit registry view once, and every
 * read, write and delete except Language opens the base key through it. ServerUri falls back to
 * the local host name when no address is stored, and ServerHostUri replaces a loopback host with
 * the machine name. CleanCache clears the cached values, so the next reads and the view choice go
 * back to the registry.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace VideoOS.LPR.Common.Config
{
    public class LprServerRegistryHelper : ILprServerRegistryHelper
    {
        private const string DefaultLanguage = "en-US";
        private const string RegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calbevia\MeltaLio LPR Server";
        private const string DefaultRegistryRelativePath = @"SOFTWARE\Calbevia\MeltaLio LPR Server";
        private const string ServerAddressRegistryKeyName = @"VMSServerAddress";
        private const string InstallDirRegistryKeyName = @"InstallDir";
        private const string ServiceInstanceRegistryKeyName = @"ServiceInstance";
        private Uri _serverUri;
        /// <summary>
        /// Static, so the instance id is shared by every helper in the process, and CleanCache
        /// leaves it untouched.
        /// </summary>
        private static string _lprServerId;
        private string _installDir;
        private string _language;
        private readonly ILogger _log;
        /// <summary>
        /// Null until first detection. CleanCache resets it so the view is probed again.
        /// </summary>
        private RegistryView? _currentRegistryView;

        private RegistryView CurrentRegistryView
        {
            get
            {
                if (_currentRegistryView == null)
                {
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    using (RegistryKey localKey32 = localKey.OpenSubKey(DefaultRegistryRelativePath))
                    {
                        // The 32-bit view wins whenever the key exists there. Otherwise the 64-bit
                        // view is chosen without checking that the key exists in it.
                        _currentRegistryView = localKey32 != null ? RegistryView.Registry32 : RegistryView.Registry64;
                    }    
                }

                return _currentRegistryView.Value;
            }
        }

        public LprServerRegistryHelper(ILogger log)
        {
            _log = log;
            // Reads the id only when none is cached yet. An empty cached string goes through
            // ServerInstanceId, which returns it unchanged because it is not null.
            if (string.IsNullOrEmpty(_lprServerId))
            {
                _lprServerId = ServerInstanceId;
            }
        }

        public Uri ServerUri
        {
            get
            {
                if (_serverUri != null)
                {
                    return _serverUri;
                }

                string serverAddress = null;

                try
                {
                    using(RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                    {
                        _log.LogInformation(localKey.ToString());

                        using (RegistryKey key = localKey.OpenSubKey(DefaultRegistryRelativePath))
                        {
                            _log.LogInformation(key.ToString());

                            if (key == null)
                                return null;

                            serverAddress = key.GetValue(ServerAddressRegistryKeyName) as string;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.LogError("ERROR: " + ex.Message);
                }
                finally
                {

                    if (string.IsNullOrWhiteSpace(serverAddress))
                    {
                        _log.LogInformation("Server Address was empty. Getting local machine address");
                        serverAddress = new UriBuilder(Uri.UriSchemeHttp, System.Net.Dns.GetHostEntry("").HostName, 80).Uri.AbsoluteUri;
                    }
                }

                try
                {
                    _serverUri = new Uri(serverAddress);
                }
                catch (UriFormatException e)
                {
                    // ReSharper disable once LocalizableElement
                    _log.LogWarning("Warning:\u00A0" + e.Message);
                    _serverUri = new UriBuilder(Uri.UriSchemeHttp, serverAddress, 80).Uri;
                }

                return _serverUri;
            }
            set
            {
                // Uri's == compares values, so assigning null or an equal URI changes nothing.
                if (value == null || value == _serverUri) return;

                _serverUri = value;
            }
        }

        public Uri ServerHostUri
        {
            // Computed on every call from ServerUri, so it reflects a later ServerUri change.
            get { return GetUriFromRegistryString(ServerUri); }
        }

        public string InstallDir
        {
            get
            {
                if (_installDir != null)
                {
                    return _installDir;
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                using (RegistryKey key = localKey.OpenSubKey(DefaultRegistryRelativePath))
                {
                    // A missing key returns null without caching it, so the next call looks again.
                    if (key == null)
                        return null;

                    _installDir = key.GetValue(InstallDirRegistryKeyName) as string;

                    return _installDir;
                }
            }
        }

        public string ServerInstanceId
        {
            get
            {
                if (_lprServerId != null)
                {
                    return _lprServerId;
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                using (RegistryKey key = localKey.OpenSubKey(DefaultRegistryRelativePath))
                {
                    if (key == null)
                    {
                        return null;
                    }

                    // Caches whatever the value holds. A missing value leaves null, which is read
                    // again next time.
                    _lprServerId = key.GetValue(ServiceInstanceRegistryKeyName) as string;
                    return _lprServerId;
                }
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                // The cache is updated before the write, so the new id is returned even if the key
                // cannot be created.
                _lprServerId = value;

                // Writes to the same view as the reads, which follow CurrentRegistryView.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                using (RegistryKey key = localKey.CreateSubKey(DefaultRegistryRelativePath))
                {
                    if (key == null)
                    {
                        return;
                    }

                    key.SetValue(ServiceInstanceRegistryKeyName, _lprServerId);
                }
            }
        }

        public string Language
        {
            get
            {
                if (_language != null)
                {
                    return _language;
                }

                try
                {
                    // Registry.GetValue opens the full path in the process's default view, not
                    // CurrentRegistryView. It returns null when the key is missing and the default
                    // when only the value is missing, and both cases end as en-US.
                    _language = Microsoft.Win32.Registry.GetValue(RegistryPath, "Language", DefaultLanguage) as string ?? DefaultLanguage;
                }
                catch (Exception e) when (e is UnauthorizedAccessException || e is System.Security.SecurityException || e is System.IO.IOException)
                {
                    _log.LogError("Error when accessing language value in registry: " + e.Message);
                    _language = DefaultLanguage;
                }

                return _language;
            }
        }

        public bool SetServerUriInRegistry(Uri uri)
        {
            // The setter ignores null, so for a null uri the previously cached address is written
            // instead.
            ServerUri = uri;

            try
            {
                // Stored through the Uri's string form, and written under the key in
                // CurrentRegistryView, the same view the reads use.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                using (RegistryKey key = localKey.CreateSubKey(DefaultRegistryRelativePath))
                {
                    if (key == null)
                    {
                        return false;
                    }

                    key.SetValue(ServerAddressRegistryKeyName, _serverUri);
                }
                // True only after the value was written. A key that cannot be opened or created,
                // or an access or IO error, gives false.
                return true;
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is System.Security.SecurityException || e is System.IO.IOException)
            {
                _log.LogError("Error when saving server uri value in registry: " + e.Message);
            }

            return false;
        }

        public void DeleteDefaultRegistryKey()
        {
            try
            {
                // Removes the key in CurrentRegistryView, and access and IO errors are logged and
                // swallowed.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, CurrentRegistryView))
                {
                    localKey.DeleteSubKey(DefaultRegistryRelativePath);
                }
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is System.Security.SecurityException || e is System.IO.IOException)
            {
                _log.LogError("Error when deleting default key in registry: " + e.Message);
            }
        }

        private Uri GetUriFromRegistryString(Uri uri)
        {
            // Matches loopback hosts by their text form, with IPv6 hosts compared in brackets as
            // Uri.Host returns them. Any other host is returned unchanged.
            if (!(uri.HostNameType == UriHostNameType.Dns && uri.Host == "localhost") &&
                !(uri.HostNameType == UriHostNameType.IPv4 && uri.Host == "127.0.0.1") &&
                !(uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[::1]") &&
                !(uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[0000:0000:0000:0000:0000:0000:0000:0001]"))
            {
                return uri;
            }

            return new UriBuilder(uri)
            {
                Host = System.Net.Dns.GetHostName()
            }.Uri;
        }

        public void CleanCache()
        {
            // Clearing the view means the next read probes again which view holds the key before
            // any value is fetched.
            _currentRegistryView = null;
            _language = null;
            _serverUri = null;
            _installDir = null;
        }
    }
}
