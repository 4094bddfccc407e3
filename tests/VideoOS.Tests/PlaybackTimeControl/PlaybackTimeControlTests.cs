using System;
using Xunit;

namespace VideoOS.Tests.PlaybackTimeControl
{
	public class PlaybackTimeControlTests
	{
		[Fact]
		public void SettingTimeMovesTheControlAndRaisesChangeTime()
		{
			using (var control = new VideoOS.UI.PlaybackTimeControl.PlaybackTimeControl())
			{
				var time = new DateTime(2024, 5, 17, 10, 20, 30, 400);
				DateTime? changed = null;
				control.ChangeTime += (sender, e) => changed = e.Time;

				control.Time = time;

				Assert.Equal(time, control.Time);
				Assert.Equal(time, changed);
			}
		}
	}
}
