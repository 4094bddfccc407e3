using System;
using System.Drawing;
using SELRANO.Calbevia.UI.CustomControl;
using Xunit;

namespace VideoOS.Tests.SmartDesk
{
    public class CustomControlTests
    {
        [Fact]
        public void CustomFormFadesOutAndInAndTellsOfEachChange()
        {
            using (var form = new CustomForm { BlendTime = 40 })
            {
                int changes = 0;
                form.HideOrShowEventChanged += (sender, e) => changes++;
                form.Show();
                Assert.NotNull(form.BackgroundImage);

                form.HideWindow();
                Assert.False(form.Visible);
                Assert.False(form.IsShown);

                form.ShowWindow();
                Assert.True(form.Visible);
                Assert.True(form.IsShown);
                Assert.Equal(1.0, form.Opacity);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void AlarmPreviewKeepsTheNewestAlarmsFirstUpToItsMaximum()
        {
            using (var preview = new AlarmPreviewControl { MaxItems = 2 })
            using (var picture = new Bitmap(4, 3))
            {
                object first = "first", second = "second", third = "third";
                preview.Add(picture, "1", first, true);
                preview.Add(picture, "2", second, true);
                preview.Add(picture, "3", third, true);

                Assert.Equal(new[] { third, second }, preview.PanelList.ConvertAll(p => p.Tag));
                Assert.Equal(2, preview.Controls.Count);

                preview.RemoveAlarm(third);
                Assert.Equal(new[] { second }, preview.PanelList.ConvertAll(p => p.Tag));
            }
        }

        // Added at the end of a full strip, the new alarm itself is the one that is dropped.
        [Fact]
        public void AlarmPreviewAppendingToAFullStripDropsTheNewAlarm()
        {
            using (var preview = new AlarmPreviewControl { MaxItems = 1 })
            using (var picture = new Bitmap(4, 3))
            {
                object first = "first";
                preview.Add(picture, "1", first, false);
                preview.Add(picture, "2", "second", false);

                Assert.Equal(new[] { first }, preview.PanelList.ConvertAll(p => p.Tag));
            }
        }
    }
}
