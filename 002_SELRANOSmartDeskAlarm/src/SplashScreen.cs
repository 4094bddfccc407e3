using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SELRANO.SmartDesk.Alarm
{
    /// <summary>
    /// The start-up splash: edition, version and the current start step, shown on its own thread
    /// so that it stays responsive while the desk connects; any thread may set its status or
    /// close it.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen splashForm;
        private readonly Label _LblStatus;

        private SplashScreen(string edition, string version, Point location)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = location;
            ClientSize = new Size(400, 160);
            ShowInTaskbar = false;
            TopMost = true;
            BackgroundImage = Properties.Resources.splash;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackColor = Color.White;
            Controls.Add(new Label { Text = "Smart Alarm " + edition + " " + version, Location = new Point(12, 12), AutoSize = true, BackColor = Color.Transparent });
            _LblStatus = new Label { Location = new Point(12, 130), AutoSize = true, BackColor = Color.Transparent };
            Controls.Add(_LblStatus);
        }

        public static void ShowSplashScreen(string edition, string version, Point location)
        {
            if (splashForm != null)
            {
                return;
            }
            // The form is made on the splash thread, which owns its window; the caller waits
            // until its handle exists, so SetStatus can marshal to it at once.
            ManualResetEvent created = new ManualResetEvent(false);
            Thread splashThread = new Thread(() =>
            {
                splashForm = new SplashScreen(edition, version, location);
                splashForm.HandleCreated += (s, e) => created.Set();
                Application.Run(splashForm);
            });
            splashThread.IsBackground = true;
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start();
            created.WaitOne(5000);
        }

        public static void SetStatus(string status)
        {
            SplashScreen form = splashForm;
            if (form != null && form.IsHandleCreated)
            {
                form.BeginInvoke((MethodInvoker)(() => form._LblStatus.Text = status));
            }
        }

        public static void CloseForm()
        {
            SplashScreen form = splashForm;
            splashForm = null;
            if (form != null && form.IsHandleCreated)
            {
                form.BeginInvoke((MethodInvoker)form.Close);
            }
        }
    }
}
