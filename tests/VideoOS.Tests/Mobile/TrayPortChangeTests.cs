/*
 * Drives the change-port dialog as a user would. A WinForms timer reads the two ports the form
 * shows, types new ones and presses OK, then records and closes each message box before cancelling
 * the form. The helper relies on OnItemClick returning only after the form closes, so all of this
 * happens in timer ticks while that call is running. The theory checks that equal ports and an
 * out-of-range port each yield exactly one warning box. TrayResources supplies the fixed texts and
 * icons that both tray test classes pass to the tray library.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.TrayController.Common.MenuItemDefinitions;
using VideoOS.Mobile.TrayController.Common.Resources;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The tray controller's "change port" menu entry (187): its form shows the two ports that the service is
    /// configured with and refuses new ports that it cannot use, each with its own warning, keeping the form open.
    /// </summary>
    public class TrayPortChangeTests
    {
        /// <summary>
        /// Fixed port resources: HTTP on 8081 and secured HTTP on 8082. The form is expected to
        /// show these as its starting values.
        /// </summary>
        private class PortResources : IChangePortMenuItemResources
        {
            public IChangePortMenuItemPortResources Port0 { get; } = new Port(ConnectionType.Http, 8081);
            public IChangePortMenuItemPortResources Port1 { get; } = new Port(ConnectionType.HttpSecured, 8082);
            public string ChangePortConfirmationMessage => "Change the ports?";
        }

        private class Port : IChangePortMenuItemPortResources
        {
            private readonly int _value;

            public Port(ConnectionType connectionType, int value)
            {
                ConnectionType = connectionType;
                _value = value;
            }

            public ConnectionType ConnectionType { get; }
            /// <summary>
            /// Returns the number given to the constructor on every call.
            /// </summary>
            public Func<int> PortValueProvider => () => _value;
            public string LabelInPortChangeForm => ConnectionType + " port";
            public string ConfigXmlNodeName => "configuration/HttpMetaChannel/Address";
            public string ConfigXmlAttributeKey => "Port";
        }


        /// <summary>
        /// Clicks the menu entry, types the two ports into its form and presses OK; every message box that
        /// follows is read and closed, then the form (still open) is cancelled. Gives the boxes' captions and texts.
        /// </summary>
        private static List<Tuple<string, string>> EnterPorts(string port0, string port1, out string[] shownPorts)
        {
            var boxes = new List<Tuple<string, string>>();
            string[] shown = null;
            bool typed = false;
            // A System.Windows.Forms.Timer raises Tick on the thread that created it, through that
            // thread's message loop, so the handler can touch forms directly. The form is polled
            // every 100 ms.
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().ToList();
                // Message boxes are matched by their runtime type name because the code has no
                // public type to refer to. Open boxes are handled before the port form, so each
                // warning is recorded and dismissed first.
                var box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box != null)
                {
                    // The box text is read from a private field by reflection. If that field is
                    // absent the recorded text is null, and the comparison in the theory fails.
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as string;
                    boxes.Add(Tuple.Create(box.Text, text));
                    box.Close();
                    return;
                }
                // Before the port form appears, and while it is hidden, ticks do nothing.
                var form = forms.OfType<ShowChangePortForm>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Text boxes are taken from the form's grandchild controls in their control order.
                // Index 0 is used as the first port and index 1 as the second.
                var portBoxes = form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<TextBox>().ToList();
                // On the first visit the shown values are kept, the new ones are typed and OK is
                // pressed. BeginInvoke queues the click, so validation and any message box start
                // after this tick handler has returned rather than inside it.
                if (!typed)
                {
                    typed = true;
                    shown = portBoxes.Select(t => t.Text).ToArray();
                    portBoxes[0].Text = port0;
                    portBoxes[1].Text = port1;
                    form.BeginInvoke(new Action(() => ((Button)form.AcceptButton).PerformClick()));
                }
                else if (boxes.Count > 0)
                {
                    // A later visit with at least one box recorded means the form stayed open
                    // after OK. Polling stops and Cancel is pressed, which lets OnItemClick
                    // return. While no box has appeared, the handler keeps waiting.
                    user.Stop();
                    form.BeginInvoke(new Action(() => ((Button)form.CancelButton).PerformClick()));
                }
            };
            user.Start();
            // Blocks until the form closes. The timer handler does all of the user's work
            // meanwhile.
            new ChangePortMenuItem(new TrayResources(), new PortResources()).OnItemClick(null, EventArgs.Empty);
            // Stopped again for the case where the form closed without the handler reaching its
            // own Stop.
            user.Stop();
            shownPorts = shown;
            return boxes;
        }

        /// <summary>
        /// Two refusals: identical port numbers, and 70000, which is above the highest TCP port,
        /// 65535.
        /// </summary>
        [Theory]
        [InlineData("8081", "8081", nameof(Messages.MsgPortNumbersMustDiffer))]
        [InlineData("8081", "70000", nameof(Messages.MsgInvalidPortNumber))]
        public void PortsThatCannotServeAreRefusedWithTheirOwnWarning(string port0, string port1, string messageName)
        {
            var boxes = EnterPorts(port0, port1, out var shownPorts);

            Assert.Equal(new[] { "8081", "8082" }, shownPorts);
            // The expected text is read from the Messages property named by the test data, so the
            // test follows whatever that resource currently says.
            var expected = (string)typeof(Messages).GetProperty(messageName).GetValue(null);
            // An empty resource could match an empty box text, so the expected text must be
            // non-empty.
            Assert.False(string.IsNullOrEmpty(expected));
            // One warning only: the form stayed open (no confirmation of a change followed) until it was cancelled.
            Assert.Equal(new[] { Tuple.Create(Messages.MsgCaptionWarning, expected) }, boxes);
        }
    }

    /// <summary>The texts and icons that a product's tray hands to the tray library.</summary>
    internal class TrayResources : IResourceProvider
    {
        /// <summary>
        /// The main icon is a real system icon; every other icon and the main image are null.
        /// </summary>
        public Icon MainIcon => SystemIcons.Application;
        public Image MainImage => null;
        public Icon ServiceStopped => null;
        public Icon ServiceRunning => null;
        public Icon ServicePending => null;
        public Icon ServiceStopping => null;
        public Icon Disconnected => null;
        public Icon Missing => null;
        public string CompanyFullName => "Company";
        public string CompanyLink => "";
        public bool IsOemed => false;
        public string ApplicationName => "Mobile Server Manager";
        public string ServerName => "Mobile Server";
        public string ServerNameWithVersion => "Mobile Server";
        public string ManagerName => "Mobile Server Manager";
        public string RegistrySubkeyName => "";
        public string ConfiguratioPath => "";
        public string ShortServiceName => "MobileServer";
        /// <summary>
        /// Virtual so that a test can override it. TrayControllerStartTests throws from it to make
        /// the tray form's setup fail.
        /// </summary>
        public virtual string ExitGracefullyWindowsMessage => "WM_ASKTRAYQUIT";
        public string CompanyLinkTrayManagerHelp => "";
        public string VersionStringTrayManagerAboutBox => "";
        public string ServiceExeFileName => "";
        public string InitializedWithWarningsRegisterMessage => "";
        public string InitializedWithWarningsCommunicationMessage => "";
        public string ProgramDataOemName => "";
    }
}
