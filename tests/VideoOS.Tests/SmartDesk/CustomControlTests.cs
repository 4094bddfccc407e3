/*
 * Tests three custom WinForms controls. CustomForm must fade out and back in, raising one change
 * event per hide or show. AlarmPreviewControl must keep its panels newest first, capped at
 * MaxItems, and handle selection after a removal. FadeButton must draw the image that matches its
 * state, which the test checks by rendering the button to a bitmap and sampling one pixel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SELRANO.Calbevia.UI.CustomControl;
using Xunit;

namespace VideoOS.Tests.SmartDesk
{
    public class CustomControlTests
    {
        [Fact]
        public void CustomFormFadesOutAndInAndTellsOfEachChange()
        {
            // A short BlendTime keeps the fade quick. The asserts run straight after HideWindow
            // and ShowWindow, so the fades must finish within those calls.
            using (var form = new CustomForm { BlendTime = 40 })
            {
                int changes = 0;
                // The expected count of 2 means the first Show is not counted, only the HideWindow
                // and ShowWindow that follow.
                form.HideOrShowEventChanged += (sender, e) => changes++;
                form.Show();
                Assert.NotNull(form.BackgroundImage);

                form.HideWindow();
                Assert.False(form.Visible);
                Assert.False(form.IsShown);

                form.ShowWindow();
                Assert.True(form.Visible);
                Assert.True(form.IsShown);
                // Once it has faded back in, the form must be fully opaque again.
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
                // The panels' Tags are the objects passed in. With MaxItems at 2, the third add
                // pushes out the first, leaving third then second.
                preview.Add(picture, "1", first, true);
                preview.Add(picture, "2", second, true);
                preview.Add(picture, "3", third, true);

                Assert.Equal(new[] { third, second }, preview.PanelList.ConvertAll(p => p.Tag));
                Assert.Equal(2, preview.Controls.Count);

                // Stepping after the selected alarm was removed starts again at the first one.
                preview.setSelectedAlarm(third);
                preview.RemoveAlarm(third);
                Assert.Equal(new[] { second }, preview.PanelList.ConvertAll(p => p.Tag));
                // With the selected alarm gone, the next selection starts from the first remaining
                // panel.
                Assert.Same(second, preview.SelectNextAlarm());
            }
        }

        // Added at the end of a full strip, the new alarm stays and the oldest one is dropped.
        [Fact]
        public void AlarmPreviewAppendingToAFullStripDropsTheOldestAlarm()
        {
            using (var preview = new AlarmPreviewControl { MaxItems = 1 })
            using (var picture = new Bitmap(4, 3))
            {
                object first = "first", second = "second";
                // Adding with false puts the alarm at the end of the strip. With MaxItems at 1,
                // the second add keeps second and drops first.
                preview.Add(picture, "1", first, false);
                preview.Add(picture, "2", second, false);

                Assert.Equal(new[] { second }, preview.PanelList.ConvertAll(p => p.Tag));
            }
        }

        /// <summary>
        /// Exposes the protected mouse handlers so a test can simulate the pointer entering the
        /// button and a left-button press without real input.
        /// </summary>
        private class PointedFadeButton : FadeButton
        {
            public void Enter() { OnMouseEnter(EventArgs.Empty); }
            public void Press() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)); }
        }

        /// <summary>
        /// A single-color 8×8 bitmap means any sampled pixel shows which of the four images was
        /// drawn.
        /// </summary>
        private static Bitmap Solid(Color color)
        {
            var bitmap = new Bitmap(8, 8);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }

        /// <summary>
        /// Renders the control into an off-screen bitmap and samples pixel (2, 2), which lies
        /// inside the 8×8 button. The bitmap is disposed, and only the Color value is returned.
        /// </summary>
        private static Color Shown(Control control)
        {
            using (var shot = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
                return shot.GetPixel(2, 2);
            }
        }

        // A disabled button shows its disabled image, a pressed one under the pointer its down
        // image, else its default image.
        [Fact]
        public void FadeButtonShowsTheImageOfItsState()
        {
            using (var button = new PointedFadeButton { Size = new Size(8, 8) })
            {
                button.DefaultImage = Solid(Color.Green);
                button.HoverImage = Solid(Color.Yellow);
                button.DownImage = Solid(Color.Blue);
                button.DisabledImage = Solid(Color.Red);

                // The colors are compared with ToArgb because Color equality also compares names,
                // so a named color never equals the unnamed pixel color read back from the bitmap.
                Assert.Equal(Color.Green.ToArgb(), Shown(button).ToArgb());
                button.Press();
                // Pressing without the pointer over the button still shows the default image. Once
                // the pointer enters while the button is pressed, the down image shows. Disabling
                // the button overrides both.
                Assert.Equal(Color.Green.ToArgb(), Shown(button).ToArgb());
                button.Enter();
                Assert.Equal(Color.Blue.ToArgb(), Shown(button).ToArgb());
                button.Enabled = false;
                Assert.Equal(Color.Red.ToArgb(), Shown(button).ToArgb());
            }
        }
    }
}
