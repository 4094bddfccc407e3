/*
 * Shows a small window for running the service interactively. The service starts once the window
 * is first shown, and a one-second timer refreshes the status label from ServiceStatus. Closing
 * the window in any way, including with the Stop button, stops the timer and then the service.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Status window of the data collector service run with -x: it starts the service when shown,
    /// shows its status, and stops it when closed.
    /// </summary>
    public class MainForm : Form
    {
        private readonly DataCollectorService _service;
        private readonly Label _labelStatus;
        private readonly Timer _timerStatus;

        public MainForm(DataCollectorService service)
        {
            _service = service;
            Text = "Data Collector Service";
            ClientSize = new Size(320, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            _labelStatus = new Label { Location = new Point(12, 12), AutoSize = true };
            var buttonStop = new Button { Text = "Stop", Location = new Point(12, 44) };
            // The button only closes the form, so stopping always goes through OnFormClosing.
            buttonStop.Click += (sender, e) => Close();
            Controls.Add(_labelStatus);
            Controls.Add(buttonStop);

            _timerStatus = new Timer { Interval = 1000 };
            _timerStatus.Tick += (sender, e) => ShowStatus();
        }

        protected override void OnShown(EventArgs e)
        {
            // Because the service starts in OnShown rather than in the constructor, the window is
            // already visible while the service starts.
            base.OnShown(e);
            _service.StartFromWindow();
            ShowStatus();
            _timerStatus.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _timerStatus.Stop();
            _service.StopFromWindow();
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in Controls, so it is disposed here; the label and the button
                // are disposed with the form's controls.
                _timerStatus.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ShowStatus()
        {
            _labelStatus.Text = "Status: " + _service.ServiceStatus;
        }
    }
}
