/*
 * Checks a source toolkit created from its XML description. The toolkit must implement both the
 * playback and live interfaces and, with no server to reach, report not connected instead of
 * returning data.
 */
using System;
using System.Collections.Generic;
using VideoOS.Toolkit;
using Xunit;

namespace VideoOS.Tests.Toolkit
{
	public class ToolkitFactoryTests
	{
		// An "is" source as the platform's media services write it.
		private const string SourceXml =
			"<toolkit type=\"source\"><provider>is</provider><config><media_type>VIDEO</media_type>" +
			"<server_uri>http://127.0.0.1/</server_uri><device_id>0C5C3E5F-54D4-4B5A-9B1E-3A1B2C3D4E5F</device_id>" +
			"<maximum_queue_size>30</maximum_queue_size></config></toolkit>";

		[Fact]
		public void SourceToolkitThatCannotReachItsServerReportsNotConnected()
		{
			using (var factory = new ToolkitFactory())
			{
				IToolkit toolkit = factory.CreateInstance(SourceXml);
				Assert.IsAssignableFrom<IPlaybackSourceToolkit>(toolkit);
				var live = Assert.IsAssignableFrom<ILiveSourceToolkit>(toolkit);

				// Connect is given five seconds to reach the server and throws
				// NotConnectedException when it cannot.
				Assert.Throws<NotConnectedException>(() => live.Connect(new HashSet<string> { "Privacy_Mask" }, out _, TimeSpan.FromSeconds(5)));
				Assert.Throws<NotConnectedException>(() => live.StartLiveStream());
				Assert.Equal(ILiveSourceToolkit.GetLiveStatus.NotConnected, live.GetLiveData(out IData frame, TimeSpan.FromSeconds(1)));
				Assert.Null(frame);

				// After DeleteInstance, Disconnect still returns, but any further stream start
				// throws ObjectDisposedException.
				factory.DeleteInstance(live);
				live.Disconnect();
				Assert.Throws<ObjectDisposedException>(() => live.StartLiveStream());
			}
		}
	}
}
