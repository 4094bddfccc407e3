using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using VideoOS.ICPSyvenexDriver.Proxies.RecorderStatus;
using VideoOS.Common.Integration.Definition;
using VideoOS.IO.Drivers;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class IcpDriverTests : IDisposable
	{
		private readonly string _drivers = Path.Combine(Path.GetTempPath(), "drivers-" + Guid.NewGuid().ToString("N"));

		public IcpDriverTests()
		{
			Directory.CreateDirectory(_drivers);
		}

		public void Dispose()
		{
			try { Directory.Delete(_drivers, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		}

		private static Uri ClosedPort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return new Uri("http://127.0.0.1:" + port + "/");
		}

		// A driver's build output copied to the drivers folder: its definition, and its DLL unless left out.
		private void Install(Type driver, bool withDll = true)
		{
			string built = driver.Assembly.Location;
			string definition = Path.ChangeExtension(built, ".xml");
			File.Copy(definition, Path.Combine(_drivers, Path.GetFileName(definition)));
			if (withDll)
				File.Copy(built, Path.Combine(_drivers, Path.GetFileName(built)));
		}

		// As the driver list reads a managed driver's definition beside its DLL (the DLL's path made
		// absolute); the recorder's driver factory then creates the driver from that DLL.
		private DriverReference ReadDefinition(string definitionFile)
		{
			var definition = MainDefinition.LoadXml(DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(
				DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(DefinitionUtility.RemoveContentForDriverReference(
					File.ReadAllText(Path.Combine(_drivers, definitionFile))))));
			var implementation = definition.HardwareDefinition.Base.implementation;
			implementation.assemblyfilename = Path.Combine(_drivers, implementation.assemblyfilename);
			return new DriverReference(definition, definition.Driver.Name, definition.Driver.Number, string.Empty, string.Empty);
		}

		[Fact]
		public void IcpHardwareDriverCreatedFromItsDllReportsTheRemoteSystemItCannotLogOnTo()
		{
			Install(typeof(ICPHardwareDriver));
			var reference = ReadDefinition("VideoOS.IO.Drivers.ICPDriver.xml");
			Assert.Equal(30000, reference.Number);
			Assert.Equal(new[] { "ICPDriver" }, reference.SupportedProductIds);

			// The new hardware's setup logs on to the remote system's server command service (over
			// 148's client), which does not answer on a closed port of this machine.
			var refused = Assert.Throws<ICPLogOnException>(() => reference.CreateSetupNewDriverInstance(ClosedPort(), "user", "pass", null, null, null, null));
			Assert.Equal("Unable to log on to the remote system.", refused.Message);
		}

		[Fact]
		public void IcpSyvenexHardwareDriverCreatedFromItsDllReportsTheRemoteSystemItCannotLogOnTo()
		{
			Install(typeof(ICPSyvenexHardwareDriver));
			var reference = ReadDefinition("VideoOS.IO.Drivers.ICPSyvenexDriver.xml");
			Assert.Equal(new[] { "ICPDriverSyvenex" }, reference.SupportedProductIds);

			// Its setup logs on through its own SOAP client of the server command service.
			var refused = Assert.Throws<ICPLogOnException>(() => reference.CreateSetupNewDriverInstance(ClosedPort(), "user", "pass", null, null, null, null));
			Assert.Equal("Unable to log on to the remote system.", refused.Message);
		}

		private sealed class HttpsRemoteSystem : IInfoProvider
		{
			public Uri Uri => new Uri("https://localhost:8443/");
			public string UserName => "user";
			public string Password => "pass";
			public string QueryToken() => "token";
			public string QueryTokenGuidOnly() => "token";
		}

		[Fact]
		public void IcpSyvenexProxiesOfAnHttpsRemoteSystemSendOverHttps()
		{
			// The recorder command and status services are reached under the remote system's scheme.
			var remote = new HttpsRemoteSystem();
			var wrapper = Activator.CreateInstance(typeof(ICPSyvenexHardwareDriver).Assembly.GetType(
				"VideoOS.ICPSyvenexDriver.Proxies.Recorder.RecorderCommandServiceWrapper"), remote);
			var proxy = (SoapHttpClientProtocol)wrapper.GetType().GetField("_recorderCommandService",
				BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper);
			Assert.Equal("https://localhost:8443/recordercommandservice/recordercommandservice.asmx", proxy.Url);
			Assert.Equal("https://localhost:8443/RecorderStatusService/RecorderStatusService2.asmx",
				new RecorderStatusService2(remote.Uri).Url);
		}

		private sealed class RemoteSystem : IInfoProvider
		{
			public Uri Uri { get; set; }
			public string UserName => "user";
			public string Password => "pass";
			public string QueryToken() => "token";
			public string QueryTokenGuidOnly() => "token";
		}

		[Fact]
		public void IcpSyvenexRelativeIrisMoveIsSentToTheRecorder()
		{
			var remote = new RemoteSystem { Uri = ClosedPort() };
			var listener = new HttpListener();
			listener.Prefixes.Add(remote.Uri.ToString());
			listener.Start();
			var request = Task.Run(() =>
			{
				var context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				// A SOAP fault; the wrapper's retry then finds the port closed.
				context.Response.StatusCode = 500;
				context.Response.ContentType = "text/xml";
				using (var writer = new StreamWriter(context.Response.OutputStream))
					writer.Write("<Envelope xmlns='http://schemas.xmlsoap.org/soap/envelope/'><Body><Fault><faultcode>Server</faultcode></Fault></Body></Envelope>");
				listener.Close();
				return body;
			});
			var iris = new VideoOS.Common.Integration.Drivers.PtzArgs();
			iris.SetMovement("iris", 1);
			var wrapper = Activator.CreateInstance(typeof(ICPSyvenexHardwareDriver).Assembly.GetType(
				"VideoOS.ICPSyvenexDriver.Proxies.Recorder.RecorderCommandServiceWrapper"), remote);

			wrapper.GetType().GetMethod("PtzMoveRelative").Invoke(wrapper, new object[] { Guid.NewGuid(), iris, false });

			Assert.Contains("<name>iris</name>", request.Result);
		}

		[Fact]
		public void NorsaTixHardwareDriverCreatedFromItsDllSetsUpTheSdkBehindTheOemBranding()
		{
			Install(typeof(NorsaTixHardwareDriver));
			var reference = ReadDefinition("VideoOS.IO.Drivers.NorsaTixDriver.xml");
			Assert.Equal(30002, reference.Number);
			Assert.Equal(new[] { "ICPDriverXPCO" }, reference.SupportedProductIds);

			// Its setup initializes the platform SDK, which names its log folder from the OEM
			// branding (the shipped unsigned resources.xml, demo mode), then logs on to the remote system.
			var refused = Assert.Throws<ICPLogOnException>(() => reference.CreateSetupNewDriverInstance(ClosedPort(), "user", "pass", null, null, null, null));
			Assert.Equal("Unable to log on to the remote system.", refused.Message);
		}

		[Fact]
		public void DriverWhoseDllIsMissingIsReportedWhenItIsCreated()
		{
			Install(typeof(ICPHardwareDriver), withDll: false);
			var reference = ReadDefinition("VideoOS.IO.Drivers.ICPDriver.xml");

			var missing = Assert.Throws<FileNotFoundException>(() => reference.CreateSetupNewDriverInstance(ClosedPort(), "user", "pass", null, null, null, null));
			Assert.Contains("VideoOS.IO.Drivers.ICPDriver.dll", missing.FileName ?? missing.Message);
		}
	}
}
