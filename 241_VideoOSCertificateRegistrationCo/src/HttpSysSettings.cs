/*
 * Manages the http.sys SSL certificate bindings and URL reservations for a run of consecutive
 * ports starting at a base port, one port per instance. The constructor takes a snapshot of the
 * SSL bindings that sit on those ports or carry the application id. From that snapshot it infers
 * whether encryption is on and which certificate hash is in use. Callers then change
 * EncryptionEnabled, CertificateHash or ServiceUserSid, and any change marks the object modified.
 * SaveSettings then rewrites the bindings and reservations, or DeleteSettings removes them. Win32
 * failures surface as ChangeEncryptionException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using VideoOS.CertificateRegistration.Common.Properties;
using VideoOS.Utilities.Formatting;
using VideoOS.Utilities.Security;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.CertificateRegistration.Common;

public class HttpSysSettings : IHttpSysSettings
{
    /// <summary>
    /// SSL bindings read once in the constructor. SaveSettings and DeleteSettings delete exactly
    /// these, and the list is not re-read afterwards.
    /// </summary>
    private readonly List<ISslConfiguration> _apiSslConfigurations;
    private readonly Guid _appId;
    private readonly ushort _webApiPort;
    private readonly int _instancesCount;
    /// <summary>
    /// Set by the property setters when a value actually changes. SaveSettings does nothing while
    /// it is false unless forced, and both save and delete clear it on success.
    /// </summary>
    private bool _modified;
    private bool _encryptionEnabled;
    private byte[] _certificateHash;
    private SecurityIdentifier _serviceUserSid;
    private readonly string _serviceName;
    /// <summary>
    /// URL paths reserved on each port. Null or empty means the single path "/".
    /// </summary>
    private readonly IEnumerable<string> _relativeUris;

    private readonly IHttpSysConfigFactory _httpSysConfigFactory;
    private readonly ISslConfigurationFactory _sslConfigurationFactory;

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
            // This is a reference comparison. Assigning a different array with identical bytes
            // still marks the settings modified, while changing the current array in place does
            // not.
            if (_certificateHash != value)
            {
                _certificateHash = value;
                _modified = true;
            }
        }
    }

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

    public HttpSysSettings(Guid appId, int webApiPort)
        : this(appId, webApiPort, 1, null)
    {
    }

    public HttpSysSettings(Guid appId, int webApiPort, string serviceName)
        : this(appId, webApiPort, 1, serviceName)
    {
    }

    public HttpSysSettings(Guid appId, int webApiPort, int instancesCount)
        : this(appId, webApiPort, instancesCount, null)
    {
    }

    /// <summary>
    /// The public overloads default to one instance, no service name and no relative paths, and use
    /// the shared factory instances.
    /// </summary>
    public HttpSysSettings(Guid appId, int webApiPort, int instancesCount, string serviceName)
        : this(appId, webApiPort, instancesCount, serviceName, null, HttpConfigFactory.Instance,
            SslConfigurationFactory.Instance)
    {
    }

    public HttpSysSettings(Guid appId, int webApiPort, int instancesCount, string serviceName, IEnumerable<string> relativeUris)
        : this(appId, webApiPort, instancesCount, serviceName, relativeUris, HttpConfigFactory.Instance,
            SslConfigurationFactory.Instance)
    {
    }

    internal HttpSysSettings(Guid appId, int webApiPort, int instancesCount, string serviceName, IEnumerable<string> relativeUris, IHttpSysConfigFactory httpSysConfigFactory, ISslConfigurationFactory sslConfigurationFactory)
    {
        // An empty application id is accepted only when a service name is given.
        if (string.IsNullOrEmpty(serviceName))
        {
            if (appId == Guid.Empty)
            {
                throw new ArgumentException(
                    FormattableString.Invariant($"{nameof(appId)} must no be empty")); // do not localize.
            }
        }

        if (instancesCount <= 0)
        {
            throw new ArgumentOutOfRangeException("instancesCount", instancesCount, "Must have an instance count above 0.");
        }

        // Ports 0 to 65535 pass, which keeps the ushort cast below lossless.
        if (webApiPort < 0 || webApiPort > 65535)
        {
            throw new ArgumentOutOfRangeException("webApiPort", webApiPort, "Must be a valid port range.");
        }

        _appId = appId;
        _webApiPort = (ushort)webApiPort;
        _instancesCount = instancesCount;
        _serviceName = serviceName;
        _relativeUris = relativeUris;
        _httpSysConfigFactory = httpSysConfigFactory;
        _sslConfigurationFactory = sslConfigurationFactory;

        // Instance ports are consecutive from the base port: base 8080 with three instances gives
        // 8080, 8081 and 8082.
        var instancePorts = new List<int>();
        for (var i = 0; i < instancesCount; i++)
        {
            instancePorts.Add(_webApiPort + i);
        }

        using (var readOnlyHttpSysConfig = httpSysConfigFactory.CreateConfig())
        {
            // A binding is kept if it is on one of the instance ports at any address, or if it
            // belongs to this application on any port.
            _apiSslConfigurations = readOnlyHttpSysConfig.ReadSslConfigurations().Where(c => instancePorts.Contains(c.Port) || c.ApplicationId == appId).ToList();
        }

        var existingConfig = _apiSslConfigurations.FirstOrDefault(c => c.Port == _webApiPort && Equals(c.Address, IPAddress.Any)) ?? _apiSslConfigurations.FirstOrDefault(c => c.Port == _webApiPort);
        _encryptionEnabled = (existingConfig != null);
        _certificateHash = (existingConfig != null) ? existingConfig.GetCertificateHash() : null;
    }

    /// <summary>
    /// Save settings to http.sys
    /// </summary>
    ///
    public void SaveSettings()
    {
        SaveSettings(false);
    }

    public void SaveSettings(bool force)
    {
        // With no changes and no force, nothing is written to http.sys.
        if (!_modified && !force) return;

        using (var config = _httpSysConfigFactory.CreateConfig())
        {
            // Every binding from the snapshot is removed first. When encryption is disabled, no
            // new binding is created afterwards.
            foreach (var sslKey in _apiSslConfigurations)
            {
                try
                {
                    config.DeleteSslConfiguration(sslKey);
                }
                catch (Win32Exception ex)
                {
                    throw new ChangeEncryptionException(
                        ChangeEncryptionTextResources.DeleteSslConfigurationFailed, ex);
                }
            }

            for (var instanceNumber = 0; instanceNumber < _instancesCount; instanceNumber++)
            {
                var port = (ushort)(_webApiPort + instanceNumber);
                if (EncryptionEnabled)
                {
                    var config2 = CreateDefaultConfigFromCertificate(IPAddress.Any, port, _appId,
                        System.Security.Cryptography.X509Certificates.StoreName.My, CertificateHash);

                    if (config2 == null)
                    {
                        throw new ChangeEncryptionException(ChangeEncryptionTextResources
                            .CreateDefaultConfigFromCertificateFailed);
                    }

                    try
                    {
                        config.EnforceSslConfiguration(config2);
                    }
                    catch (Win32Exception ex)
                    {
                        throw new ChangeEncryptionException(ChangeEncryptionTextResources
                            .EnforceSslConfigurationFailed, ex);
                    }
                }

                // An explicit ServiceUserSid takes precedence. Otherwise the account of the
                // matching Windows service instance is looked up. Without a service name that
                // lookup returns null, and the save fails with FindServiceUserSidFailed.
                var serviceUserSid = ServiceUserSid;
                if (serviceUserSid == null)
                {
                    try
                    {
                        serviceUserSid = FindServiceUser(instanceNumber);
                    }
                    catch (Exception ex)
                    {
                        throw new ChangeEncryptionException(ChangeEncryptionTextResources.FindServiceUserFailed, ex);
                    }

                    if (serviceUserSid == null)
                        throw new ChangeEncryptionException(ChangeEncryptionTextResources.FindServiceUserSidFailed);
                }

                try
                {
                    // Reservations use https when encryption is on and http otherwise, and they
                    // grant the service account listen rights but not delegate rights.
                    var scheme = EncryptionEnabled ? UrlScheme.Https : UrlScheme.Http;
                    var prefixes = CreateUrlPrefixes(scheme, port);
                    var aces = new[]
                    {
                        new UrlReservationAccessControlEntry(serviceUserSid, listen: true, @delegate: false)
                    };
                    foreach (var p in prefixes)
                    {
                        config.EnforceUrlReservation(p, aces);
                    }
                }
                catch (Win32Exception ex)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionTextResources.EnforceUrlReservationFailed, ex);
                }
            }
        }

        // Reached only when every step succeeded. A failure part way leaves earlier http.sys
        // changes in place and the modified flag still set.
        _modified = false;
    }

    /// <summary>
    /// Builds one strong wildcard prefix per relative path on the given port, or a single prefix
    /// for "/" when no paths were given. For example, paths "/api" and "/hub" on port 443 give two
    /// prefixes. The sequence is lazy and is enumerated inside the caller's try block.
    /// </summary>
    private IEnumerable<UrlPrefix> CreateUrlPrefixes(UrlScheme urlScheme, ushort port)
    {
        var uris = new List<string>();
        if (_relativeUris != null && _relativeUris.Any())
        {
            uris.AddRange(_relativeUris);
        }
        else
        {
            uris.Add("/");
        }
        return uris.Select(x => UrlPrefix.CreateStrongWildcard(urlScheme, port, x));
    }



    /// <summary>
    /// Removes the snapshot bindings and the URL reservations for every instance port, regardless
    /// of the modified flag.
    /// </summary>
    public void DeleteSettings()
    {
        using (var config = _httpSysConfigFactory.CreateConfig())
        {
            foreach (var sslKey in _apiSslConfigurations)
            {
                try
                {
                    config.DeleteSslConfiguration(sslKey);
                }
                catch (Win32Exception ex)
                {
                    throw new ChangeEncryptionException(
                        ChangeEncryptionTextResources.DeleteSslConfigurationFailed, ex);
                }
            }


            for (var instanceNumber = 0; instanceNumber < _instancesCount; instanceNumber++)
            {
                var port = (ushort)(_webApiPort + instanceNumber);
                try
                {
                    var scheme = EncryptionEnabled ? UrlScheme.Https : UrlScheme.Http;//matching the config
                    var prefixes = CreateUrlPrefixes(scheme, port);
                    foreach (var p in prefixes)
                    {
                        config.DeleteUrlReservation(p);
                    }
                }
                catch (Win32Exception ex)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionTextResources.EnforceUrlReservationFailed, ex);
                }
            }
        }

        _modified = false;
    }
    
    /// <summary>
    /// Passes the hash to the factory as a string via AsString. SaveSettings treats a null result
    /// as a failure.
    /// </summary>
    private ISslConfiguration CreateDefaultConfigFromCertificate(IPAddress address, ushort port, Guid applicationId, System.Security.Cryptography.X509Certificates.StoreName certificateStore, byte[] certificateHash)
    {
        return _sslConfigurationFactory.GetDefaultConfigurationFromCertificate(address, port, applicationId,
            certificateStore, certificateHash.AsString());
    }

    /// <summary>
    /// Returns null when no service name is configured. Instance 0 uses the service name as is, and
    /// instance n uses the name followed by a space and n, for example "Svc 2".
    /// </summary>
    private SecurityIdentifier FindServiceUser(int instanceNumber)
    {
        if (string.IsNullOrEmpty(_serviceName))
            return null;

        var serviceName = _serviceName;

        var accountUser = Account.GetServiceLogOnUser(
            instanceNumber == 0 ? serviceName : $"{serviceName} {instanceNumber.ToString(CultureInfo.InvariantCulture)}");

        if (accountUser == null) return null;
        if (accountUser.StartsWith(@".\", StringComparison.Ordinal))
        {
            accountUser = Environment.MachineName + accountUser.TrimStart('.');
        }

        // Translate throws when the account cannot be mapped to a SID, and SaveSettings wraps that
        // as FindServiceUserFailed.
        return new NTAccount(accountUser).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
    }
}
