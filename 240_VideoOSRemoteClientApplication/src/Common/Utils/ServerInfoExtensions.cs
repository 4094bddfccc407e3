using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
	/// <summary>
	/// Extension methods for IServerInfo to make version checks on all types of IServerInfo and not only IServerInfo4. 
	/// </summary>
	internal static class ServerInfoExtensions
	{
		internal static bool IsVersionOrLater(this IServerInfo serverInfo, int requiredMajor, int requiredMinor)
		{
			if (serverInfo?.ServerProductInfo is null)
				return false;

			// Any unparseable part makes this false. For example, 23.4 against a required 24.1
			// gives false, and 25.0 gives true.
			return int.TryParse(serverInfo.ServerProductInfo.MajorVersion, out var actualMajor) &&
			       int.TryParse(serverInfo.ServerProductInfo.MinorVersion, out var actualMinor) &&
			       (actualMajor > requiredMajor || (actualMajor == requiredMajor && actualMinor >= requiredMinor));
		}
	}
}
