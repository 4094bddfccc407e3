using System;
using VideoOS.Joystick;
using Xunit;

namespace VideoOS.Tests.Joystick
{
	public class JoystickManagerTests
	{
		// Init is left out: its USB watch (System.Management) is not implemented under Mono.
		[Fact]
		public void WithNoJoystickAttachedTheManagerReportsNoneAndGoesOn()
		{
			using (var manager = new JoystickManager())
			{
				bool connected = manager.ConnectToJoysticks();

				Assert.True(connected);
				Assert.Empty(manager.JoystickDevices);
				Assert.Null(manager.GetJoystickDevice(Guid.NewGuid()));
			}
		}
	}
}
