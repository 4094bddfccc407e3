using System;
using VideoOS.IdentityServer.Common.Extensions;

namespace VideoOS.WebService.Common.Net.Extensions.ServiceProxy;

/// <summary>
/// Options for the data-collection proxy; only the port of the management server address is used.
/// </summary>
public class ServerProxyOptions
{
	public Uri ManagementServerAddress { get; set; } = new Uri("http://localhost");
}
