/*
 * Collects setup information, through the recording server, for every hardware chosen on the
 * scanning page or handed in as detected devices. One task is built per hardware and one grid row
 * per task, and the row keeps the task in Tag. HardwareSetupInfoTabPageShown starts a
 * HardwareSetupInfoManager whose work items run through a SmartThreadPool capped at
 * _setupInfoCollectMaxThreads. Each response sets its task's state and refreshes its row on the UI
 * thread. Completion or Stop clears _setupInfoCollecting, and Next is then enabled when any task
 * succeeded. Leaving forward passes the succeeded tasks to ProcessTasksResults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Communication;
using VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Common.Integration.Threading;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's setup information page (its code was lost with the other pages'): the recording
    /// server collects each chosen hardware's definition and settings through 064's
    /// HardwareSetupInfoManager, at most setupInfoCollectMaxThreads at a time; each row shows its
    /// task's state, and a failed row's status tells why when clicked. The hardware that answered is
    /// what HardwareToAdd holds when the page is left forward (the caller adds it).
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        /// <summary>
        /// Created on the first start and reused on later visits, so the thread cap holds across
        /// visits.
        /// </summary>
        private SmartThreadPool _setupInfoThreadPool;
        /// <summary>
        /// One task per grid row. The list is rebuilt on each forward visit, and its states drive
        /// Next, Stop and the cancel logic.
        /// </summary>
        private List<HardwareSetupInfoTask> _setupInfoTasks = new List<HardwareSetupInfoTask>();
        /// <summary>
        /// Used only in DetectedAutomatically mode, in place of the scanning page's selection.
        /// </summary>
        private IList<IDetectedDeviceInfo> _detectedDevices;
        /// <summary>
        /// True from the start of collection until completion or Stop. While true, Next stays
        /// disabled.
        /// </summary>
        private bool _setupInfoCollecting;

        /// <summary>
        /// The hardware whose setup information was collected (HardwareToAdd) and the tasks that failed.
        /// </summary>
        public HardwareSetupInfoManager HardwareSetupInfoManager { get; private set; }

        /// <summary>
        /// The wizard over the devices that the recording servers detected: their setup information is
        /// collected at once (no scan), then they are named and grouped.
        /// </summary>
        public void Initialize(Guid recorderId, IServerCommandResponse serverCommandResponse, IServerConfigurationManager serverConfigurationManager, Microsoft.Extensions.Logging.ILogger logger, HardwareDetectionWizardMode wizardMode,
            CredentialSelections credentialSelections, DriverSelections driverSelections, AddressIntervalSelections addressIntervalSelections, IList<IDetectedDeviceInfo> detectedDevices,
            int maxAddHardwareItems, int setupInfoCollectMaxThreads, IHostingConfigurationProvider hostingConfigurationProvider, ImageList treeImageList)
        {
            // Delegates to the other overload, with an empty address interval selection when null
            // is given and a new DeviceGroupSelections.
            Initialize(recorderId, serverCommandResponse, serverConfigurationManager, logger, wizardMode, credentialSelections, driverSelections,
                addressIntervalSelections ?? new AddressIntervalSelections(), new DeviceGroupSelections(), maxAddHardwareItems, setupInfoCollectMaxThreads, hostingConfigurationProvider, treeImageList);
            _detectedDevices = detectedDevices;
            // In DetectedAutomatically mode the form goes straight to this page once it is shown.
            Shown += (s, e) =>
            {
                if (WizardMode == HardwareDetectionWizardMode.DetectedAutomatically)
                    PrepareAndSelectTab(TabPage.HardwareSetupInfo, false);
            };
        }

        private void PrepareHardwareSetupInfoTabPage(bool isNavigatingBack)
        {
            // The detected devices' wizard starts here: there is no page before it.
            btnBack.Enabled = WizardMode != HardwareDetectionWizardMode.DetectedAutomatically;
            if (isNavigatingBack)
            {
                FindSetupInfoBtnNextState();
                return;
            }
            _requireConfirmCancel = true;
            if (WizardMode == HardwareDetectionWizardMode.DetectedAutomatically)
            {
                // Detected devices keep their own recording server and login, have no secure port,
                // custom data or hosted hardware, and also get the wizard's selected credentials.
                _setupInfoTasks = _detectedDevices.Select(d => SetupInfoTaskWithCredentials(new HardwareSetupInfoTask(d.RecordingServerId, d.IPAddress, d.Port, false, 0,
                    d.UserName, d.Password, string.Empty, d.DriverNumber, d.MacAddress, null))).ToList();
            }
            else
            {
                // Scanned hardware always belongs to _recorderId. Hosted hardware is matched by
                // ManufacturerId, as on the scanning page.
                _setupInfoTasks = _selectedDiscoveries.Select(d => new HardwareSetupInfoTask(_recorderId, d.Address, d.Port, d.UseSecurePort, d.SecurePort,
                    d.UserName, d.Password, d.CustomData, d.DriverNumber, d.MacAddress,
                    _hostedScanParameters?.Servers.SelectMany(s => s.Hardware).FirstOrDefault(h => h.ManufacturerId == d.ManufacturerId))).ToList();
            }

            dataGridHardwareSetupInfo.Rows.Clear();
            foreach (HardwareSetupInfoTask task in _setupInfoTasks)
            {
                // A driver number not found among DriverSelections leaves the driver column empty.
                DriverSelection driver = DriverSelections.Items.FirstOrDefault(d => d.Number == task.DriverNumber);
                int rowIndex = dataGridHardwareSetupInfo.Rows.Add(task.HostedHardware?.Name, task.Address, Convert.ToString(task.Port, CultureInfo.CurrentCulture), driver?.Name, null);
                dataGridHardwareSetupInfo.Rows[rowIndex].Tag = task;
                SetupInfoShowState(dataGridHardwareSetupInfo.Rows[rowIndex]);
            }
            // Kept at least 1 so an empty task list still gives a valid range. With 5 tasks, each
            // of the 5 responses moves the bar one step.
            collectingProgressBar.Maximum = Math.Max(1, _setupInfoTasks.Count);
            collectingProgressBar.Value = 0;
        }

        /// <summary>
        /// Adds the selected credentials to the given task and returns that same task.
        /// </summary>
        private HardwareSetupInfoTask SetupInfoTaskWithCredentials(HardwareSetupInfoTask task)
        {
            // Besides the device's own login, the credentials the wizard was given are tried.
            foreach (CredentialSelection credential in CredentialSelections.Items.Where(c => c.Selected))
                task.Credentials.Add(credential.Credential);
            return task;
        }

        private void HardwareSetupInfoTabPageShown(bool isNavigatingBack)
        {
            // With no tasks, nothing is started and Next keeps its state.
            if (isNavigatingBack || _setupInfoTasks.Count == 0)
                return;

            // A new manager on each forward visit. The public property exposes it to the caller
            // afterwards.
            HardwareSetupInfoManager = new HardwareSetupInfoManager(_serverCommandResponse, _serverConfigurationManager.ConfigurationManager);
            if (_setupInfoThreadPool == null)
                _setupInfoThreadPool = new SmartThreadPool(60000, Math.Max(1, _setupInfoCollectMaxThreads), 0);
            _setupInfoCollecting = true;
            btnStopCollecting.Enabled = true;
            btnNext.Enabled = false;
            // A local copy, so the work items keep using this visit's manager even if the property
            // is replaced later.
            HardwareSetupInfoManager manager = HardwareSetupInfoManager;
            manager.StartTasksAsync(SetupInfoResponseReceived, _setupInfoTasks, completed => SetupInfoUpdate(SetupInfoCompleted), state =>
            {
                // Each task waits for its turn in the wizard's pool, so that no more than the
                // configured number of hardware are asked at once.
                ManualResetEventSlim done = new ManualResetEventSlim();
                _setupInfoThreadPool.QueueWorkItem<object>(s =>
                {
                    try
                    {
                        // done is set in finally, so the waiting thread is released even when the
                        // work item throws.
                        manager.HardwareSetupInfoProcessWorkItem(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                // A canceled task is not waited for (the pool drops what has not started when
                // the wizard closes).
                while (!done.Wait(500) && ((HardwareSetupInfoTask)state).State != HardwareSetupInfoTaskState.Canceled)
                {
                }
            });
        }

        private bool SetupInfoResponseReceived(object sender, HardwareSetupInfoResponseEventArgs e)
        {
            // The manager decides the task's new state from the response, and the row and bar are
            // then refreshed on the UI thread.
            e.Task.State = HardwareSetupInfoManager.HardwareSetupInfoSetupResponseReceived(e.Task, e.Response, e.Uri);
            SetupInfoUpdate(() =>
            {
                DataGridViewRow row = dataGridHardwareSetupInfo.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == e.Task);
                if (row != null)
                    SetupInfoShowState(row);
                // Keeps the bar from passing its maximum if more responses come than there are
                // tasks.
                if (collectingProgressBar.Value < collectingProgressBar.Maximum)
                    collectingProgressBar.PerformStep();
            });
            // Handled here: nothing is left for the caller to register.
            return true;
        }

        private void SetupInfoUpdate(System.Action update)
        {
            // BeginInvoke needs a window handle. Updates that arrive while closing, or before the
            // handle exists, are dropped.
            if (!_isClosing && IsHandleCreated)
                BeginInvoke(update);
        }

        private void SetupInfoCompleted()
        {
            // Reached on normal completion and on Stop. Every row is redrawn, so canceled tasks
            // show their final state.
            _setupInfoCollecting = false;
            btnStopCollecting.Enabled = false;
            collectingProgressBar.Value = collectingProgressBar.Maximum;
            foreach (DataGridViewRow row in dataGridHardwareSetupInfo.Rows)
                SetupInfoShowState(row);
            FindSetupInfoBtnNextState();
        }

        private void SetupInfoShowState(DataGridViewRow row)
        {
            HardwareSetupInfoTask task = (HardwareSetupInfoTask)row.Tag;
            string text;
            ImageListIndex image;
            switch (task.State)
            {
                case HardwareSetupInfoTaskState.Running:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusRunning;
                    image = ImageListIndex.Running;
                    break;
                case HardwareSetupInfoTaskState.Succeeded:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusSuccess;
                    image = ImageListIndex.Checkmark;
                    break;
                case HardwareSetupInfoTaskState.TimedOut:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusTimeout;
                    image = ImageListIndex.Error;
                    break;
                case HardwareSetupInfoTaskState.Failed:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusFailed;
                    image = ImageListIndex.Error;
                    break;
                case HardwareSetupInfoTaskState.Canceled:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusCanceled;
                    image = ImageListIndex.Cancel;
                    break;
                // Covers Pending and any state not listed above.
                default:
                    text = HardwareDetectionResources.HardwareSetupInfoGridStatusPending;
                    image = ImageListIndex.Hourglass;
                    break;
            }
            // Cell 4 is the status column, which dataGridHardwareSetupInfo_CellClick also reads.
            row.Cells[4].Value = text;
            ((DataGridViewTextAndImageCell)row.Cells[4]).Image = GetImage(image);
        }

        private void FindSetupInfoBtnNextState()
        {
            // Requires collection to be over and at least one task to have succeeded. Failed,
            // timed-out and canceled tasks alone leave Next disabled.
            btnNext.Enabled = !_setupInfoCollecting && _setupInfoTasks.Any(t => t.State == HardwareSetupInfoTaskState.Succeeded);
        }

        private bool ValidateAndSaveHardwareSetupInfoTabPage()
        {
            // Cleared first, so leaving forward again after going back does not add the same
            // results twice.
            HardwareSetupInfoManager.Clear();
            HardwareSetupInfoManager.ProcessTasksResults(_setupInfoTasks.Where(t => t.State == HardwareSetupInfoTaskState.Succeeded).ToList());
            return true;
        }

        private void btnStopCollecting_Click(object sender, EventArgs e)
        {
            // A task still waiting or running is canceled: its answer, if it comes, is ignored.
            SetupInfoCancelTasks();
            // Completes at once without waiting for tasks that are still running.
            SetupInfoCompleted();
        }

        private void SetupInfoCancelTasks()
        {
            // Only pending and running tasks are canceled; finished states are kept.
            foreach (HardwareSetupInfoTask task in _setupInfoTasks.Where(t => t.State == HardwareSetupInfoTaskState.Pending || t.State == HardwareSetupInfoTaskState.Running))
                task.State = HardwareSetupInfoTaskState.Canceled;
        }

        private void dataGridHardwareSetupInfo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only a click on the status column shows a task's error, and only when the task has
            // one.
            if (e.RowIndex < 0 || e.ColumnIndex != 4)
                return;
            HardwareSetupInfoTask task = (HardwareSetupInfoTask)dataGridHardwareSetupInfo.Rows[e.RowIndex].Tag;
            if (!string.IsNullOrEmpty(task.ErrorMessage))
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, task.ErrorMessage, this);
        }

        private void HardwareSetupInfoDialogShutdown()
        {
            // Canceling sets the state that the polling loop in HardwareSetupInfoTabPageShown
            // watches, so threads waiting on a queued task return within 500 ms.
            SetupInfoCancelTasks();
        }
    }
}
