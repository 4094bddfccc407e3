using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using VideoOS.Common.Integration.Definition;
using VideoOS.IO.Drivers;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class IcpDriverTests : IDisposable
	{
		private const string DefinitionFile = "VideoOS.IO.Drivers.ICPDriver.xml";
		private const string DriverFile = "VideoOS.IO.Drivers.ICPDriver.dll";
		private readonly string _drivers = Path.Combine(Path.GetTempPath(), "drivers-" + Guid.NewGuid().ToString("N"));

		public IcpDriverTests()
		{
			Directory.CreateDirectory(_drivers);
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ICPHardwareDriver).Assembly.Location), DefinitionFile), Path.Combine(_drivers, DefinitionFile));
		}

		public void Dispose()
		{
			try { Directory.Delete(_drivers, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		}

		private static int ClosedPort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// As the driver list reads a managed driver's definition beside its DLL (the DLL's path made
		// absolute); the recorder's driver factory then creates the driver from that DLL.
		private DriverReference ReadDriverFolder()
		{
			var definition = MainDefinition.LoadXml(DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(
				DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(DefinitionUtility.RemoveContentForDriverReference(
					File.ReadAllText(Path.Combine(_drivers, DefinitionFile))))));
			var implementation = definition.HardwareDefinition.Base.implementation;
			implementation.assemblyfilename = Path.Combine(_drivers, implementation.assemblyfilename);
			return new DriverReference(definition, definition.Driver.Name, definition.Driver.Number, string.Empty, string.Empty);
		}

		[Fact]
		public void IcpHardwareDriverCreatedFromItsDllReportsTheRemoteSystemItCannotLogOnTo()
		{
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ICPHardwareDriver).Assembly.Location), DriverFile), Path.Combine(_drivers, DriverFile));
			var reference = ReadDriverFolder();
			Assert.Equal(30000, reference.Number);
			Assert.Equal(new[] { "ICPDriver" }, reference.SupportedProductIds);

			// The new hardware's setup logs on to the remote system's server command service,
			// which does not answer on a closed port of this machine.
			var refused = Assert.Throws<ICPLogOnException>(() => reference.CreateSetupNewDriverInstance(
				new Uri("http://127.0.0.1:" + ClosedPort() + "/"), "user", "pass", null, null, null, null));
			Assert.Equal("Unable to log on to the remote system.", refused.Message);
		}

		[Fact]
		public void DriverWhoseDllIsMissingIsReportedWhenItIsCreated()
		{
			var reference = ReadDriverFolder();

			var missing = Assert.Throws<FileNotFoundException>(() => reference.CreateSetupNewDriverInstance(
				new Uri("http://127.0.0.1:" + ClosedPort() + "/"), "user", "pass", null, null, null, null));
			Assert.Contains(DriverFile, missing.FileName ?? missing.Message);
		}
	}
}
