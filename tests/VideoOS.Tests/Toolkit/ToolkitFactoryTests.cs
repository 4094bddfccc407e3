using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
		public async Task SourceToolkitIsLiveAndPlaybackAndItsLiveSessionClosesCleanly()
		{
			using (var factory = new ToolkitFactory())
			{
				IToolkit toolkit = factory.CreateInstance(SourceXml);
				Assert.IsAssignableFrom<IPlaybackSourceToolkit>(toolkit);
				var live = Assert.IsAssignableFrom<ILiveSourceToolkit>(toolkit);

				live.Connect(new HashSet<string> { "Privacy_Mask", "Has_Motion" }, out _, TimeSpan.FromSeconds(5));
				live.StartLiveStream();
				Assert.Equal(ILiveSourceToolkit.GetLiveStatus.Success, live.GetLiveData(out IData frame, TimeSpan.FromSeconds(1)));
				frame.Dispose();

				// A reader waiting for the next frame is let go when the session closes.
				Task<ILiveSourceToolkit.GetLiveStatus> waiting = Task.Run(() => live.GetLiveData(out _, TimeSpan.FromSeconds(30)));
				live.StopLiveStream();
				live.Disconnect();
				Assert.Same(waiting, await Task.WhenAny(waiting, Task.Delay(TimeSpan.FromSeconds(5))));
				Assert.NotEqual(ILiveSourceToolkit.GetLiveStatus.Success, await waiting);

				factory.DeleteInstance(live);
				live.StopLiveStream();
				live.Disconnect();
				Assert.Throws<ObjectDisposedException>(() => live.StartLiveStream());
			}
		}
	}
}
