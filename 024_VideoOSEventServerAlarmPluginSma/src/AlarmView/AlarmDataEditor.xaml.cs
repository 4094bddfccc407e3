/*
 * A WPF editor for a single alarm. It shows the alarm's fixed fields straight away and loads the
 * full alarm record, the activity history and the users permitted on the alarm's object on a
 * thread-pool thread, then fills the status, priority, assignee, history and camera controls on
 * the UI thread. PopulateControls must be called after construction to start that load, and Close
 * should be called when the editor is discarded. Each user edit, whether a comment, assignee,
 * status or priority, is appended to the history grid under a fresh update id and sent through the
 * alarm cache. UpdateReceived later clears the pending id and marks the matching history lines as
 * updated. The server version decides which settings, history call and state/priority lists are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using Strings = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Central.Util;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI;
using System.Threading;
using VideoOS.Management.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public partial class AlarmDataEditor : UserControl
    {
        /// <summary>
        /// Handler signature that takes the sender and a FormExpandedArgs.
        /// </summary>
        public delegate void ExpandedEventHandler(object sender, FormExpandedArgs args);

        /// <summary>
        /// Raised by the OK button, and by Ctrl+Return anywhere on the control through
        /// UserControl_KeyDown, so the host can close the dialog.
        /// </summary>
        public event EventHandler CloseDialog;
        /// <summary>
        /// Raised on the UI thread when any of the three background fetches in GetAlarmData throws;
        /// in that case SetAlarmData never runs and the controls stay disabled.
        /// </summary>
        public event EventHandler DataLoadError;
        /// <summary>
        /// Stays true until SetAlarmData has finished filling the controls; until then
        /// AddActivityComment ignores input.
        /// </summary>
        private bool _isInitialisation = true;
        private ObservableAlarm _alarm;
        private AlarmCacheController _cache;
        /// <summary>
        /// Rows of the activity grid. It is built on the worker thread, assigned as ItemsSource in
        /// SetAlarmData, and then appended to by ApplyChanges for every edit.
        /// </summary>
        private ObservableCollection<ObservableAlarmActivity> _history;
        /// <summary>
        /// UpdateIds of history lines whose server update has not been answered yet. ApplyChanges
        /// adds them; UpdateReceived removes them on failure and SetRowForeground removes them on
        /// success.
        /// </summary>
        private HashSet<Guid> _updates = new HashSet<Guid>();
        /// <summary>
        /// Static, so one lock serialises UpdateReceived across every editor instance.
        /// </summary>
        private static object _queueLock = new Object();
        /// <summary>
        /// Loaded only for servers with ServerVersion above 2; for older servers it stays null and
        /// the fixed lists in PopulateAlarmDataOldServer are used.
        /// </summary>
        private AlarmDataSettings _alarmDataSettings;
        private Identity[] _permittedUsers;
        /// <summary>
        /// Full alarm record fetched in the background. Its event header source and reference list
        /// feed the camera drop-down, and it is handed to the playback control for the alarm's own
        /// camera.
        /// </summary>
        private VideoOS.Platform.Data.Alarm _fullAlarm;
        /// <summary>
        /// Live view control, created with false. PopulateControls places it in
        /// _windowsFormsHostLive.
        /// </summary>
        private AlarmEditUserControl _alarmEditUserControl = new AlarmEditUserControl(false);
        /// <summary>
        /// Playback control, created with true. PopulateControls places it in
        /// _windowsFormsHostPlayback.
        /// </summary>
        private AlarmEditUserControl _alarmEditPlaybackUserControl = new AlarmEditUserControl(true);
        /// <summary>
        /// Token returned by RegisterReceiver; Close passes it to UnRegisterReceiver.
        /// </summary>
        private object _timeZoneMessageReceiver;
        private ConfigurationClientManager _configurationManager;
        private AlarmSecurityClientManager _alarmSecurityClientManager;

        /// <summary>
        /// Gets the number of pending updates. 
        /// </summary>
        public int UpdatesCount
        {
            // Zero means every edit sent from this editor has had a reply through UpdateReceived.
            get { return _updates.Count; }
        }

        /// <summary>
        /// Code behind for AlarmDataEditor.
        /// </summary>
        public AlarmDataEditor(ObservableAlarm alarm, AlarmCacheController cache, ConfigurationClientManager configurationManager, AlarmSecurityClientManager alarmSecurityClientManager)
        {
            InitializeComponent();

            // Ctrl+Return inside the comment box adds the typed comment through AddLineCommand.
            // Alt+Return is handled separately in _textBoxComment_KeyDown.
            AddLineCommand addLineCommand = new AddLineCommand(AddActivityComment);
            KeyBinding addLineKeyBinding = new KeyBinding(addLineCommand, Key.Return, ModifierKeys.Control);
            _textBoxComment.InputBindings.Add(addLineKeyBinding);

            _alarm = alarm;
            _cache = cache;

            // Register for changes in time zone:
            _timeZoneMessageReceiver = EnvironmentManager.Instance.RegisterReceiver(TimeZoneHandler, new MessageIdFilter("SmartClient.SmartClientTimeZoneChangedIndication"));

            ClientControl.Instance.RegisterUIControlForAutoTheming(_textBoxInstruction);
            ClientControl.Instance.RegisterUIControlForAutoTheming(_dataGridActivities);
            ClientControl.Instance.RegisterUIControlForAutoTheming(_textBoxComment);
            _configurationManager = configurationManager;
            _alarmSecurityClientManager = alarmSecurityClientManager;

            // Positions the playback control at the alarm time before any camera is chosen. The
            // go-to button does the same later, but first stops playback and converts the time to
            // UTC.
            _alarmEditPlaybackUserControl.SendGoToMessage(alarm.Time);

            _buttonAlarmTime.Focus();
        }

        /// <summary>
        /// Message handler for the time zone indication. Returning null means no reply object is
        /// produced.
        /// </summary>
        private object TimeZoneHandler(Message message, FQID dest, FQID source)
        {
            _dataGridActivities.UpdateLayout();
            return null;
        }

        /// <summary>
        /// Adds one camera entry whose Tag holds the FQID that _cameraComboBox_SelectionChanged
        /// reads back. A camera for which CommonData returns no name is skipped entirely, so it is
        /// neither listed nor selected.
        /// </summary>
        private void AddCameraItemToDropDown(FQID fqid, bool selected)
        {
            string name = CommonData.GetCameraName(fqid.ObjectId);
            if (name != null)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                item.Tag = fqid;
                item.Content = name;
                _cameraComboBox.Items.Add(item);
                if (selected)
                {
                    _cameraComboBox.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Invoked only through Dispatcher.BeginInvoke from GetAlarmData, so subscribers receive
        /// the event on the UI thread.
        /// </summary>
        private void OnDataLoadError()
        {
            if (DataLoadError != null)
                DataLoadError(this, new EventArgs());
        }

        private delegate void OnDataLoadErrorDelegate();


        /// <summary>
        /// Runs on a thread-pool thread queued by PopulateControls. It fetches in three stages: the
        /// full alarm, then settings and history, then permitted users. Each stage has its own
        /// catch, which posts OnDataLoadError and stops, so a later stage never runs after an
        /// earlier one fails. Only when all three succeed is SetAlarmData posted to the UI thread,
        /// and it is the only reader of the fields filled here.
        /// </summary>
        private void GetAlarmData(object threadContext)
        {
            try
            {
                AlarmClient alarmClient = _cache.AlarmCommandClientManager.GetAlarmCommandClient(_alarm.ServerId);
                // With no client for this server, _fullAlarm stays null and loading continues; the
                // camera list then stays empty.
                if (alarmClient != null)
                {
                    _fullAlarm = alarmClient.GetAlarm(_alarm.ID);
                }
            }
            catch
            {
                Dispatcher.BeginInvoke(new OnDataLoadErrorDelegate(OnDataLoadError));
                return;
            }

            try
            {
                // Servers above version 2 supply alarm data settings and an update history that is
                // formatted with them. For example, version 3 takes this branch, while version 2
                // falls back to GetAlarmHistory formatted without settings.
                if (_alarm.ServerVersion > 2)
                {
                    ConfigurationClient cc = _configurationManager.GetConfigurationClient(_alarm.ServerId);
                    _alarmDataSettings = cc.GetAlarmDataSettings();


                    // The command client is looked up again here. If the lookup returns null, the
                    // call throws and the catch below reports a load error.
                    _history = new ObservableCollection<ObservableAlarmActivity>(CommonData.FormatActivityLines(_cache.AlarmCommandClientManager.GetAlarmCommandClient(_alarm.ServerId).GetAlarmUpdateHistory(_alarm.ID), _alarmDataSettings));
                }
                else
                {
                    _history = new ObservableCollection<ObservableAlarmActivity>(CommonData.FormatActivityLines((_cache.AlarmCommandClientManager.GetAlarmCommandClient(_alarm.ServerId).GetAlarmHistory(_alarm.ID))));
                }
            }
            catch
            {
                Dispatcher.BeginInvoke(new OnDataLoadErrorDelegate(OnDataLoadError));
                return;
            }

            try
            {
                // Permitted users are queried by the alarm's object id passed as a string. The
                // result fills the assignee drop-down in SetAlarmData.
                _permittedUsers = _alarmSecurityClientManager.GetAlarmSecurityClient(_alarm.ServerId).GetUsersPermittedByObject(_alarm.ObjectId.ToString());
            }
            catch
            {
                Dispatcher.BeginInvoke(new OnDataLoadErrorDelegate(OnDataLoadError));
                return;
            }

            // Marshals the results to the UI thread. Controls are touched only there.
            Dispatcher.BeginInvoke(new SetAlarmDataDelegate(SetAlarmData));
        }

        private delegate void SetAlarmDataDelegate();

        /// <summary>
        /// Runs on the UI thread after a successful load. It removes the Loading placeholders,
        /// fills status and priority by server version, builds the assignee list, binds the
        /// history, builds the camera list and finally enables the editing controls.
        /// </summary>
        private void SetAlarmData()
        {
            _cameraComboBox.Items.Clear();
            _comboBoxPriority.Items.Clear();
            _comboBoxStatus.Items.Clear();
            _textBoxComment.Text = "";
            _cameraComboBox.Items.Clear();

            // Uses the same version threshold as GetAlarmData, so PopulateAlarmData only runs when
            // settings could have been loaded.
            if (_alarm.ServerVersion > 2)
            {
                PopulateAlarmData();
            }
            else
            {
                PopulateAlarmDataOldServer();
            }

            // The list starts with an empty entry, then the formatted user names in sorted order.
            // Selecting AssignedTo succeeds only when it equals one of those strings, e.g.
            // "Operator (SITE\op1)" or "". Otherwise, for example when AssignedTo is null or the
            // user is not permitted, a prompt entry is inserted at index 0 and shown instead.
            if (_permittedUsers != null)
            {
                _comboBoxAssigned.Items.Add(@"");
                foreach (string user in GetSortedUserList(_permittedUsers))
                {
                    _comboBoxAssigned.Items.Add(user);
                }
                _comboBoxAssigned.SelectedItem = _alarm.AssignedTo;
                if (_comboBoxAssigned.SelectedItem == null)
                {
                    _comboBoxAssigned.Items.Insert(0, Strings.StringResources.SelectAssignedTo);
                    _comboBoxAssigned.SelectedIndex = 0;
                }
            }

            if (_history != null)
            {
                // Guarantees at least one row, which MoveToLastRow needs because it reads the item
                // at Count-1.
                if (_history.Count == 0)
                {
                    // Create a history line for the alarm if no alarm log exist
                    _history.Add(new ObservableAlarmActivity(_alarm.Time, Strings.StringResources.AlarmDataEdit_Created));
                }
                _dataGridActivities.ItemsSource = _history;
                MoveToLastRow();
            }

            // Builds the camera list from the full alarm. The event source comes first and is
            // selected if it is a single camera item (FolderType.No). Reference-list cameras
            // follow, and the first of them is selected only when the source was not added. For
            // example, source A with references B and C selects A; a non-camera source with
            // references B and C selects B.
            FQID fqidCamera = null;
            if (_fullAlarm != null)
            {
                bool isFirst = false;
                fqidCamera = _fullAlarm.EventHeader.Source.FQID;
                if (fqidCamera != null && fqidCamera.Kind == Kind.Camera && fqidCamera.FolderType == FolderType.No)
                {
                    string name = _alarm.FirstCameraName;
                    if (name != null)
                    {
                        // Add the source first if it is a camera
                        AddCameraItemToDropDown(fqidCamera, true);
                        isFirst = true;
                    }
                }
                if (_fullAlarm != null)
                {
                    ReferenceList refList = _fullAlarm.ReferenceList;
                    if (refList != null)
                    {
                        bool selectFirst = !isFirst;
                        foreach (Reference r in refList)
                        {
                            // Uses the same filter as for the source: only single camera items, no
                            // folders and no other kinds.
                            if (r.FQID != null && r.FQID.Kind == Kind.Camera && r.FQID.FolderType == FolderType.No)
                            {
                                // Add the cameras from the reference list
                                AddCameraItemToDropDown(r.FQID, selectFirst);
                                selectFirst = false;
                            }
                        }
                    }
                }
            }

            // Re-enables the controls PopulateControls disabled. This is reached only when all
            // data arrived.
            _comboBoxAssigned.IsEnabled = true;
            _comboBoxPriority.IsEnabled = true;
            _comboBoxStatus.IsEnabled = true;
            _buttonAdd.IsEnabled = true;
            _textBoxComment.IsEnabled = true;
            _cameraComboBox.IsEnabled = true;
            _buttonPrint.IsEnabled = true;

            // Cleared last, so comments typed while loading are never sent.
            _isInitialisation = false;
        }

        /// <summary>
        /// Called by the owner after construction. It disables the editable controls and shows
        /// Loading placeholders, which SetAlarmData later clears. It fills labels from localized
        /// resources and the read-only fields from the ObservableAlarm, hosts the two embedded
        /// controls, and starts the background load. It always returns true.
        /// </summary>
        internal bool PopulateControls()
        {
            _comboBoxAssigned.IsEnabled = false;

            _cameraComboBox.Items.Add(Strings.StringResources.Loading);

            _comboBoxPriority.IsEnabled = false;
            _comboBoxPriority.Items.Add(Strings.StringResources.Loading);

            _comboBoxStatus.IsEnabled = false;
            _comboBoxStatus.Items.Add(Strings.StringResources.Loading);

            _buttonAdd.IsEnabled = false;

            _textBoxComment.IsEnabled = false;
            _textBoxComment.Text = Strings.StringResources.Loading;
            _cameraComboBox.IsEnabled = false;
            _cameraComboBox.Items.Add(Strings.StringResources.Loading);
            _buttonPrint.IsEnabled = false;


            // Assumes the grid defines at least three columns in markup: time, activity and owner.
            _dataGridActivities.Columns[0].Header = Strings.StringResources.AlarmDataEdit_Time;
            _dataGridActivities.Columns[1].Header = Strings.StringResources.AlarmDataEdit_Activity;
            _dataGridActivities.Columns[2].Header = Strings.StringResources.AlarmDataEdit_Owner;

            _buttonAdd.Content = Strings.StringResources.AlarmDataEdit_Add;
            _labelPriority.Content = Strings.StringResources.AlarmDataEdit_Priority;
            _labelStatus.Content = Strings.StringResources.AlarmEditState;
            _labelAssignedTo.Content = Strings.StringResources.AlarmEditAssignedTo;
            _buttonPrint.Content = Strings.StringResources.AlarmEditPrint;
            _labelCategory.Content = Strings.StringResources.AlarmDataEdit_Category;

            // Builds the category text. For example, category 5 named "Fire" gives "5: Fire", 5
            // without a name gives "5", 0 with name "Fire" gives "Fire", and 0 without a name
            // gives an empty string.
            string cat = "";
            if (_alarm.Category > 0)
            {
                if (!string.IsNullOrEmpty(_alarm.CategoryName))
                {
                    cat = string.Format(@"{0}: {1}", _alarm.Category.ToString(), _alarm.CategoryName);
                }
                else
                    cat = (_alarm.Category).ToString();
            }
            else
            {
                if (!string.IsNullOrEmpty(_alarm.CategoryName))
                {
                    cat = _alarm.CategoryName;
                }
            }
            _categoryTextBlock.Text = (cat);
            _categoryTextBlock.ToolTip = (cat);

            _labelId.Content = Strings.StringResources.Filter_ID;
            _idTextBlock.Text = (_alarm.LocalId.ToString());
            _idTextBlock.ToolTip = (_alarm.LocalId.ToString());

            _labelSource.Content = Strings.StringResources.Filter_Source;
            _sourceTextBlock.Text = _alarm.Source;
            _sourceTextBlock.ToolTip = _alarm.Source;

            _labelName.Content = Strings.StringResources.Filter_Alarm;
            _nameTextBlock.Text = _alarm.Name;
            _nameTextBlock.ToolTip = _alarm.Name;

            _labelMessage.Content = Strings.StringResources.Filter_Message;
            _messageTextBlock.Text = _alarm.Message;
            _messageTextBlock.ToolTip = _alarm.Message;

            _labelType.Content = Strings.StringResources.Filter_Type;
            _typeTextBlock.Text = _alarm.Type;
            _typeTextBlock.ToolTip = _alarm.Type;

            _labelRule.Content = Strings.StringResources.Filter_Rule;
            _ruleTextBlock.Text = _alarm.RuleType1;
            _ruleTextBlock.ToolTip = _alarm.RuleType1;

            _labelLocation.Content = Strings.StringResources.Filter_Location;
            _locationTextBlock.Text = _alarm.Location;
            _locationTextBlock.ToolTip = _alarm.Location;

            _labelTag.Content = Strings.StringResources.Filter_Tag;
            _tagTextBlock.Text = _alarm.CustomTag;
            _tagTextBlock.ToolTip = _alarm.CustomTag;

            _labelVendor.Content = Strings.StringResources.Filter_Vendor;
            _vendorTextBlock.Text = _alarm.Vendor;
            _vendorTextBlock.ToolTip = _alarm.Vendor;

            _labelObject.Content = Strings.StringResources.Filter_Object;
            _objectTextBlock.Text = _alarm.ObjectValue;
            _objectTextBlock.ToolTip = _alarm.ObjectValue;
            _goToTimeTextBlock.Text = Strings.StringResources.AlarmDataEdit_GotoAlarmTime;
            _cameraLabel.Content = Strings.StringResources.AlarmDataEdit_CameraLabel;

            _textBoxInstruction.Text = _alarm.Description;

            // Fill docking makes each embedded WinForms control take the whole area of its host.
            _alarmEditPlaybackUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _alarmEditUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _windowsFormsHostLive.Child = _alarmEditUserControl;
            _windowsFormsHostPlayback.Child = _alarmEditPlaybackUserControl;

            ClientControl.Instance.RegisterUIControlForAutoTheming(_dataGridActivities);
            // GetAlarmData reports back through Dispatcher.BeginInvoke, so SetAlarmData cannot run
            // before this UI-thread method has returned.
            ThreadPool.QueueUserWorkItem(GetAlarmData);

            return true;
        }

        /// <summary>
        /// Fills status and priority for newer servers from _alarmDataSettings. If the settings are
        /// null, both combos stay empty. Items are KeyValuePair&lt;Guid, string&gt; entries from a
        /// dictionary keyed by id and displaying "Number: Name".
        /// </summary>
        private void PopulateAlarmData()
        {
            Dictionary<Guid, string> stateList;
            if (_alarmDataSettings != null)
            {
                AlarmState[] states = TranslateStates(_alarmDataSettings.States);
                // ToDictionary throws on a repeated state id.
                stateList = states.ToDictionary(a => a.Id, a => string.Format(@"{0}: {1}", a.Number, a.Name));
                _comboBoxStatus.ItemsSource = stateList;
                if (_alarm.StateName != null)
                {
                    // The current state is found by display text, e.g. State 4 and StateName "In
                    // progress" must produce exactly "4: In progress". Because TranslateStates
                    // renames the built-in states, a match requires StateName to carry the same
                    // text.
                    IEnumerable<KeyValuePair<Guid, string>> alarmState = stateList.Where(i => i.Value == string.Format(@"{0}: {1}", _alarm.State, _alarm.StateName));
                    if (alarmState != null)
                    {
                        if (alarmState.Count() > 0)
                        {
                            _comboBoxStatus.SelectedItem = alarmState.First();
                        }
                    }
                }
                else
                {
                    // Without a state name, nothing is selected and only the text is shown.
                    _comboBoxStatus.Text = _alarm.StateString;
                }

                // The stateList variable is reused for priorities, with the same "Number: Name"
                // format and matching rule as states.
                AlarmPriority[] pri = TranslatePriorities(_alarmDataSettings.Priorities);
                stateList = pri.ToDictionary(a => a.Id,
                    a => string.Format(@"{0}: {1}", a.Number, a.Name));
                _comboBoxPriority.ItemsSource = stateList;
                if (_alarm.PriorityName != null)
                {
                    IEnumerable<KeyValuePair<Guid, string>> alarmState = stateList.Where(i => i.Value == string.Format(@"{0}: {1}", _alarm.Priority, _alarm.PriorityName));
                    if (alarmState != null)
                    {
                        if (alarmState.Count() > 0)
                        {
                            _comboBoxPriority.SelectedItem = alarmState.First();
                        }
                    }
                }
                else
                {
                    _comboBoxPriority.Text = _alarm.PriorityString;
                }
            }
        }

        /// <summary>
        /// Renames, in place, the three built-in priorities identified by Guid to the CommonData
        /// strings. Other priorities keep the server's names. The same array is returned, so the
        /// settings object itself is modified.
        /// </summary>
        private AlarmPriority[] TranslatePriorities(AlarmPriority[] priorities)
        {
            foreach (AlarmPriority alarmPriority in priorities)
            {
                if (alarmPriority.Id.Equals(Constants.PriorityHigh))
                {
                    alarmPriority.Name = CommonData.Priority1String;
                }
                else if (alarmPriority.Id.Equals(Constants.PriorityMedium))
                {
                    alarmPriority.Name = CommonData.Priority2String;
                }
                else if (alarmPriority.Id.Equals(Constants.PriorityLow))
                {
                    alarmPriority.Name = CommonData.Priority3String;
                }
            }
            return priorities;
        }

        /// <summary>
        /// Renames, in place, the four built-in states identified by Guid to localized resource
        /// names. Custom states keep their server names.
        /// </summary>
        private AlarmState[] TranslateStates(AlarmState[] states)
        {
            foreach (AlarmState alarmState in states)
            {
                if (alarmState.Id.Equals(Constants.StateNew))
                {
                    alarmState.Name = (Strings.StringResources.StateNew);
                }
                else if (alarmState.Id.Equals(Constants.StateInProgress))
                {
                    alarmState.Name = (Strings.StringResources.StateInProgress);
                }
                else if (alarmState.Id.Equals(Constants.StateOnHold))
                {
                    alarmState.Name = (Strings.StringResources.StateOnHold);
                }
                else if (alarmState.Id.Equals(Constants.StateClosed))
                {
                    alarmState.Name = (Strings.StringResources.StateClosed);
                }
            }
            return states;
        }

        /// <summary>
        /// Fixed lists for servers up to version 2. States use numbers 1, 4, 9 and 11, priorities
        /// use 1 to 3, and the separator is ", " rather than ": ". The current entry is chosen by
        /// the alarm's numeric value, e.g. State 9 selects the on-hold entry. Any other number
        /// leaves the combo unselected and shows only the text.
        /// </summary>
        private void PopulateAlarmDataOldServer()
        {
            Dictionary<Guid, string> stateList = new Dictionary<Guid, string>();
            stateList.Add(Constants.StateNew, string.Format(@"{0}, {1}", 1, CommonData.State1String));
            stateList.Add(Constants.StateInProgress, string.Format(@"{0}, {1}", 4, CommonData.State4String));
            stateList.Add(Constants.StateOnHold, string.Format(@"{0}, {1}", 9, CommonData.State9String));
            stateList.Add(Constants.StateClosed, string.Format(@"{0}, {1}", 11, CommonData.State11String));
            _comboBoxStatus.ItemsSource = stateList;

            IEnumerable<KeyValuePair<Guid, string>> alarmState = null;
            switch (_alarm.State)
            {
                case 1:
                    alarmState = stateList.Where(i => i.Key == Constants.StateNew);
                    break;
                case 4:
                    alarmState = stateList.Where(i => i.Key == Constants.StateInProgress);
                    break;
                case 9:
                    alarmState = stateList.Where(i => i.Key == Constants.StateOnHold);
                    break;
                case 11:
                    alarmState = stateList.Where(i => i.Key == Constants.StateClosed);
                    break;
                default: // 10, 12 or "unknown". Cannot be added, as there are no matching state
                    break;
            }
            if (alarmState != null && alarmState.Count() > 0)
            {
                _comboBoxStatus.SelectedItem = alarmState.First();
            }
            else
            {
                _comboBoxStatus.Text = _alarm.StateString;
            }

            // Priority 1 maps to high, 2 to medium and 3 to low. Any other value is shown as its
            // raw number, e.g. 7 shows "7".
            stateList = new Dictionary<Guid, string>();
            stateList.Add(Constants.PriorityHigh, string.Format(@"{0}, {1}", 1, CommonData.Priority1String));
            stateList.Add(Constants.PriorityMedium, string.Format(@"{0}, {1}", 2, CommonData.Priority2String));
            stateList.Add(Constants.PriorityLow, string.Format(@"{0}, {1}", 3, CommonData.Priority3String));
            _comboBoxPriority.ItemsSource = stateList;

            alarmState = null;
            switch (_alarm.Priority)
            {
                case 1:
                    alarmState = stateList.Where(i => i.Key == Constants.PriorityHigh);
                    break;
                case 2:
                    alarmState = stateList.Where(i => i.Key == Constants.PriorityMedium);
                    break;
                case 3:
                    alarmState = stateList.Where(i => i.Key == Constants.PriorityLow);
                    break;
            }
            if (alarmState != null && alarmState.Count() > 0)
            {
                _comboBoxPriority.SelectedItem = alarmState.First();
            }
            else
            {
                _comboBoxPriority.Text = _alarm.Priority.ToString();
            }
        }

        /// <summary>
        /// Formats every identity and sorts with string.CompareTo, which uses culture-sensitive
        /// ordering. Duplicates are kept.
        /// </summary>
        private List<string> GetSortedUserList(Identity[] identities)
        {
            List<string> sortedList = new List<string>();
            foreach (Identity identity in identities)
            {
                sortedList.Add(FormatIdentity(identity));
            }
            sortedList.Sort(((a, b) => a.CompareTo(b)));
            return sortedList;
        }

        /// <summary>
        /// For example, display name "Operator", domain "SITE" and account "op1" give "Operator
        /// (SITE\op1)". This exact string is what an assignee change sends as AssignedTo.
        /// </summary>
        private string FormatIdentity(Identity identity)
        {
            return string.Format(@"{0} ({1}\{2})", identity.DisplayName, identity.Domain, identity.AccountName);
        }

        /// <summary>
        /// Appends the line to the grid and scrolls to it; a null activity is ignored. With
        /// updateValues, the line's UpdateId is recorded as pending and the update is started. With
        /// null updateValues, the line is display-only, as the reason and comment lines written
        /// while closing are.
        /// </summary>
        private void ApplyChanges(ObservableAlarmActivity activity, List<KeyValuePair<string, string>> updateValues)
        {
            if (activity != null)
            {
                _history.Add(activity);
                MoveToLastRow();
                if (updateValues != null)
                {
                    // Last line is summary of below update. Set result of below update result on last new history line
                    _updates.Add(activity.UpdateId);
                    UpdateAlarmProperties(activity.UpdateId, updateValues);
                }
            }
        }

        /// <summary>
        /// Sends the values for this single alarm under updateId. UpdateReceived matches replies to
        /// _updates by that id. The comment box is re-enabled as soon as the update is started, not
        /// when the reply arrives.
        /// </summary>
        private void UpdateAlarmProperties(Guid updateId, List<KeyValuePair<string, string>> updateValues)
        {
            if (_cache != null && _alarm != null)
            {
                _cache.StartAlarmUpdate(new List<ObservableAlarm>() { _alarm }, updateValues, updateId);
                _textBoxComment.IsEnabled = true;
            }
        }

        private void _buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            AddActivityComment();
        }

        /// <summary>
        /// Reachable from the Add button, the Ctrl+Return binding and Alt+Return. The text is
        /// trimmed first, so "  ok " is sent as "ok" and whitespace-only input is ignored.
        /// </summary>
        public void AddActivityComment()
        {
            if (!_isInitialisation)
            {
                string comment = _textBoxComment.Text.Trim();
                if (comment != string.Empty)
                {
                    List<KeyValuePair<string, string>> updateValues = new List<KeyValuePair<string, string>>{ new KeyValuePair<string, string>("Comment", comment) };
                    ObservableAlarmActivity activity = new ObservableAlarmActivity(comment, Guid.NewGuid());
                    // Clears and disables the box before sending; UpdateAlarmProperties enables it
                    // again.
                    _textBoxComment.Text = string.Empty;
                    _textBoxComment.IsEnabled = false;
                    ApplyChanges(activity, updateValues);
                }
            }
        }

        /// <summary>
        /// Reply for an update. It may arrive off the UI thread, which SetRowForeground handles. On
        /// an error for a pending id, the message box shows the fixed connection-failure resource
        /// text, and the id is removed so SetRowForeground leaves the lines unmarked. On success,
        /// SetRowForeground marks them. Ids that are not pending cause no change.
        /// </summary>
        public void UpdateReceived(string errorMessage, Guid id)
        {
            lock (_queueLock)
            {
                if (errorMessage != null && _updates.Contains(id))
                {
                    // When failed, just show error. Do not update UI in any other way
                    StyledMessageBox sm = new StyledMessageBox();
                    sm.Show(string.Format(Strings.StringResources.AlarmDataEdit_UpdateFailedText, Strings.StringResources.FailedToConnectToEventServer), Strings.StringResources.AlarmDataEdit_UpdateFailedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    _updates.Remove(id);
                }
                SetRowForeground(id);
            }
        }

        private delegate void SetFontgroundDelegate(Guid id);

        /// <summary>
        /// Re-enters itself synchronously on the control's dispatcher when called from another
        /// thread. On the UI thread, it marks every grid row carrying the id as Updated, because
        /// one status change can write the reason, comment and state lines under a single id, and
        /// then drops the id.
        /// </summary>
        private void SetRowForeground(Guid id)
        {
            if (!_labelAssignedTo.CheckAccess())
            {
                SetFontgroundDelegate setFontgroundDelegate = SetRowForeground;
                _labelAssignedTo.Dispatcher.Invoke(setFontgroundDelegate, id);
                return;
            }

            if (_updates.Contains(id))
            {
                // Successfull edit.
                foreach (ObservableAlarmActivity activity in _dataGridActivities.Items)
                {
                    if (activity.UpdateId == id)
                    {
                        activity.Updated = true;
                    }
                }
                _updates.Remove(id);
            }
        }

        /// <summary>
        /// Selects and scrolls to the newest row. It requires the grid to hold at least one item.
        /// </summary>
        private void MoveToLastRow()
        {
            object lastRow = _dataGridActivities.Items[_dataGridActivities.Items.Count-1];
            _dataGridActivities.SelectedItem = lastRow;
            _dataGridActivities.ScrollIntoView(lastRow);
        }

        /// <summary>
        /// Tears down what the control set up: the time zone receiver, the two embedded controls,
        /// the comment box key bindings and the two WindowsFormsHosts.
        /// </summary>
        internal void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_timeZoneMessageReceiver);
            if (_alarmEditUserControl != null)
            {
                _alarmEditUserControl.Close();
            }
            if (_alarmEditPlaybackUserControl != null)
            {
                _alarmEditPlaybackUserControl.Close();
            }

            if (_textBoxComment != null)
            {
                if (_textBoxComment.InputBindings.Count > 0)
                {
                    for (int i = 0; i < _textBoxComment.InputBindings.Count; i++)
                    {
                        _textBoxComment.InputBindings.RemoveAt(i);
                    }
                }
            }

            if (_formsHostGrid != null)
            {
                _formsHostGrid.Children.Clear();
            }

            if (_windowsFormsHostLive != null)
            {
                _windowsFormsHostLive.Dispose();
            }
            if (_windowsFormsHostPlayback != null)
            {
                _windowsFormsHostPlayback.Dispose();
            }
        }

        /// <summary>
        /// Fetches history with GetAlarmHistory whatever the server version and formats it as text
        /// for a modal print form. Exceptions raised while creating or showing the form are
        /// swallowed.
        /// </summary>
        private void _buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            AlarmHistory[] alarmHistory = _cache.AlarmCommandClientManager.GetAlarmCommandClient(_alarm.ServerId).GetAlarmHistory(_alarm.ID);
            string history = CommonData.FormatHistory(alarmHistory);

            try
            {
                AlarmPrintForm alarmPrintForm = new AlarmPrintForm(_alarm, history, _cache);
                ClientControl.Instance.RegisterUIControlForAutoTheming(alarmPrintForm);
                alarmPrintForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                alarmPrintForm.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops playback before seeking, then moves playback back to the alarm time in UTC.
        /// </summary>
        private void _buttonAlarmTime_Click(object sender, RoutedEventArgs e)
        {
            _alarmEditPlaybackUserControl.SendStopMessage();
            _alarmEditPlaybackUserControl.SendGoToMessage(_alarm.Time.ToUniversalTime());
        }

        /// <summary>
        /// Updates both embedded views to the chosen camera under a wait cursor. Playback receives
        /// the full alarm, with true, only when that camera is the alarm line's camera; otherwise
        /// it gets only the camera. The live view always gets only the camera.
        /// </summary>
        private void _cameraComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            using (WaitCursor cursor = new WaitCursor())
            {
                // Do changes in playback first

                FQID fqidCamera = (FQID)(_cameraComboBox.SelectedItem as ComboBoxItem).Tag;
                if (fqidCamera != null)
                {
                    if (_fullAlarm != null && _alarm != null && _alarm.AlarmLine != null && _alarm.AlarmLine.CameraId == fqidCamera.ObjectId)
                    {
                        _alarmEditPlaybackUserControl.UpdateUI(fqidCamera, _fullAlarm, true);
                    }
                    else
                    {
                        _alarmEditPlaybackUserControl.UpdateUI(fqidCamera, null, false);
                    }

                    _alarmEditUserControl.UpdateUI(fqidCamera, null, false);
                }
            }
        }

        private void _buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            ClientControl.Instance.ShowHelp(null, 427);
        }

        /// <summary>
        /// Same path as Ctrl+Return in UserControl_KeyDown.
        /// </summary>
        private void _buttonOk_Click(object sender, RoutedEventArgs e)
        {
            if (CloseDialog != null)
                CloseDialog(this, new EventArgs());
        }

        /// <summary>
        /// Values captured on GotFocus and compared on LostFocus, so one focus visit yields at most
        /// one update. The status is kept as a Guid, the priority as the Guid's string.
        /// </summary>
        private string oldAssignedToValue;
        private Guid oldStatusValue;
        private string oldPriorityValue;

        private void _comboBoxAssigned_GotFocus(object sender, RoutedEventArgs e)
        {
            oldAssignedToValue = _comboBoxAssigned.SelectedItem as string;
        }

        /// <summary>
        /// Sends a change only when the selection differs from the one captured on focus. Choosing
        /// the empty entry sends AssignedTo as "".
        /// </summary>
        private void _comboBoxAssigned_LostFocus(object sender, RoutedEventArgs e)
        {
            string newAssignedToValue = _comboBoxAssigned.SelectedItem as string;
            if (oldAssignedToValue != newAssignedToValue)
            {
                string acitvityTextAssignedTo = string.Format(Strings.StringResources.AlarmHistoryAssignedToChange, newAssignedToValue);
                List<KeyValuePair<string, string>> updateValues = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("AssignedTo", newAssignedToValue) };
                ObservableAlarmActivity activity = new ObservableAlarmActivity(acitvityTextAssignedTo, Guid.NewGuid());
                ApplyChanges(activity, updateValues);
            }
        }

        /// <summary>
        /// Captures the value only when it is a Guid; otherwise the value from an earlier focus is
        /// kept.
        /// </summary>
        private void _comboBoxStatus_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_comboBoxStatus.SelectedValue != null && _comboBoxStatus.SelectedValue is Guid)
            {
                oldStatusValue = (Guid)_comboBoxStatus.SelectedValue;
            }
        }

        /// <summary>
        /// On a real change, builds one update under infoId. For servers above version 2 that are
        /// closing an alarm with reason codes enabled and at least one code, a ReasonCodeForm is
        /// shown first. OK adds ReasonCode and an optional Comment to the update, each with a
        /// display-only line. Cancel restores the old status and sends nothing. For example,
        /// closing with a reason and a comment sends ReasonCode, Comment and State together and
        /// adds three history lines.
        /// </summary>
        private void _comboBoxStatus_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_comboBoxStatus.SelectedValue != null && _comboBoxStatus.SelectedValue is Guid)
            {
                Guid newStatusValue = (Guid)_comboBoxStatus.SelectedValue;
                if (oldStatusValue != newStatusValue)
                {
                    Guid infoId = Guid.NewGuid();

                    List<KeyValuePair<string, string>> updateValues = new List<KeyValuePair<string, string>>();

                    if (_alarm.ServerVersion > 2)
                    {
                        if (newStatusValue == Constants.StateClosed)
                        {
                            // Add available info about closed alarm
                            ObservableAlarmActivity aa;
                            if (_alarmDataSettings != null && _alarmDataSettings.ReasonCodeEnabled && _alarmDataSettings.ReasonCodes.Length>0)
                            {
                                // Show form
                                ReasonCodeForm reasonCodeForm = new ReasonCodeForm();
                                reasonCodeForm.SetReasonContent(_alarmDataSettings.GetReasonContents(), false);
                                ClientControl.Instance.RegisterUIControlForAutoTheming(reasonCodeForm);
                                reasonCodeForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                                if (reasonCodeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {

                                    updateValues.Add(new KeyValuePair<string, string>("ReasonCode", reasonCodeForm.ReasonCode));
                                    aa = new ObservableAlarmActivity(string.Format(Strings.StringResources.AlarmHistoryReason, reasonCodeForm.ReasonCode), infoId);
                                    ApplyChanges(aa, null);
                                    if (!string.IsNullOrEmpty(reasonCodeForm.Comment))
                                    {
                                        updateValues.Add(new KeyValuePair<string, string>("Comment", reasonCodeForm.Comment));
                                        aa = new ObservableAlarmActivity(string.Format(Strings.StringResources.AlarmHistoryComment, reasonCodeForm.Comment), infoId);
                                        ApplyChanges(aa, null);
                                    }
                                }
                                else
                                {
                                    _comboBoxStatus.SelectedValue = oldStatusValue;
                                    return;
                                }
                            }
                        }
                    }

                    // The selected item is a boxed KeyValuePair<Guid, string>, so its display text
                    // is read through its Value property by reflection.
                    string acitvityTextState = string.Format(Strings.StringResources.AlarmHistoryStateChange, _comboBoxStatus.SelectedItem.GetType().GetProperty("Value").GetValue(_comboBoxStatus.SelectedItem, null));
                    updateValues.Add(new KeyValuePair<string, string>("State", ((Guid)_comboBoxStatus.SelectedValue).ToString()));
                    ObservableAlarmActivity activity = new ObservableAlarmActivity(acitvityTextState, infoId);
                    ApplyChanges(activity, updateValues);
                }
            }
        }

        private void _comboBoxPriority_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_comboBoxPriority.SelectedValue != null && _comboBoxPriority.SelectedValue is Guid)
            {
                oldPriorityValue = ((Guid)_comboBoxPriority.SelectedValue).ToString();
            }
        }

        /// <summary>
        /// Works like the status handler but never shows a reason form. The priority Guid is sent
        /// as its string form.
        /// </summary>
        private void _comboBoxPriority_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_comboBoxPriority.SelectedValue != null && _comboBoxPriority.SelectedValue is Guid)
            {
                string newPriorityValue = ((Guid)_comboBoxPriority.SelectedValue).ToString();
                if (oldPriorityValue != newPriorityValue)
                {
                    string acitvityTextPriority = string.Format(Strings.StringResources.AlarmHistoryPriorityChange, _comboBoxPriority.SelectedItem.GetType().GetProperty("Value").GetValue(_comboBoxPriority.SelectedItem, null));
                    List<KeyValuePair<string, string>> updateValues = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Priority", newPriorityValue) };
                    ObservableAlarmActivity activity = new ObservableAlarmActivity(acitvityTextPriority, Guid.NewGuid());
                    ApplyChanges(activity, updateValues);
                }
            }
        }

        /// <summary>
        /// WPF reports Return pressed with Alt through SystemKey rather than Key, so Alt+Return is
        /// detected here and adds the comment.
        /// </summary>
        private void _textBoxComment_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.Return && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                AddActivityComment();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Ctrl+Return anywhere on the control confirms the dialog as the OK button does.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.Control)
            {
                _buttonOk_Click(this, new RoutedEventArgs());
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }


        #region Add Comment by Ctrl-Enter 

        /// <summary>
        /// Minimal ICommand that runs a stored parameterless delegate. It is always executable and
        /// ignores its parameter. Adding a CanExecuteChanged handler throws NotSupportedException,
        /// and removing one does nothing.
        /// </summary>
        private class AddLineCommand : ICommand
        {
            public FunctionDelegate _functionToExecute;

            public AddLineCommand(FunctionDelegate functionToExecute)
            {
                this._functionToExecute = functionToExecute;
            }

            public void Execute(object parameter)
            {
                _functionToExecute();
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                add { throw new NotSupportedException(); }
                remove { }
            }
        }

        /// <summary>
        /// Parameterless callback type; AddActivityComment matches it and is wrapped by
        /// AddLineCommand in the constructor.
        /// </summary>
        public delegate void FunctionDelegate();

        #endregion
    }
}
