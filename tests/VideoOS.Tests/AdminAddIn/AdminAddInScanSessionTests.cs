using System;
using System.Reflection;
using System.Threading;
using VideoOS.Administration.AddIn;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// A hardware scan session (080) with a client-side timeout, against a server that answers its commands.
	/// </summary>
	public class AdminAddInScanSessionTests
	{
		[Fact]
		public void AScanThatEndsBeforeTheStartReturnsRaisesNoClientTimeoutAfterIt()
		{
			EventHandler<ResponseReceivedEventArgs> responses = null;
			var server = new InterfaceFake<IServerCommandResponse>();
			server.On("add_ResponseReceived", a => { responses += (EventHandler<ResponseReceivedEventArgs>)a[0]; return null; })
				.On("SendCommand", a => { responses(server.Object, new ResponseReceivedEventArgs(new TimeoutResponse { Token = ((CommandBase)a[0]).Token })); return null; });
			Type type = typeof(UserControlDevices).Assembly.GetType("VideoOS.Administration.AddIn.ScanSession");
			object session = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { server.Object }, null);
			type.GetProperty("ClientTimeoutTimeSpan").SetValue(session, TimeSpan.FromMilliseconds(50));
			bool finished = false, clientTimeout = false;
			type.GetEvent("SessionFinished").AddEventHandler(session, new EventHandler<EventArgs>((s, e) => finished = true));
			type.GetEvent("ClientTimeout").AddEventHandler(session, new EventHandler<EventArgs>((s, e) => clientTimeout = true));

			type.GetMethod("StartExpressScanSession").Invoke(session, new object[] { Guid.NewGuid(), new Credentials(), false, false, new ScanPriorities() });
			Thread.Sleep(500);

			Assert.True(finished);
			Assert.False(clientTimeout);
		}
	}
}
