/*
 * Holds the parameters for building HttpSysSettings and creates a new instance on each Create
 * call, so each instance re-reads http.sys. The constructors validate the port and service name up
 * front. Create(Guid, int) instead builds single-instance settings for a given id and port.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.CertificateRegistration.Common;

public class HttpSysSettingsFactory : IHttpSysSettingsFactory
{
    private readonly Guid _appId;
    private readonly int _webApiPort;
    private readonly string _serviceName;
    private readonly IEnumerable<string> _relativeUris;
    /// <summary>
    /// Stays at one unless the instance-count constructor sets it.
    /// </summary>
    private readonly int _instancesCount = 1;

    public HttpSysSettingsFactory(Guid appId, int webApiPort, string serviceName, IEnumerable<string> relativeUris) :
        this(appId, webApiPort, serviceName)
    {
        // Null already means the root path only, so an empty collection is rejected rather than
        // treated the same way.
        if (relativeUris != null && !relativeUris.Any())
        {
            throw new ArgumentException($"{nameof(relativeUris)} cannot be an empty collection, use null instead");
        }
        _relativeUris = relativeUris;
    }

    public HttpSysSettingsFactory(Guid appId, int webApiPort, int instancesCount, string serviceName) :
        this(appId, webApiPort, serviceName)
    {
        _instancesCount = instancesCount;
    }

    public HttpSysSettingsFactory(Guid appId, int webApiPort, string serviceName)
    {
        _appId = appId;

        // Unlike the HttpSysSettings constructor, port 0 is rejected here.
        if (webApiPort <= 0 || webApiPort > 65535)
        {
            throw new ArgumentOutOfRangeException(nameof(webApiPort), webApiPort, "Must be in a valid port range.");
        }

        _webApiPort = webApiPort;

        _serviceName = serviceName ?? throw new ArgumentNullException(nameof(serviceName));
    }

    /// <summary>
    /// All fields keep their defaults. With an empty id and no service name, Create() throws
    /// ArgumentException, so this form works with Create(Guid, int).
    /// </summary>
    public HttpSysSettingsFactory()
    {
    }

    public IHttpSysSettings Create()
    {
        return new HttpSysSettings(_appId, _webApiPort, _instancesCount, _serviceName, _relativeUris);
    }

    public IHttpSysSettings Create(Guid addId, int webApiPort)
    {
        if (webApiPort <= 0 || webApiPort > 65535)
        {
            throw new ArgumentOutOfRangeException(nameof(webApiPort), webApiPort, "Must be in a valid port range.");
        }
        // No service name is passed, so the caller must set ServiceUserSid before saving.
        return new HttpSysSettings(addId, webApiPort);
    }
}
