/*
 * Reads and rewrites the HTTP.sys SSL certificate bindings and URL reservations for the recorder
 * API, which listens on a run of consecutive ports starting at the web API port, one port per
 * instance. The constructor takes a snapshot of the matching SSL bindings and derives the starting
 * encryption flag and certificate hash from it, falling back to a hash remembered in the registry.
 * The property setters only record that something changed. SaveSettings then deletes every binding
 * in the snapshot and re-creates bindings and reservations for each instance, while DeleteSettings
 * removes them. Failures from HTTP.sys or the account lookup surface as ChangeEncryptionException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using VideoOS.Utilities.Security;
using VideoOS.Common.Integration.StringByteExtensions;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Common.Integration
{
    public class HttpSysSettings
    {
        /// <summary>
        /// Filled once in the constructor and never refreshed, so SaveSettings and DeleteSettings
        /// delete exactly these entries and no binding added after construction.
        /// </summary>
        private readonly List<ISslConfiguration> _recorderApiSslConfigurations;
        private readonly ushort _webApiPort;
        private readonly int _instancesCount;
        /// <summary>
        /// Set by any property setter that changes a value; while it is false, SaveSettings leaves
        /// HTTP.sys untouched.
        /// </summary>
        private bool _modified;
        private bool _encryptionEnabled;
        private byte[] _certificateHash;
        private SecurityIdentifier _serviceUserSid;

        public bool EncryptionEnabled
        {
            get => _encryptionEnabled;
            set
            {
                if (value != _encryptionEnabled)
                {
                    _encryptionEnabled = value;
                    _modified = true;
                }
            }
        }

        public byte[] CertificateHash
        {
            get => _certificateHash;
            set
            {
                // This compares array references, not contents, so assigning a new array holding
                // the same bytes still marks the settings as modified.
                if (_certificateHash != value)
                {
                    _certificateHash = value;
                    _modified = true;
                }
            }
        }

        /// <summary>
        /// When this is left null, SaveSettings and DeleteSettings look up the log-on account of
        /// each recorder service instance instead.
        /// </summary>
        public SecurityIdentifier ServiceUserSid
        {
            get => _serviceUserSid;
            set
            {
                if (_serviceUserSid != value)
                {
                    _serviceUserSid = value;
                    _modified = true;
                }
            }
        }

        public HttpSysSettings(ushort webApiPort, int instancesCount)
        {
            _webApiPort = webApiPort;
            _instancesCount = instancesCount;

            // Example: web API port 8000 with 3 instances gives ports 8000, 8001 and 8002.
            var instancePorts = new List<int>();
            for (int i = 0; i < instancesCount; i++)
            {
                instancePorts.Add(_webApiPort + i);
            }
            using (IHttpSysConfig httpSysConfig = HttpConfigFactory.Instance.CreateConfig())
            {
                // Keeps bindings on any instance port, plus any binding owned by the recorder API
                // application id whatever its port, so such bindings on ports outside the range
                // are also deleted on save.
                _recorderApiSslConfigurations = httpSysConfig.ReadSslConfigurations().Where(c => instancePorts.Contains(c.Port) ||
                                                                c.ApplicationId == WellKnownAppIds.RecorderApiService).ToList();
            }
            // Prefers the binding on the base port for all addresses and otherwise takes any
            // binding on the base port; only the base port decides whether encryption starts out
            // as enabled.
            ISslConfiguration recorderApiSslConfiguration = _recorderApiSslConfigurations.FirstOrDefault(c => c.Port == _webApiPort && c.Address == IPAddress.Any) ??
                                                            _recorderApiSslConfigurations.FirstOrDefault(c => c.Port == _webApiPort);

            _encryptionEnabled = recorderApiSslConfiguration != null;
            // With no binding, the hash comes from the registry, which yields an empty array when
            // the value is absent or cannot be read.
            _certificateHash = recorderApiSslConfiguration != null ? recorderApiSslConfiguration.GetCertificateHash() : ReadMRUWebApiSelectedCertificateHash();
        }

        public void SaveSettings()
        {
            if (_modified)
            {
                using (IHttpSysConfig httpSysConfig = HttpConfigFactory.Instance.CreateConfig())
                {
                    // All bindings in the snapshot are removed before any are created, so turning
                    // encryption off simply means that none are re-created in the loop below.
                    foreach (ISslConfiguration sslConfiguration in _recorderApiSslConfigurations)
                    {
                        try
                        {
                            httpSysConfig.DeleteSslConfiguration(sslConfiguration);
                        }
                        catch (System.ComponentModel.Win32Exception win32Exception)
                        {
                            // No need to log as this is expected to happen on Windows XP
                            throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.DeleteSslConfigurationFailed, win32Exception);
                        }
                    }
                    for (int instanceNumber = 0; instanceNumber < _instancesCount; instanceNumber++)
                    {
                        // The sum is computed as an int and then narrowed, so a sum above 65535
                        // wraps around.
                        ushort currentPort = (ushort)(_webApiPort + instanceNumber);

                        if (EncryptionEnabled)
                        {
                            // Binds the certificate with the given hash from the personal (My)
                            // store to this port on all addresses, under the recorder API
                            // application id.
                            ISslConfiguration sslConfiguration = CreateDefaultConfigFromCertificate(IPAddress.Any,
                                                                                                    currentPort,
                                                                                                    WellKnownAppIds.RecorderApiService,
                                                                                                    StoreName.My,
                                                                                                    CertificateHash);
                            // Throwing here leaves the old bindings already deleted and the
                            // instances handled earlier in the loop already applied.
                            if (sslConfiguration == null)
                            {
                                throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.CreateDefaultConfigFromCertificateFailed);
                            }
                            try
                            {
                                httpSysConfig.EnforceSslConfiguration(sslConfiguration);
                            }
                            catch (System.ComponentModel.Win32Exception win32Exception)
                            {
                                // No need to log as this is expected to happen on Windows XP
                                throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.EnforceSslConfigurationFailed, win32Exception);
                            }
                        }

                        // An explicit SID applies to every instance; otherwise each instance's own
                        // service account is resolved, so instances can run under different
                        // accounts.
                        var sid = ServiceUserSid;
                        if (sid == null)
                        {
                            try
                            {
                                sid = FindRecorderServiceUser(instanceNumber);
                            }
                            catch (System.Exception ex)
                            {
                                throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.FindServiceUserFailed, ex);
                            }

                            if (sid == null)
                            {
                                throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.FindServiceUserSidFailed);
                            }
                        }

                        try
                        {
                            // The reservation scheme follows the encryption flag, giving an https
                            // or http strong-wildcard prefix on the root path of this port.
                            var prefix = UrlPrefix.CreateStrongWildcard(EncryptionEnabled ? UrlScheme.Https : UrlScheme.Http, currentPort, "/");
                            var accessControl = new UrlReservationAccessControlEntry(sid, true, false);
                            httpSysConfig.EnforceUrlReservation(prefix, new[] { accessControl });
                        }
                        catch (System.ComponentModel.Win32Exception win32Exception)
                        {
                            // No need to log as this is expected to happen on Windows XP
                            throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.EnforceUrlReservationFailed, win32Exception);
                        }
                    }

                    // The hash is remembered even when encryption is off, so the constructor can
                    // fall back to it later when no binding exists.
                    if (CertificateHash != null)
                    {
                        WriteMRUWebApiSelectedCertificateHash(CertificateHash.AsString());
                    }
                }
            }
            // This is reset even when nothing was saved. An exception above skips it, so the flag
            // stays true and a later SaveSettings applies the changes again.
            _modified = false;
        }

        /// <summary>
        /// Runs regardless of the modified flag, and it removes the bindings from the constructor's
        /// snapshot together with the reservations of every instance.
        /// </summary>
        public void DeleteSettings()
        {
            using (IHttpSysConfig httpSysConfig = HttpConfigFactory.Instance.CreateConfig())
            {
                foreach (ISslConfiguration sslConfiguration in _recorderApiSslConfigurations)
                {
                    try
                    {
                        httpSysConfig.DeleteSslConfiguration(sslConfiguration);
                    }
                    catch (System.ComponentModel.Win32Exception win32Exception)
                    {
                        // No need to log as this is expected to happen on Windows XP
                        throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.DeleteSslConfigurationFailed, win32Exception);
                    }
                }
                for (int instanceNumber = 0; instanceNumber < _instancesCount; instanceNumber++)
                {
                    ushort currentPort = (ushort)(_webApiPort + instanceNumber);

                    var sid = ServiceUserSid;
                    if (sid == null)
                    {
                        try
                        {
                            sid = FindRecorderServiceUser(instanceNumber);
                        }
                        catch (System.Exception ex)
                        {
                            throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.FindServiceUserFailed, ex);
                        }

                        if (sid == null)
                        {
                            throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.FindServiceUserSidFailed);
                        }
                    }

                    try
                    {
                        // Only the reservation for the scheme matching the current
                        // EncryptionEnabled value is deleted.
                        var prefix = UrlPrefix.CreateStrongWildcard(EncryptionEnabled ? UrlScheme.Https : UrlScheme.Http, currentPort, "/");
                        httpSysConfig.DeleteUrlReservation(prefix);
                    }
                    catch (System.ComponentModel.Win32Exception win32Exception)
                    {
                        // No need to log as this is expected to happen on Windows XP
                        throw new ChangeEncryptionException(Properties.ChangeEncryptionTextResources.EnforceUrlReservationFailed, win32Exception);
                    }
                }
            }
            _modified = false;
        }

        /// <summary>
        /// The factory takes the hash as an uppercase hex string; a null hash makes AsString throw
        /// ArgumentNullException.
        /// </summary>
        private static ISslConfiguration CreateDefaultConfigFromCertificate(IPAddress address, ushort port, System.Guid applicationId, StoreName certificateStore, byte[] certificateHash)
        {
            string certHashString = certificateHash.AsString();
            return SslConfigurationFactory.Instance.GetDefaultConfigurationFromCertificate(address, port, applicationId, certificateStore, certHashString);
        }

        /// <summary>
        /// Instance 0 uses the bare service name and instance 2 uses the name followed by " 2".
        /// Returns null when the service has no log-on user; an account that cannot be mapped makes
        /// Translate throw, which callers wrap as FindServiceUserFailed.
        /// </summary>
        private static SecurityIdentifier FindRecorderServiceUser(int instanceNumber)
        {
            var serviceName = instanceNumber == 0 ? OemResources.Instance.Recorder.ServiceName : $"{OemResources.Instance.Recorder.ServiceName} {instanceNumber.ToString(CultureInfo.InvariantCulture)}";
            var userName = Account.GetServiceLogOnUser(serviceName);
            if (userName != null)
            {
                return new NTAccount(userName).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
            }
            return null;
        }

        private static byte[] ReadMRUWebApiSelectedCertificateHash()
        {
            string mruWebApiSelectedCertificateString;
            try
            {
                // GetValue returns null when the key is missing and the "" default when the value
                // is missing, and the as cast also gives null for a value that is not a string;
                // all three become an empty array below.
                mruWebApiSelectedCertificateString = Microsoft.Win32.Registry.GetValue(OemResources.Instance.Recorder.LocalMachineApplicationRegistryKeyName, "MRUWebApiSelectedCertificateHash", "") as string;
            }
            catch (SecurityException)
            {
                // We may not have permission, so just pretend it isn't there
                return new byte[0];
            }
            catch (System.IO.IOException)
            {
                // Hardware problem?  Pretend it isn't there anyway
                return new byte[0];
            }
            // An odd-length or non-hex value makes ParseAsBytes throw ArgumentException, which is
            // not caught here and so propagates out of the constructor.
            return string.IsNullOrEmpty(mruWebApiSelectedCertificateString) ? new byte[0] : mruWebApiSelectedCertificateString.ParseAsBytes();
        }

        /// <summary>
        /// Permission failures are swallowed, so a saved set of bindings is not undone just because
        /// the hash could not be remembered.
        /// </summary>
        private static void WriteMRUWebApiSelectedCertificateHash(string certificateHash)
        {
            try
            {
                Microsoft.Win32.Registry.SetValue(OemResources.Instance.Recorder.LocalMachineApplicationRegistryKeyName, "MRUWebApiSelectedCertificateHash", certificateHash);
            }
            catch (System.UnauthorizedAccessException)
            {
                // Ignore
            }
            catch (SecurityException)
            {
                // We may not have permission
                // Ignore
            }
        }
    }
}
