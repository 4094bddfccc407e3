/*
 * Supplies the management server address and the configured ICE servers as read-only properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.WebRTC.DataModel;

namespace VideoOS.WebRTC.Helpers;

public interface IConfigurationProvider
{
    Uri ManagementServerUri { get; }
    
    IEnumerable<IceServer> ConfigurationIceCandidateServers { get; }
}
