/*
 * Creates the driver-framework hardware driver the way a driver reference does, by class name from
 * its assembly file. It shows that SetupNewDriver fails with a FileNotFoundException naming the
 * driver process executable. A second test checks how playback search criteria and sequence types
 * map to the driver process's move criteria and sequence types, and that values without a
 * counterpart throw ArgumentException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class DriverFrameworkDriverTests
	{
		/// <summary>
		/// Asks the system for a free loopback port and closes the listener right away, so the
		/// returned port has nothing listening on it.
		/// </summary>
		private static int ClosedPort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void DriverFrameworkDriverCreatedFromItsDllStopsWhereItStartsItsDriverProcess()
		{
			// As the driver reference creates it: by class name from the driver's file.
			string dll = typeof(EnumConverters).Assembly.Location;
			// With ignoreCase true and public instance binding, CreateInstanceFrom calls the
			// public parameterless constructor, and Unwrap takes the instance out of the returned
			// handle.
			var driver = (IDriverSetup)Activator.CreateInstanceFrom(dll, "VideoOS.IO.Drivers.DRARIVELDriverFrameworkHardwareDriver", true,
				BindingFlags.Instance | BindingFlags.Public, null, new object[0], null, null).Unwrap();
			string plugin = Path.Combine(Path.GetDirectoryName(dll), "CameraPlugin.dll");
			// The implementation element names the same class and assembly file, and its tag
			// carries the plug-in path beside that assembly.
			string definition = "<definition><driver number=\"50000\" id=\"" + Guid.NewGuid() + "\"><name>Camera plug-in</name></driver>" +
				"<hardware><implementation><assemblyclassname>VideoOS.IO.Drivers.DRARIVELDriverFrameworkHardwareDriver</assemblyclassname>" +
				"<assemblyfilename>" + dll + "</assemblyfilename><tag>" + plugin + "</tag></implementation></hardware></definition>";

			// The device is reached through the driver framework process, which hosts the plug-in;
			// that program is not here, so the driver stops where it would start it.
			var refused = Assert.Throws<FileNotFoundException>(() => driver.SetupNewDriver(definition,
				new Uri("http://127.0.0.1:" + ClosedPort() + "/"), "root", "pass", "DriverProxy1", null, null, null));

			// Only the end of the message is checked, so whatever directory comes before the
			// separator does not matter.
			Assert.EndsWith(Path.DirectorySeparatorChar + "VideoOS.IO.Drivers.DriverFrameworkProcess.exe", refused.Message);
		}

		[Fact]
		public void PlaybackSearchCriteriaMapToTheDriverProcessMoves()
		{
			// All maps to MotionLevel and Motion to PostMediaEvent, not to the similarly named
			// values. Nearest and the Motion sequence type have no counterpart and throw.
			Assert.Equal(VideoOS.IO.Drivers.DriverFrameworkShared.MoveCriteria.MotionLevel, VideoOS.Common.Integration.RequestMediaSearchCriteria.All.ToMoveCriteria());
			Assert.Equal(VideoOS.IO.Drivers.DriverFrameworkShared.MoveCriteria.PreMotion, VideoOS.Common.Integration.RequestMediaSearchCriteria.PreMotion.ToMoveCriteria());
			Assert.Equal(VideoOS.IO.Drivers.DriverFrameworkShared.MoveCriteria.PostMediaEvent, VideoOS.Common.Integration.RequestMediaSearchCriteria.Motion.ToMoveCriteria());
			Assert.Equal(VideoOS.IO.Drivers.DriverFrameworkShared.MoveCriteria.PostMotion, VideoOS.Common.Integration.RequestMediaSearchCriteria.MotionSpecific.ToMoveCriteria());
			Assert.Throws<ArgumentException>(() => VideoOS.Common.Integration.RequestMediaSearchCriteria.Nearest.ToMoveCriteria());
			Assert.Equal(VideoOS.IO.Drivers.DriverFrameworkShared.SequenceType.TimeEvidence, DriverRequestSequenceType.TimeEvidence.ToSequenceType());
			Assert.Throws<ArgumentException>(() => DriverRequestSequenceType.Motion.ToSequenceType());
		}
	}
}
