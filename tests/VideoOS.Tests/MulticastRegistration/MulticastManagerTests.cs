/*
 * Takes a MulticastManager through one camera's registration, start, session setup, errors and
 * stop, and checks what it queues and what it announces. Create subscribes a list to
 * MulticastConfigEvent, so every announcement can be read back in order. ProcessStart and
 * ProcessStop hand out pending work once and return null when nothing is pending.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.MulticastRegistration;
using Xunit;

namespace VideoOS.Tests.MulticastRegistration
{
	public class MulticastManagerTests
	{
		private static readonly Guid Camera = Guid.NewGuid();
		private static readonly Guid Session1 = Guid.NewGuid();
		private static readonly Guid Session2 = Guid.NewGuid();

		private static (MulticastManager, List<MulticastManager.MulticastConfigEventArgs>) Create()
		{
			var manager = new MulticastManager(null);
			var configs = new List<MulticastManager.MulticastConfigEventArgs>();
			manager.MulticastConfigEvent += (sender, e) => configs.Add(e);
			return (manager, configs);
		}

		[Fact]
		public void ViewersShareOneSessionUntilTheLastLeaves()
		{
			var (manager, configs) = Create();
			// The first registration has no address yet, so the ip comes back empty and the camera
			// is queued for one start.
			manager.RegisterDevice(Camera, out string ip, out _, out _, out _, out _);
			Assert.Equal(string.Empty, ip);
			Assert.Equal(Camera, Assert.Single(manager.ProcessStart()).DeviceID);
			// A second ProcessStart finds nothing pending and returns null.
			Assert.Null(manager.ProcessStart());

			manager.SetDeviceInfo(Camera, Session1, "239.0.0.1", 6000, 7, "", 0, TimeSpan.FromSeconds(5), false, true);
			Assert.Equal("239.0.0.1", configs[0].IPAddress);
			// Once a session is set, a new viewer that registers gets its address and port.
			manager.RegisterDevice(Camera, out ip, out int port, out _, out _, out _);
			Assert.Equal(("239.0.0.1", 6000), (ip, port));

			// A second session for the same camera is announced with the first session as its
			// existing session id.
			manager.SetDeviceInfo(Camera, Session2, "239.0.0.2", 6000, 7, "", 0, TimeSpan.FromSeconds(5), false, true);
			Assert.Equal(Session1, configs[1].ExistingSessionId);

			// With two registrations, the first unregister stops nothing. The second queues one
			// stop, for the latest session, and the counter falls to 0.
			manager.UnregisterDevice(Camera);
			Assert.Null(manager.ProcessStop());
			manager.UnregisterDevice(Camera);
			Assert.Equal(Session2, Assert.Single(manager.ProcessStop()).SessionID);
			Assert.Equal(0, manager.Counter());
		}

		[Fact]
		public void FailedStartsAnnounceNoAddressAndErrorsAreStartedAgain()
		{
			var (manager, configs) = Create();
			manager.RegisterDevice(Camera, out _, out _, out _, out _, out _);
			manager.ProcessStart();
			// A camera marked in error is handed out again by ProcessStart.
			manager.SetError(Camera);
			Assert.Single(manager.ProcessStart());

			// With the failure flag set, the announcement carries the camera but an empty address,
			// and the session is queued to stop.
			manager.SetDeviceInfo(Camera, Session1, "239.0.0.1", 6000, 7, "", 0, TimeSpan.FromSeconds(5), true, true);
			Assert.Equal((Camera, string.Empty), (configs[0].DeviceId, configs[0].IPAddress));
			Assert.Single(manager.ProcessStop());

			// When a session arrives for a camera with no viewers left, it is announced with an
			// empty device id.
			manager.RegisterDevice(Camera, out _, out _, out _, out _, out _);
			manager.UnregisterDevice(Camera);
			manager.SetDeviceInfo(Camera, Session1, "239.0.0.1", 6000, 7, "", 0, TimeSpan.FromSeconds(5), false, true);
			Assert.Equal(Guid.Empty, configs[1].DeviceId);
		}
	}
}
