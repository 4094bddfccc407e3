/*
 * Shows the failover server's state in a window when it runs as a desktop process. Loading the
 * form starts the service, and closing it stops it. A one-second timer copies the shared state
 * into labels and into a list of watched recorders. The list is keyed by recorder Guid, and rows
 * are added, updated and removed to match the state.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Status form for failover server process.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Started when the form loads and stopped when it closes.
        /// </summary>
        private FailoverService service;

        private System.Windows.Forms.Timer timerStatus;
        private Label labelStatus;
        private Label label1;
        private Button buttonStop;
        private Label labelConnection;
        private Label label2;
        private Label label3;
        private Label labelWatching;
        private ListView listviewRecorders;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label lblFailingServer;
        private Label label5;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        /// <param name="service">The service.</param>
        public MainForm(FailoverService service)
        {
            this.service = service;
            InitializeComponent();
            // The timer is created inside InitializeComponent, so it can only be started after
            // that call; its interval there is 1000 ms.
            timerStatus.Start();
        }

       

        private void TimerStatus_Tick(object sender, EventArgs e)
        {
            // Holds SyncRoot, the object used to sync access to the server state, for the whole
            // refresh, so the labels and rows are read under one lock.
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                labelStatus.Text = FailoverServiceState.Instance.State.ServiceStatus.ToString();
                labelConnection.Text = FailoverServiceState.Instance.State.ConnectStatus.ToString();
                labelWatching.Text = FailoverServiceState.Instance.State.WatchingState.ToString();
                lblFailingServer.Text = FailoverServiceState.Instance.State.FailingRecorderHostName;
                // The port is appended only when a failing host name is present, giving for
                // example "srv1:1234"; otherwise the label stays empty.
                if (!string.IsNullOrEmpty(lblFailingServer.Text))
                    lblFailingServer.Text = lblFailingServer.Text + ":" + FailoverServiceState.Instance.State.FailingRecorderHostPort.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Copied into a list because it is enumerated again by the cleanup query below.
                var records = FailoverServiceState.Instance.State.RecorderWatchItems.Select(w => new
                {
                    Id = w.RecorderId,
                    EndPointAddress = w.RecorderEndPoint,
                    Position = w.Position,
                    Errors = w.Errors
                })
                .ToList();

                foreach (var record in records)
                {
                    ListViewItem lvi;
                    // Rows are found by Name, which holds the recorder Guid as text, not by their
                    // displayed text.
                    int index = listviewRecorders.Items.IndexOfKey(record.Id.ToString());
                    if (index > -1)
                    {
                        lvi = listviewRecorders.Items[index];
                        // SubItems[0] is the row's own text, so column one shows the endpoint,
                        // column two the position and column three the errors.
                        lvi.SubItems[0].Text = record.EndPointAddress;
                        lvi.SubItems[1].Text = record.Position.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        lvi.SubItems[2].Text = record.Errors.ToString();
                    }
                    else
                    {
                        // The constructor's text is replaced by the endpoint two lines below, so
                        // the Guid survives only in Name.
                        lvi = new ListViewItem(record.Id.ToString());
                        lvi.Name = record.Id.ToString();
                        lvi.Text = record.EndPointAddress;
                        lvi.SubItems.Add(record.Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        lvi.SubItems.Add(record.Errors.ToString());
                        listviewRecorders.Items.Add(lvi);
                    }
                }
                
                //Cleanup
                var removedRecorders = (from ListViewItem item in listviewRecorders.Items
                                        where !records.Any(r => r.Id.Equals(new Guid(item.Name)))
                                        select item).ToList();

                foreach (var item in removedRecorders)
                {
                    listviewRecorders.Items.Remove(item);
                }
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            service.StartFromWindow();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every way of closing, including the stop button and CloseSafe, stops the service.
            service.StopFromWindow();
        }

        /// <summary>
        /// May be called from any thread. Off the UI thread it re-invokes itself through Invoke,
        /// which blocks the caller until the close has run.
        /// </summary>
        internal void CloseSafe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => CloseSafe()));
                return;
            }

            Close();
        }
    }
}
