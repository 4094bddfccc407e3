/*
 * Supplies login settings: plain and secure metadata-channel ports, system-info credentials,
 * timeouts for connecting and after successful or failed login, and a server identification Guid.
 */
using System;

namespace VideoOS.Mobile.LoginThread
{
    public interface ILoginConfiguration
    {
        int HttpMetaChannelPort { get; }

        int HttpSecureMetaChannelPort { get; }

        string SystemInfoUsername { get; }

        string SystemInfoPassword { get; }

        TimeSpan ManagementServerConnectionTimeout { get; }

        TimeSpan ManagementServerSuccessLoginTimeout { get; }

        TimeSpan ManagementServerFailLoginTimeout { get; }

        Guid ServerIdentificationId { get; }
    }
}
