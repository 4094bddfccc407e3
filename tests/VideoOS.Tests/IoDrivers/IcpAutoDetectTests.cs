/*
 * Starts two fake remote systems on loopback ports, each answering every HTTP request with the
 * same system information XML. It runs both ICP auto-detectors against both systems. Each detector
 * matches only the server of its own family, reports the server guid in upper case as the MAC
 * address, and answers NoMatchFound for the other system.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoOS.IO.Drivers;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class IcpAutoDetectTests
	{
		// A remote system on a loopback port that answers its system information (systeminfo.xml).
		private sealed class RemoteSystem : IDisposable
		{
			/// <summary>
			/// The HttpListener serves the answer; _thread loops on it until Dispose closes the
			/// listener.
			/// </summary>
			private readonly HttpListener _listener = new HttpListener();
			private readonly Thread _thread;

			public RemoteSystem(string serverType, string productVersion, Guid serverId)
			{
				// The port comes from binding a TcpListener to port 0 and releasing it before the
				// HttpListener claims it.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Uri = new Uri("http://127.0.0.1:" + port + "/");
				_listener.Prefixes.Add(Uri.AbsoluteUri);
				_listener.Start();
				// The answer is built once from the constructor's arguments and sent for every
				// request, whatever its path or credentials.
				byte[] answer = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><methodresponse><userok>yes</userok><engines>" +
					"<engine name=\"Remote\" servertype=\"" + serverType + "\" productversion=\"" + productVersion + "\" productname=\"Remote system\" licensekey=\"SLC\">" +
					"<guid>" + serverId + "</guid><configurationurl>http://127.0.0.1/</configurationurl></engine></engines></methodresponse>");
				// A background thread cannot keep the test process alive. Closing the listener
				// makes GetContext throw one of the caught exceptions, which ends the loop
				// quietly.
				_thread = new Thread(() =>
				{
					try
					{
						while (true)
						{
							var context = _listener.GetContext();
							context.Response.ContentType = "text/xml";
							context.Response.OutputStream.Write(answer, 0, answer.Length);
							context.Response.Close();
						}
					}
					catch (HttpListenerException) { }
					catch (ObjectDisposedException) { }
					catch (InvalidOperationException) { }
				}) { IsBackground = true };
				_thread.Start();
			}

			public Uri Uri { get; }

			public void Dispose()
			{
				_listener.Close();
			}
		}

		[Fact]
		public void EachIcpDriverDetectsOnlyTheRemoteSystemsOfItsFamily()
		{
			Guid professionalId = Guid.NewGuid(), syvenexId = Guid.NewGuid();
			// Server type 300 with a dotted version is of the ICP driver's family; types 1 to 99 are
			// the Syvenex products of the ICP Syvenex driver.
			using (var professional = new RemoteSystem("300", "8.1", professionalId))
			using (var syvenex = new RemoteSystem("5", "1.2", syvenexId))
			{
				var found = new ICPAutoDetect().Detect(professional.Uri, "user", "pass", null, null);
				Assert.Equal(DetectionResult.MatchFound, found.Result);
				// The detected guid comes back upper-cased in MacAddress, so the expected value is
				// upper-cased as well.
				Assert.Equal(professionalId.ToString().ToUpperInvariant(), found.MacAddress);
				Assert.Equal("ICPDriver", found.ProductId);
				Assert.Equal(DetectionResult.NoMatchFound, new ICPAutoDetect().Detect(syvenex.Uri, "user", "pass", null, null).Result);

				var syvenexFound = new ICPSyvenexAutoDetect().Detect(syvenex.Uri, "user", "pass", null, null);
				Assert.Equal(DetectionResult.MatchFound, syvenexFound.Result);
				Assert.Equal(syvenexId.ToString().ToUpperInvariant(), syvenexFound.MacAddress);
				Assert.Equal(30001, syvenexFound.DriverNumber);
				// The reverse pairing: the Syvenex detector answers NoMatchFound for the
				// family-300 system.
				Assert.Equal(DetectionResult.NoMatchFound, new ICPSyvenexAutoDetect().Detect(professional.Uri, "user", "pass", null, null).Result);
			}
		}
	}
}
