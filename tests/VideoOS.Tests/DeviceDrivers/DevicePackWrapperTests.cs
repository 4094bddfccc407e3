using System.IO;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.IO.Drivers.Interop;
using Xunit;

namespace VideoOS.Tests.DeviceDrivers
{
	public class DevicePackWrapperTests
	{
		[Fact]
		public void DeviceOfADevicePackWithNoDriverProxyReportsTheProxyUnavailableWithItsDriverProxyAndServer()
		{
			// As the interop hardware driver creates it: driver DLL, device address, credentials,
			// proxy instance, custom data and FTP port.
			var refused = Assert.Throws<DriverProxyServerUnavailableException>(() =>
				new InteropDevice("CameraPack.dll", "http://127.0.0.1:8081/", "root", "pass", "DriverProxy3", "channel=2", 2121));

			Assert.Equal("CameraPack.dll", refused.DriverDllName);
			Assert.Equal("DriverProxy3", refused.ProxyServerName);
			Assert.Equal("127.0.0.1:2121:8081:channel=2", refused.ServerName);
			Assert.Equal("Proxy error code: 1", refused.NativeErrorMessage);

			// The recorder's event decoder opens a stored attachment by its file path: no host,
			// ports or custom data.
			var path = Path.Combine(Path.GetTempPath(), "event.dat");
			var attachment = Assert.Throws<DriverProxyServerUnavailableException>(() =>
				new InteropDevice("CameraPack.dll", path, string.Empty, string.Empty, "AttachProcProxy1", " "));
			Assert.Equal(path, attachment.ServerName);
		}

		[Fact]
		public void DiscoveryWithNoDiscoveryProxyReportsItUnavailable()
		{
			using (var discovery = new DeviceDiscoveryWrapper())
			{
				var refused = Assert.Throws<DiscoveryProxyServerUnavailableException>(() => discovery.Initialize(Path.GetTempPath(), null));
				Assert.Equal("Proxy error code: 1", refused.NativeErrorMessage);
				Assert.False(discovery.IsInitialized());
			}
		}
	}
}
