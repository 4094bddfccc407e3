using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Recorder.Service
{
    /// <summary>
    /// The recording server's Windows service. "-window" or "-x" shows <see cref="MainForm"/> and runs the
    /// recorder in this process; else the service control manager runs it (ServiceBase.Run).
    /// </summary>
    public class RecorderService : ServiceBase
    {
        private IRecorder _recorder;
        private Thread _recorderThread;
        private MainForm _mainForm;

        public RecorderService()
        {
            CanShutdown = true;
            ServiceName = OemResources.Instance.Recorder.ServiceName;
        }

        public ServiceState State { get; } = new ServiceState();

        /// <summary>
        /// Whether a media database of the running recorder is being repaired.
        /// </summary>
        public bool IsDatabaseRebuilding
        {
            get { return Recorder.Instance != null && new SysTrayState(Recorder.Instance).IsDatabaseRebuilding; }
        }

        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.IndexOf("-window", StringComparison.OrdinalIgnoreCase) != -1 || arg.IndexOf("-x", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    RecorderProcessParameters.Instance.RunAsWindow = true;
                }
            }

            var service = new RecorderService();
            if (RecorderProcessParameters.Instance.RunAsWindow)
            {
                service._mainForm = new MainForm(service);
                Application.Run(service._mainForm);
            }
            else
            {
                ServiceBase.Run(service);
            }
        }

        /// <summary>
        /// Starts the recorder when the service runs as a window; a failure is shown and ends the process.
        /// </summary>
        public void StartFromWindow()
        {
            try
            {
                OnStart(null);
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                MessageBox.Show(ex.Message);
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Called by MainForm when the window is closed.
        /// </summary>
        public void StopFromWindow()
        {
            OnStop();
        }

        /// <summary>
        /// Creates the recorder and starts it on a thread of its own; its start-up reports to the log.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            ChangeStatus(ServiceStatus.StartPending);
            _recorder = RecorderFactory.Create();
            _recorder.CommunicationStateChanged += Recorder_CommunicationStateChanged;
            _recorder.RequestShutdown += Recorder_RequestShutdown;
            _recorder.RecorderDeleted += Recorder_RequestShutdown;
            _recorderThread = new Thread(RecorderThreadFunction) { Name = "Recorder start" };
            _recorderThread.Start();
        }

        protected override void OnStop()
        {
            ChangeStatus(ServiceStatus.StopPending);
            if (_recorder != null)
            {
                _recorder.Shutdown();
                _recorderThread.Join(TimeSpan.FromSeconds(30));
                _recorder.Close();
                _recorder = null;
            }
            ChangeStatus(ServiceStatus.Stopped);
        }

        protected override void OnShutdown()
        {
            OnStop();
            base.OnShutdown();
        }

        private void RecorderThreadFunction()
        {
            try
            {
                _recorder.Start();
                ChangeStatus(ServiceStatus.Running);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Recorder start failed: " + ex);
                if (!_recorder.IsClosing)
                {
                    ChangeStatus(ServiceStatus.Stopped);
                }
            }
        }

        private void Recorder_RequestShutdown(object sender, EventArgs e)
        {
            if (_mainForm != null)
            {
                _mainForm.BeginInvoke(new MethodInvoker(_mainForm.Close));
            }
            else
            {
                Stop();
            }
        }

        private void Recorder_CommunicationStateChanged(object sender, CommunicationStateEventArgs e)
        {
            ConnectStatus status = e.ConnectionState == ServerConnectionState.Connected
                ? (e.AttachState == AttachState.Attached ? ConnectStatus.Connected : ConnectStatus.ConnectedAttachPending)
                : e.ConnectionState == ServerConnectionState.Reconnecting ? ConnectStatus.Reconnecting : ConnectStatus.Disconnected;
            lock (State.SyncRoot)
            {
                State.BasicServiceState.ConnectStatus = status;
            }
        }

        private void ChangeStatus(ServiceStatus status)
        {
            lock (State.SyncRoot)
            {
                State.BasicServiceState.ServiceStatus = status;
            }
        }

        /// <summary>
        /// What the window shows: the service's status and its connection to the management server.
        /// </summary>
        public sealed class ServiceState
        {
            public object SyncRoot
            {
                get { return this; }
            }

            public RecorderServiceState BasicServiceState { get; } = new RecorderServiceState();
        }
    }
}
