/*
 * Clicks the tray's About menu entry with a version provider that answers "2.1". It then finds the
 * opened About box and checks that one of its labels starts with "Version 2.1".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.TrayController.Common.MenuItemDefinitions;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The tray menu's About entry (187) opens its window with the version that the tray hands it.
    /// </summary>
    public class TrayAboutTests
    {
        [Fact]
        public void AboutOpensItsWindowWithTheGivenVersion()
        {
            // The lambda ignores its argument and always answers "2.1". OnItemClick is called
            // directly with a null sender and empty event arguments.
            new AboutMenuItem(new TrayResources(), separator => "2.1").OnItemClick(null, EventArgs.Empty);

            var about = Application.OpenForms.OfType<AboutBox>().Single();
            try
            {
                // Looks exactly one level below the box's top-level controls, so the version text
                // must sit in a grandchild control of the box.
                var texts = about.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Select(c => c.Text);
                Assert.Contains(texts, text => text.StartsWith("Version 2.1", StringComparison.Ordinal));
            }
            finally
            {
                // Closing the box in finally keeps a failed assertion from leaving it in
                // Application.OpenForms, where the Single call of a later test would find two
                // boxes.
                about.Close();
            }
        }
    }
}
