/*
 * Hosts a PlaybackUserControlMini in a form that is shown on screen, then checks which frame step
 * buttons are visible once the form has handled its pending messages.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform.Client;
using Xunit;

namespace VideoOS.Tests.Platform
{
    public class PlaybackControlTests
    {
        [Fact]
        public void PlaybackControlShowsInAWindowWithItsFrameStepButtons()
        {
            using (var form = new Form { Width = 900, Height = 220, ShowInTaskbar = false })
            {
                var playback = new PlaybackUserControlMini { Dock = DockStyle.Fill };
                form.Controls.Add(playback);

                form.Show();
                // DoEvents lets layout and visibility settle before the controls are read.
                Application.DoEvents();

                // Tall or compact, one pair of frame step buttons is shown, with its icons.
                var shown = new[] { "buttonFramePrev", "buttonFrameNext", "buttonFramePrev2", "buttonFrameNext2" }
                    .Select(name => (Button)Assert.Single(playback.Controls.Find(name, true)))
                    .Where(button => button.Visible)
                    .ToList();
                // Each of the four names must match exactly one Button anywhere under the control.
                // Only the visible ones are counted, and each must carry a 16 by 16 image.
                Assert.Equal(2, shown.Count);
                Assert.All(shown, button => Assert.Equal(new Size(16, 16), button.Image.Size));
                form.Close();
            }
        }
    }
}
