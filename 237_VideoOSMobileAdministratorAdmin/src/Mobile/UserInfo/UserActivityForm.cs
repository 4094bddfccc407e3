/*
 * Shows the live stream connections of the given mobile users and lets an operator close selected
 * streams. A timer, enabled in the constructor and disabled on closing, starts a task on each
 * tick. The task connects with ServerParams and calls UpdateUserStatus, which reads the server
 * status, drops users not in the given ids, and marshals to the UI thread to rebuild the list.
 * Kill copies the selected rows and sends a close command for each stream on a task, then
 * refreshes. A modal processing dialog is shown while that task runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Management;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Platform;
using Task = System.Threading.Tasks.Task;
using Thread = System.Threading.Thread;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserInfo
{
    /// <summary>
    /// Class displays and controls user activity
    /// </summary>
    public partial class UserActivityForm : Form
    {
        /// <summary>
        /// Ids whose connections are kept after each status read; the sequence is enumerated on
        /// every refresh by Contains and in the constructor by Count and First.
        /// </summary>
        private readonly IEnumerable<Guid> _userIds;
        /// <summary>
        /// Latest parsed status; written by UpdateUserStatus on a task and read by
        /// UpdateUserStatusUI on the UI thread.
        /// </summary>
        private ServerStatusExt _serverStatus;
        private bool _started;

        /// <summary>
        /// Group separators and one decimal place, e.g. 12345.67 becomes "12,345.7" under a culture
        /// using commas.
        /// </summary>
        private const string _decimalPrecisionCustomFormat = "#,0.0";

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="userIds">user id</param>
        public UserActivityForm(IEnumerable<Guid> userIds)
        {
            InitializeComponent();
            _userIds = userIds;
            // Enabling the timer here means polling runs until the form closes or the user pauses;
            // the first read is triggered separately on Load.
            SetStarted(true);

            // The id box is filled only for a single user; with several ids it stays empty.
            if (_userIds.Count() == 1)
            {
                textBoxUserId.Text = _userIds.First().ToString();
            }
        }

        /// <summary>
        /// Every connection, from both refresh and Kill, is made with these parameters, and Load
        /// starts the first one, so they are needed by then.
        /// </summary>
        public IServerParams ServerParams { get; set; }

        #region Form events
        
        void ButtonStartStopClick(object sender, EventArgs e)
        {
            SetStarted(false == _started);
        }

        /// <summary>
        /// The timer's Enabled state is the polling switch; the button text names the action a
        /// click will take next. The method returns the new state.
        /// </summary>
        bool SetStarted(bool started)
        {
            _started = started;
            timerRefresh.Enabled = _started;
            if (_started)
            {
                buttonStartStop.Text = "Pause";
            }
            else
            {
                buttonStartStop.Text = "Start";
            }
            return _started;
        }

        void ButtonKillClick(object sender, EventArgs e)
        {
            // Tag holds the user Guid and Text the stream id, both set when UpdateUserStatusUI
            // built each row; they are copied here because the task can't read the ListView.
            var selected = listViewConnections.SelectedItems.Cast<ListViewItem>()
                .Select(i => new { UserId = (Guid)i.Tag, VideoId = i.Text }).ToList();
            var task = new Task(() =>
                {
                    ServerConnector.Connect(ServerParams, delegate(SDK.Portable.Server.Base.Connection.Connection connection, SDK.Portable.Server.Registration.ServerData serverData)
                        {
                            // Used both as the wait for each command's result and as the pause
                            // before re-reading status.
                            var waittime = new TimeSpan(0, 0, 5);
                            // The selection was copied on the UI thread when the button was clicked.
                            foreach (var item in selected)
                            {
                                var userId = item.UserId;
                                // Each selected stream gets its own CloseStream command carrying
                                // its stream id as the VideoId parameter.
                                var command = new VideoOS.Mobile.Portable.MetaChannel.Command();
                                command.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.CloseStream);
                                command.SetCommandType(VideoOS.Mobile.Portable.MetaChannel.Command.CommandTypes.Command);
                                command.InputParams.Add(new Parameter
                                    {
                                        ParamName = "VideoId",
                                        ParamValue = item.VideoId
                                    });

                                var ce = new VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry();
                                ce.Command = command;

                                // The command is addressed to the owning user's id string, and
                                // ProcessResult waits up to five seconds for it.
                                var ar = connection.SendCommand(ce, userId.ToString());
                                connection.ProcessResult(ar, waittime);
                            }
                            // After all commands, the form pauses five seconds and then re-reads
                            // status over the same connection, so the rebuilt list reflects the
                            // closures.
                            Thread.Sleep(waittime);
                            UpdateUserStatus(connection, serverData);
                        });
                });
            task.Start();

            // The dialog is modal and gets a check that reports true once the Kill task has
            // completed.
            var form = new ProcessingForm(delegate
            {
                return task.IsCompleted;
            }, null, " ");
            form.ShowDialog();
        }

        void ButtonExitClick(object sender, EventArgs e)
        {
            Close();
        }

        void UserActivityFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer here prevents new refresh tasks from starting after the form
            // begins closing.
            SetStarted(false);
        }

        #endregion Form events

        #region Activity updates

        void TimerRefreshTick(object sender, EventArgs e)
        {
            // Connecting runs on a task so the UI thread is not blocked; UpdateUserStatus is
            // passed as the connect callback.
            var task = new Task(() =>
                {
                    ServerConnector.Connect(ServerParams, UpdateUserStatus);
                });
            task.Start();
        }

        /// <summary>
        /// Updates user status information
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="serverdata">Information about made connection to mobile server</param>
        void UpdateUserStatus(SDK.Portable.Server.Base.Connection.Connection connection, SDK.Portable.Server.Registration.ServerData serverdata)
        {
            var waitTime = new TimeSpan(0, 0, 5);
            var response = connection.Utilities.GetServerStatus(new VideoOS.Mobile.Portable.VideoChannel.Params.GetServerStatusParams(), waitTime);
            // A non-OK result throws inside the task, and the list keeps its previous contents.
            if (connection.Result != VideoOS.Mobile.Portable.MetaChannel.Command.CommandResultTypes.ResultOk)
            {
                throw new Exception(connection.ErrorMessage);
            }

            _serverStatus = new ServerStatusExt(response.Status, ServerStatusExt.ParseData.MobileUsers);
            // The list is filtered in place before display; with ids {A} and status users A and B,
            // only A remains.
            RemoveUnneededUsers(_serverStatus, _userIds);
            UpdateUserStatusUI();
        }

        void RemoveUnneededUsers(ServerStatusExt serverStatus, IEnumerable<Guid> userIds)
        {
            serverStatus.MobileUsers.RemoveAll(x =>
                {
                    return userIds.Contains(x.UserId) == false;
                });
        }

        /// <summary>
        /// Updates UI with user status information
        /// </summary>
        void UpdateUserStatusUI()
        {
            // This method is reached from a task, so it re-queues itself on the UI thread before
            // touching controls.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateUserStatusUI));
                return;
            }

            // The list is rebuilt from scratch on every refresh, so any row selection is cleared.
            listViewConnections.Items.Clear();

            foreach (var userExt in _serverStatus.MobileUsers)
            {
                // display all items. 

                foreach (var userConnection in userExt.MobileUser.UserConnections)
                {
                    var item = new ListViewItem(userConnection.StreamId.ToString());
                    item.SubItems.Add(userConnection.StreamData);
                    item.SubItems.Add(userConnection.Type);
                    item.SubItems.Add(userConnection.Stream);
                    item.SubItems.Add(userConnection.HardwareDecodingStatus);
                    item.SubItems.Add(userConnection.OutputBandwidth.BandwidthInKB.ToString(_decimalPrecisionCustomFormat));
                    // The FPSInTausents value is divided by 1000, so 25000 displays as "25.0".
                    item.SubItems.Add((userConnection.OutputBandwidth.FPSInTausents / 1000.0).ToString(_decimalPrecisionCustomFormat));
                    // Audio streams are looked up as microphones and all others as cameras. If no
                    // item is found, the row has no Device cell. Otherwise the characters <, > and
                    // ' in the name are replaced with underscores.
                    VideoOS.Platform.Item cameraItem = VideoOS.Platform.Configuration.Instance.GetItem(userConnection.ItemId, userConnection.StreamData=="Audio"? Kind.Microphone: Kind.Camera);
                    if (cameraItem != null)
                        item.SubItems.Add(CharactersSanitizer.SanitizedCustom(cameraItem.Name, "<>'", '_'));

                    // Kill reads this Tag back as the Guid of the user who owns the stream.
                    item.Tag = userExt.MobileUser.UserId;
                    listViewConnections.Items.Add(item);
                }
            }

            // The user name is shown only when exactly one user remains after filtering.
            if (_serverStatus.MobileUsers.Count == 1)
            {
                textBoxUserName.Text = _serverStatus.MobileUsers.First().UserName;
            }
        }

        #endregion Activity updates

        void UserActivityFormLoad(object sender, EventArgs e)
        {
            // Runs one refresh at once instead of waiting for the first timer tick.
            TimerRefreshTick(this, null);
        }

        void ListViewConnectionsSelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the stream id of the first selected row; the box keeps its last value when the
            // selection becomes empty.
            if (listViewConnections.SelectedItems.Count > 0)
            {
                textBoxVideoId.Text = listViewConnections.SelectedItems[0].Text;
            }
        }

        
    }
}
