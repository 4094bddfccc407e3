/*
 * Shows a mobile server's status (up-since time, output bandwidth, CPU usage) and a list of its
 * connected mobile users with per-user bandwidth and stream counts. Status arrives two ways.
 * Activation starts a background task that connects through ServerConnector and calls
 * UpdateServerStatus, and the base class pushes updates into ServerStateMangerOnServerStateUpdate.
 * Both paths filter users with RemoveUnneededUsers and then go through UpdateServerStatusUI, which
 * moves to the UI thread and drops status for any server other than ServerParams.ServerId. In
 * extended admin mode the control keeps users in every login state, shows remote endpoints, and
 * enables buttons to disconnect selected users or open their activity form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.UserInfo;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.SDK.Portable.Management;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class StatusUserControl : BasePanelControl, IUserControl
    {
        /// <summary>
        /// Display text for each login state. Unauthorized deliberately reuses the LoggedIn text. A
        /// state missing from this map shows the Initial text, because UpdateMobileUsersList starts
        /// from that value and swallows the failed lookup.
        /// </summary>
        public static Dictionary<LoginState, string> LoginStates =
            new Dictionary<LoginState, string>
            {
                {LoginState.Initial, Resources.StatusUserControl_LoginStates_Unknown},
                {LoginState.Connected, Resources.StatusUserControl_LoginStates_Connected},
                {LoginState.LoggedIn, Resources.StatusUserControl_LoginStates_LoggedIn},
                {LoginState.Unauthorized, Resources.StatusUserControl_LoginStates_LoggedIn},
            };

        internal delegate void SetAutoUpdateStateDelegate(bool bNewState);

        /// <summary>
        /// Raised by OnUserChange; the null check there means nothing happens when there are no
        /// subscribers.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Bandwidth values below this count as zero when choosing between the decimal-KB and KB
        /// figures for display.
        /// </summary>
        private const double _zeroBandwidthThreshold = 0.0001;
        /// <summary>
        /// At most one decimal place, dropped when it is zero: 12.345 shows as "12.3" and 5.0 as
        /// "5".
        /// </summary>
        private const string _decimalPrecisionCustomFormat = "0.#";
        /// <summary>
        /// 24-hour time, then day, abbreviated month name and four-digit year; the month name
        /// follows the current culture.
        /// </summary>
        private const string _dateTimeCustomFormat = "HH:mm:ss, dd-MMM-yyyy";
        /// <summary>
        /// True by default, so RemoveUnneededUsers keeps only logged-in users; extended admin mode
        /// clears it so every connection is listed.
        /// </summary>
        private bool _filterConncetions = true;
        /// <summary>
        /// Last status fetched by UpdateServerStatus, parsed with all data.
        /// </summary>
        private ServerStatusExt _serverStatus;

        #region New Design
        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }
        #endregion

        /// <summary>
        /// Installs the column sorter used by ListViewMobileUsersUsersColumnClick. Without a direct
        /// streaming license, the fMP4 column is hidden by giving it zero width rather than
        /// removing it, so later column positions stay unchanged.
        /// </summary>
        public StatusUserControl()
        {
            InitializeComponent();
            var listViewItemSorter = new ListViewColumnSorterExt();
            listViewMobileUsersUsers.ListViewItemSorter = listViewItemSorter;
            if (!LicenseWrapper.Instance.DirectStreamingEnabled())
            {
                columnHeaderVideoFMp4Count.Width = 0;
            }
            if (DebugInfo.Instance.ExtendedAdmin)
            {
                // Appended after the designer's seven columns so it lines up with the endpoint
                // subitem that UpdateMobileUsersList adds last. Without this column that subitem
                // is still added but has no column to show in.
                listViewMobileUsersUsers.Columns.Add(new ColumnHeader { Text = "Remote End Point", Width = 85 });

                buttonTest.Text = "Kill";
                buttonTest.Visible = true;
                buttonExt.Text = "Advanced";
                buttonExt.Visible = true;
                _filterConncetions = false;
            }
        }

        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        public void FillContent(Item item)
        {
            try
            {
                // The item is ignored; filling content only resets the display, and any failure is
                // logged instead of thrown.
                ClearStatusContent();
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Error("StatusUserControl.FillContent", ex.Message, null, true);
            }
        }

        public void UpdateItem(Item item)
        {
        }

        public void ClearContent()
        {
            ClearStatusContent();
        }

        public void InitDefaultValues()
        {
            ClearContent();
        }

        /// <summary>
        /// Off the UI thread this posts itself with BeginInvoke and returns at once, so the caller
        /// continues before the controls are cleared. The up-since box shows the current local time
        /// until real status arrives.
        /// </summary>
        private void ClearStatusContent()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ClearStatusContent));
                return;
            }

            dateTimeUpSince.Text = DateTime.Now.ToString(_dateTimeCustomFormat);
            textBoxCommonBandOut.Text = "";
            textBoxCommonCpuUsage.Text = "";

            listViewMobileUsersUsers.Items.Clear();
        }

        /// <summary>
        /// Pushed updates are filtered in place, changing the status's MobileUsers list, before
        /// being shown.
        /// </summary>
        protected override void ServerStateMangerOnServerStateUpdate(object sender, ServerStateEventArgs eventArgs)
        {
            RemoveUnneededUsers(eventArgs.Status);

            UpdateServerStatusUI(eventArgs.OriginalServerId, eventArgs.Status);
        }

        #region Server communication

        /// <summary>
        /// Delegate call back function for server communication.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="serverData"></param>
        private void UpdateServerStatus(Connection connection, ServerData serverData)
        {
            // Five-second limit for the status request.
            var max = new TimeSpan(0, 0, 5);
            var r =
                connection.Utilities.GetServerStatus(
                    new VideoOS.Mobile.Portable.VideoChannel.Params.GetServerStatusParams(), max);
            // The result is checked on the connection after the call; on failure the exception
            // leaves this method before _serverStatus or the UI is touched.
            if (connection.Result != Command.CommandResultTypes.ResultOk)
            {
                throw new Exception(connection.ErrorMessage);
            }
            _serverStatus = new ServerStatusExt(r.Status, ServerStatusExt.ParseData.All);
            RemoveUnneededUsers(_serverStatus);
            // Passes the connection's OriginalServerId so that UpdateServerStatusUI can match it
            // against ServerParams.ServerId.
            UpdateServerStatusUI(connection.ServerCapabilities.OriginalServerId, _serverStatus);
        }

        #endregion

        #region State-machine-like update functions

        /// <summary>
        /// Clears the display, then connects on a separate task so the UI thread is not blocked
        /// while connecting.
        /// </summary>
        internal void UpdateFunc()
        {
            ClearStatusContent();

            var t = new Task(() =>
            {
                // Captured before connecting so UpdateUI can tell whether the user switched
                // servers while the connection was running.
                var id = ServerParams.ServerId;
                var state = ServerConnector.Connect(ServerParams, UpdateServerStatus);

                UpdateUI(state, id);
            });
            t.Start();
        }

        /// <summary>
        /// Invoke blocks the worker until the UI thread has run this. A result only matters if the
        /// server id still matches the selected server and the connector reports Processed.
        /// </summary>
        private void UpdateUI(ServerConnector.UpdateState state, Guid serverId)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateUI(state, serverId)));
                return;
            }

            if (serverId.Equals(ServerParams.ServerId))
            {
                if (state == ServerConnector.UpdateState.Processed)
                {
                    SetAutoUpdateState(false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes entries from the list it is given, so callers see the filtered list afterwards.
        /// </summary>
        private void RemoveUnneededUsers(ServerStatusExt serverStatus)
        {
            if (_filterConncetions)
            {
                //cleanup connection status
                serverStatus.MobileUsers.RemoveAll(
					us => us.UserState != LoginState.LoggedIn);
            }
        }

        internal void SetAutoUpdateState(bool bNewState)
        {
        }

        /// <summary>
        /// Each activation starts a fresh status fetch.
        /// </summary>
        public void OnActivated()
        {
            UpdateFunc();
        }

        public void OnDeactivated()
        {
        }

        public void Deinit()
        {
        }

        public bool ValidateData()
        {
            // True only when every child control passes validation.
            return ValidateChildren();
        }

        /// <summary>
        /// Runs synchronously on the UI thread via Invoke. Status for another server id, or null
        /// status, leaves the display unchanged.
        /// </summary>
        public void UpdateServerStatusUI(Guid serverId, ServerStatusExt status)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateServerStatusUI(serverId, status)));
                return;
            }

            if (serverId.Equals(ServerParams.ServerId))
            {
                if (status != null)
                {
                    dateTimeUpSince.Text = status.UpSince.ToLocalTime().ToString(_dateTimeCustomFormat);
                    // The KB figure is used only when the decimal-KB figure is effectively zero
                    // but KB is not. For example, decimal 0 and KB 0.5 shows "0.5", while decimal
                    // 3.24 shows "3.2" whatever KB holds.
                    if (status.OutputBandDecimalKB < _zeroBandwidthThreshold && status.OutputBandKB > _zeroBandwidthThreshold)
                    {
                        textBoxCommonBandOut.Text = status.OutputBandKB.ToString(_decimalPrecisionCustomFormat);
                    }
                    else
                    {
                        textBoxCommonBandOut.Text = status.OutputBandDecimalKB.ToString(_decimalPrecisionCustomFormat);
                    }
                    // Shown with default formatting, unlike the bandwidth figures.
                    textBoxCommonCpuUsage.Text = status.CpuUsagePercentage.ToString();

                    UpdateMobileUsersList(status);
                }
            }
        }

        /// <summary>
        /// Rebuilds every row from scratch and must run on the UI thread, which
        /// UpdateServerStatusUI ensures. Subitems are added in column order: name, state, video
        /// bandwidth, audio bandwidth, transcoded video count, transcoded audio count, fMP4 count,
        /// endpoint. Each row's Tag holds the user id as a Guid, which the kill and advanced
        /// buttons cast back.
        /// </summary>
        internal void UpdateMobileUsersList(ServerStatusExt status)
        {
            listViewMobileUsersUsers.Items.Clear();
            foreach (var mUser in status.MobileUsers)
            {
                var item = new ListViewItem(mUser.UserName) { Tag = mUser.UserId };
                var userState = LoginStates[LoginState.Initial];
                try
                {
                    // A state missing from LoginStates throws KeyNotFoundException here; it is
                    // swallowed and the Initial text stays.
                    userState = LoginStates[mUser.UserState];
                }
                catch
                {
                }
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, userState));

                // Same KB fallback rule as the server's output bandwidth, applied to video and
                // then audio.
                if (mUser.TotalVideoBandDecimalKB < _zeroBandwidthThreshold && mUser.TotalVideoBandKB > _zeroBandwidthThreshold)
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TotalVideoBandKB.ToString(_decimalPrecisionCustomFormat)));
                }
                else
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TotalVideoBandDecimalKB.ToString(_decimalPrecisionCustomFormat)));
                }

                if (mUser.TotalAudioBandDecimalKB < _zeroBandwidthThreshold && mUser.TotalAudioBandKB > _zeroBandwidthThreshold)
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TotalAudioBandKB.ToString(_decimalPrecisionCustomFormat)));
                }
                else
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TotalAudioBandDecimalKB.ToString(_decimalPrecisionCustomFormat)));
                }

                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TranscodedVideoStreamsCnt.ToString()));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.TranscodedAudioStreamsCnt.ToString()));
                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mUser.FMp4VideoStreamsCnt.ToString()));
                try
                {
                    // Formats the endpoint as "address:port". A null RemoteEndPoint throws here
                    // and is swallowed, so that row has no endpoint subitem.
                    var addr =
                        new StringBuilder().
                            Append(mUser.RemoteEndPoint.IpAddress).
                            Append(":").
                            Append(mUser.RemoteEndPoint.Port);
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, addr.ToString()));
                }
                catch
                {
                }
                listViewMobileUsersUsers.Items.Add(item);
            }
        }

        /// <summary>
        /// Opens its own connection on a task and sends a Disconnect command to each selected user,
        /// addressed by the user id from the row's Tag. It waits up to five seconds for each
        /// result, then refreshes the list through UpdateServerStatus.
        /// </summary>
        private void ButtonKillClick(object sender, EventArgs e)
        {
            var t = new Task(() =>
            {
                ServerConnector.Connect(ServerParams, delegate (Connection connection, ServerData serverData)
                {
                    var max = new TimeSpan(0, 0, 5);
                    foreach (var item in listViewMobileUsersUsers.SelectedItems)
                    {
                        var userId = (Guid)((ListViewItem)item).Tag;
                        var cmdParams = new Command();
                        cmdParams.SetCommandKind(Command.CommandKinds.Disconnect);
                        cmdParams.SetCommandType(Command.CommandTypes.Command);
                        var commEntry = new CommunicationEntry { Command = cmdParams };
                        var ar = connection.SendCommand(commEntry, userId.ToString(), null, null);
                        connection.ProcessResult(ar, max);
                    }

                    // Waits the same five seconds before re-reading the status, so the refreshed
                    // list is taken after that delay.
                    Thread.Sleep(max);
                    UpdateServerStatus(connection, serverData);
                });
            });
            t.Start();
            // Shown modally until its predicate reports that the task has completed, which keeps
            // the user from acting while the disconnects run.
            var form = new ProcessingForm(
                    () => t.IsCompleted, null, " ");
            form.ShowDialog();
        }

        private void ButtonExtClick(object sender, EventArgs e)
        {
            // Collects the Guid user ids from the selected rows' Tags and opens the activity form
            // for them, using this control's server parameters.
            new UserActivityForm((from ListViewItem selectedItem in listViewMobileUsersUsers.SelectedItems select (Guid)selectedItem.Tag).ToList())
                {
                    ServerParams = ServerParams,
                }.ShowDialog();
        }

        private void ListViewMobileUsersUsersColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                // Passes the clicked column to the sorter and then re-sorts. Any exception is
                // swallowed, including the one thrown when sender is not a ListView.
                var l = sender as ListView;
                var lvis = l.ListViewItemSorter as ListViewColumnSorterExt;
                if (lvis != null)
                {
                    lvis.OnColumnSelected(e.Column);
                }
                l.Sort();
            }
            catch (Exception)
            {
            }
        }

        #region Components
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelUpSince;
        private System.Windows.Forms.GroupBox groupBoxMobileUsersUsers;
        private System.Windows.Forms.ListView listViewMobileUsersUsers;
        private System.Windows.Forms.ColumnHeader columnHeaderUserName;
        private System.Windows.Forms.Label labelCommonBandOut;
        private System.Windows.Forms.TextBox textBoxCommonBandOut;
        private System.Windows.Forms.TextBox textBoxCommonCpuUsage;
        private System.Windows.Forms.Label labelCommonCpuUsage;
        private System.Windows.Forms.ColumnHeader columnHeaderUserState;
        private System.Windows.Forms.Label labelCommonCpuUsagePercent;
        private System.Windows.Forms.Label labelCommonBandOutKbs;
        private System.Windows.Forms.ColumnHeader columnHeaderAudioOutBand;
        private System.Windows.Forms.ColumnHeader columnHeaderVideoOutBand;
        private System.Windows.Forms.ColumnHeader columnHeaderVideoTranscodedCount;
        private System.Windows.Forms.ColumnHeader columnHeaderAudioTranscodedCount;
        private System.Windows.Forms.TextBox dateTimeUpSince;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.Button buttonExt;
        private System.Windows.Forms.ColumnHeader columnHeaderVideoFMp4Count;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order set here is the order UpdateMobileUsersList fills subitems in; changing
        /// one means changing the other.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(StatusUserControl));
            this.textBoxCommonCpuUsage = new System.Windows.Forms.TextBox();
            this.labelCommonCpuUsage = new System.Windows.Forms.Label();
            this.textBoxCommonBandOut = new System.Windows.Forms.TextBox();
            this.labelCommonBandOut = new System.Windows.Forms.Label();
            this.labelUpSince = new System.Windows.Forms.Label();
            this.groupBoxMobileUsersUsers = new System.Windows.Forms.GroupBox();
            this.listViewMobileUsersUsers = new System.Windows.Forms.ListView();
            this.columnHeaderUserName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUserState = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVideoOutBand = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAudioOutBand = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVideoTranscodedCount = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAudioTranscodedCount = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVideoFMp4Count = new System.Windows.Forms.ColumnHeader();
            this.labelCommonCpuUsagePercent = new System.Windows.Forms.Label();
            this.labelCommonBandOutKbs = new System.Windows.Forms.Label();
            this.dateTimeUpSince = new System.Windows.Forms.TextBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.buttonExt = new System.Windows.Forms.Button();
            this.groupBoxMobileUsersUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxCommonCpuUsage
            // 
            resources.ApplyResources(this.textBoxCommonCpuUsage, "textBoxCommonCpuUsage");
            this.textBoxCommonCpuUsage.Name = "textBoxCommonCpuUsage";
            // 
            // labelCommonCpuUsage
            // 
            resources.ApplyResources(this.labelCommonCpuUsage, "labelCommonCpuUsage");
            this.labelCommonCpuUsage.Name = "labelCommonCpuUsage";
            // 
            // textBoxCommonBandOut
            // 
            resources.ApplyResources(this.textBoxCommonBandOut, "textBoxCommonBandOut");
            this.textBoxCommonBandOut.Name = "textBoxCommonBandOut";
            // 
            // labelCommonBandOut
            // 
            resources.ApplyResources(this.labelCommonBandOut, "labelCommonBandOut");
            this.labelCommonBandOut.Name = "labelCommonBandOut";
            // 
            // labelUpSince
            // 
            resources.ApplyResources(this.labelUpSince, "labelUpSince");
            this.labelUpSince.Name = "labelUpSince";
            // 
            // groupBoxMobileUsersUsers
            // 
            resources.ApplyResources(this.groupBoxMobileUsersUsers, "groupBoxMobileUsersUsers");
            this.groupBoxMobileUsersUsers.Controls.Add(this.listViewMobileUsersUsers);
            this.groupBoxMobileUsersUsers.Name = "groupBoxMobileUsersUsers";
            this.groupBoxMobileUsersUsers.TabStop = false;
            // 
            // listViewMobileUsersUsers
            // 
            this.listViewMobileUsersUsers.AllowColumnReorder = true;
            resources.ApplyResources(this.listViewMobileUsersUsers, "listViewMobileUsersUsers");
            this.listViewMobileUsersUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderUserName,
            this.columnHeaderUserState,
            this.columnHeaderVideoOutBand,
            this.columnHeaderAudioOutBand,
            this.columnHeaderVideoTranscodedCount,
            this.columnHeaderAudioTranscodedCount,
            this.columnHeaderVideoFMp4Count});
            this.listViewMobileUsersUsers.FullRowSelect = true;
            this.listViewMobileUsersUsers.GridLines = true;
            this.listViewMobileUsersUsers.Name = "listViewMobileUsersUsers";
            this.listViewMobileUsersUsers.UseCompatibleStateImageBehavior = false;
            this.listViewMobileUsersUsers.View = System.Windows.Forms.View.Details;
            this.listViewMobileUsersUsers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewMobileUsersUsersColumnClick);
            // 
            // columnHeaderUserName
            // 
            resources.ApplyResources(this.columnHeaderUserName, "columnHeaderUserName");
            // 
            // columnHeaderUserState
            // 
            resources.ApplyResources(this.columnHeaderUserState, "columnHeaderUserState");
            // 
            // columnHeaderVideoOutBand
            // 
            resources.ApplyResources(this.columnHeaderVideoOutBand, "columnHeaderVideoOutBand");
            // 
            // columnHeaderAudioOutBand
            // 
            resources.ApplyResources(this.columnHeaderAudioOutBand, "columnHeaderAudioOutBand");
            // 
            // columnHeaderVideoTranscodedCount
            // 
            resources.ApplyResources(this.columnHeaderVideoTranscodedCount, "columnHeaderVideoTranscodedCount");
            // 
            // columnHeaderAudioTranscodedCount
            // 
            resources.ApplyResources(this.columnHeaderAudioTranscodedCount, "columnHeaderAudioTranscodedCount");
            // 
            // columnHeaderVideoFMp4Count
            // 
            resources.ApplyResources(this.columnHeaderVideoFMp4Count, "columnHeaderVideoFMp4Count");
            // 
            // labelCommonCpuUsagePercent
            // 
            resources.ApplyResources(this.labelCommonCpuUsagePercent, "labelCommonCpuUsagePercent");
            this.labelCommonCpuUsagePercent.Name = "labelCommonCpuUsagePercent";
            // 
            // labelCommonBandOutKbs
            // 
            resources.ApplyResources(this.labelCommonBandOutKbs, "labelCommonBandOutKbs");
            this.labelCommonBandOutKbs.Name = "labelCommonBandOutKbs";
            // 
            // dateTimeUpSince
            // 
            resources.ApplyResources(this.dateTimeUpSince, "dateTimeUpSince");
            this.dateTimeUpSince.Name = "dateTimeUpSince";
            // 
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.ButtonKillClick);
            // 
            // buttonExt
            // 
            resources.ApplyResources(this.buttonExt, "buttonExt");
            this.buttonExt.Name = "buttonExt";
            this.buttonExt.UseVisualStyleBackColor = true;
            this.buttonExt.Click += new System.EventHandler(this.ButtonExtClick);
            // 
            // StatusUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.buttonExt);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.dateTimeUpSince);
            this.Controls.Add(this.labelCommonBandOutKbs);
            this.Controls.Add(this.labelCommonCpuUsagePercent);
            this.Controls.Add(this.groupBoxMobileUsersUsers);
            this.Controls.Add(this.textBoxCommonCpuUsage);
            this.Controls.Add(this.labelCommonCpuUsage);
            this.Controls.Add(this.labelUpSince);
            this.Controls.Add(this.textBoxCommonBandOut);
            this.Controls.Add(this.labelCommonBandOut);
            this.Name = "StatusUserControl";
            this.Controls.SetChildIndex(this.labelCommonBandOut, 0);
            this.Controls.SetChildIndex(this.textBoxCommonBandOut, 0);
            this.Controls.SetChildIndex(this.labelUpSince, 0);
            this.Controls.SetChildIndex(this.labelCommonCpuUsage, 0);
            this.Controls.SetChildIndex(this.textBoxCommonCpuUsage, 0);
            this.Controls.SetChildIndex(this.groupBoxMobileUsersUsers, 0);
            this.Controls.SetChildIndex(this.labelCommonCpuUsagePercent, 0);
            this.Controls.SetChildIndex(this.labelCommonBandOutKbs, 0);
            this.Controls.SetChildIndex(this.dateTimeUpSince, 0);
            this.Controls.SetChildIndex(this.buttonTest, 0);
            this.Controls.SetChildIndex(this.buttonExt, 0);
            this.groupBoxMobileUsersUsers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
