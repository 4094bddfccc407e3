/*
 * Keeps per-column settings for an alarm or event list (width, position, whether the user shows
 * the column and whether it is allowed) and applies them to a WPF GridView. InitializeColumns
 * builds defaults, overlays any saved XML setup, and assigns the result through the Columns
 * setter, which reorders and resizes the GridView's existing columns and announces every
 * visibility property. On event servers above version 2 a thread-pool worker then fetches the
 * server's column list, retrying every ten seconds until it succeeds or Close is called, and hands
 * the list to SetColumns on the GridView's dispatcher. The XxxVisible properties read the shared
 * dictionary under _lock and report a column as shown only when it is both Visible and Allowed.
 * The view mode given to the constructor decides which columns are allowed and which message
 * filter control appears.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Xml;

using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.AlarmPlugin.Shared;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Listeners subscribe to PropertyChanged and read the XxxVisible and MessageFilter properties
    /// by name, so any change to a ColumnData entry must be followed by a notification for the
    /// matching property name or listeners keep the old state.
    /// </summary>
    public class ColumnController : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Guards _columns: the Columns setter replaces the dictionary reference under it, and each
        /// visibility getter and setter reads or changes entries under it.
        /// </summary>
        private readonly Object _lock = new Object();

        /// <summary>
        /// Set once by the constructor; Event mode disallows six columns in IsColumnValidForMode
        /// and switches the message filter from the combo box to the text box.
        /// </summary>
        private ModeController.ViewMode _mode;
        /// <summary>
        /// One entry per column: Width, Visible (the user's choice), Allowed (mode and server
        /// permission) and Index (saved position, or -1 for no saved position).
        /// </summary>
        private Dictionary<AlarmListColumn, ColumnData> _columns = new Dictionary<AlarmListColumn, ColumnData>();
        /// <summary>
        /// Polled by the fetch worker between 100 ms sleeps; volatile because Close writes it from
        /// a different thread than the worker that reads it.
        /// </summary>
        private volatile bool _stop;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ColumnController(ModeController.ViewMode mode)
        {
            _mode = mode;
        }

        /// <summary>
        /// Must be set before Columns is assigned or InitializeColumns is called; each of its
        /// columns needs a header whose Tag is an AlarmListColumn name, since the Columns setter
        /// maps view columns back to settings through that Tag.
        /// </summary>
        public GridView GridView { get; set; }

        public Dictionary<AlarmListColumn, ColumnData> Columns
        {
            get { return _columns; }
            // Rebuilds GridView.Columns to match the given settings: all view columns are
            // detached, re-added in ascending Index order, then the Index -1 ones follow, each
            // with its new width, before the dictionary is swapped in and listeners are told every
            // visibility may have changed.
            set
            {
                //Remove all existing columns and keep a pointer
                Dictionary<AlarmListColumn, GridViewColumnEx> currentColumnsOnView = new Dictionary<AlarmListColumn, GridViewColumnEx>();
                // Each header's Tag must be a string naming an AlarmListColumn; otherwise
                // Enum.Parse throws partway through this loop.
                while (GridView.Columns.Count > 0)
                {
                    var header = GridView.Columns[0].Header as GridViewColumnHeader;
                    var typeName = header.Tag as string;
                    AlarmListColumn alarmListColumn = (AlarmListColumn)Enum.Parse(typeof(AlarmListColumn), typeName);

                    // The same column objects are kept and re-added later, so whatever the view
                    // has attached to them survives the reorder.
                    currentColumnsOnView[alarmListColumn] = GridView.Columns[0] as GridViewColumnEx;
                    GridView.Columns.RemoveAt(0);
                }

                //The new columns to be
                SortedDictionary<int, AlarmListColumn> columnsToAdd = new SortedDictionary<int, AlarmListColumn>();
                // Columns with Index -1 have no saved position; they go after all positioned
                // columns, in the dictionary's enumeration order.
                List<AlarmListColumn> columnsToInsert = new List<AlarmListColumn>();
                foreach (ColumnData columnData in value.Values)
                {
                    if (columnData.Index == -1)
                    {
                        columnsToInsert.Add(columnData.AlarmListColumn);
                        continue;
                    }
                    // SortedDictionary.Add throws on a repeated Index, so indexes in value must be
                    // unique; gaps are fine, e.g. the defaults 0, 1, 2, 4 … 9 still give that
                    // left-to-right order.
                    columnsToAdd.Add(columnData.Index, columnData.AlarmListColumn);
                }

                //Add them to the view
                foreach (AlarmListColumn column in columnsToAdd.Values)
                {
                    // Every column in value needs a matching column on the view, or this lookup
                    // throws KeyNotFoundException; view columns whose enum value is absent from
                    // value are not re-added.
                    var gridViewColumnEx = currentColumnsOnView[column];
                    // The saved width is written to both ConfiguredWidth and the live Width.
                    gridViewColumnEx.ConfiguredWidth = value[column].Width;
                    gridViewColumnEx.Width = value[column].Width;
                    GridView.Columns.Add(gridViewColumnEx);
                }
                foreach (AlarmListColumn column in columnsToInsert)
                {
                    // Same handling as positioned columns, only appended after them.
                    var gridViewColumnEx = currentColumnsOnView[column];
                    gridViewColumnEx.ConfiguredWidth = value[column].Width;
                    gridViewColumnEx.Width = value[column].Width;
                    GridView.Columns.Add(gridViewColumnEx);
                }

                // The dictionary is swapped only after the view is rebuilt, and the notifications
                // below are raised after the lock is released.
                lock (_lock)
                {
                    _columns = value;
                }

                // All twenty visibility properties are announced because any of them may differ in
                // the new dictionary.
                NotifyPropertyChanged("PriorityVisible");
                NotifyPropertyChanged("PriorityNameVisible");
                NotifyPropertyChanged("StateVisible");
                NotifyPropertyChanged("StateNameVisible");
                NotifyPropertyChanged("CategoryVisible");
                NotifyPropertyChanged("CategoryNameVisible");
                NotifyPropertyChanged("IdVisible");
                NotifyPropertyChanged("ThumbVisible");
                NotifyPropertyChanged("TimestampVisible");
                NotifyPropertyChanged("SourceVisible");
                NotifyPropertyChanged("NameVisible");
                NotifyPropertyChanged("OwnerVisible");
                NotifyPropertyChanged("TypeVisible");
                NotifyPropertyChanged("RuleVisible");
                NotifyPropertyChanged("MessageVisible");
                NotifyPropertyChanged("ObjectVisible");
                NotifyPropertyChanged("LocationVisible");
                NotifyPropertyChanged("VendorVisible");
                NotifyPropertyChanged("CustomTagVisible");
                NotifyPropertyChanged("ServerNameVisible");
            }
        }

        /// <summary>
        /// Pattern for each XxxVisible property: get is true only when the column exists and is
        /// both Visible and Allowed; set changes only Visible, so a disallowed column stays hidden
        /// however the user toggles it, and a missing key is ignored but still announced.
        /// </summary>
        public bool PriorityVisible
        {
            get
            {
                lock (_lock)
                {
                    // Example: Visible true with Allowed false, after SetColumns dropped Priority,
                    // yields false here.
                    if (_columns.ContainsKey(AlarmListColumn.Priority) && _columns[AlarmListColumn.Priority].Visible && _columns[AlarmListColumn.Priority].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Priority))
                    {
                        _columns[AlarmListColumn.Priority].Visible = value;
                    }
                }

                // In this setter the notification runs after the lock is released; most setters
                // below raise it while still holding _lock.
                NotifyPropertyChanged("PriorityVisible");
            }
        }

        /// <summary>
        /// In Event mode PriorityName is not allowed, so with columns from InitializeColumns this
        /// getter stays false there.
        /// </summary>
        public bool PriorityNameVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.PriorityName) && _columns[AlarmListColumn.PriorityName].Visible && _columns[AlarmListColumn.PriorityName].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.PriorityName))
                    {
                        _columns[AlarmListColumn.PriorityName].Visible = value;
                    }

                    NotifyPropertyChanged("PriorityNameVisible");

                }
            }
        }

        /// <summary>
        /// State is disallowed in Event mode by IsColumnValidForMode, so with columns from
        /// InitializeColumns it is visible only in Alarm mode.
        /// </summary>
        public bool StateVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.State) && _columns[AlarmListColumn.State].Visible && _columns[AlarmListColumn.State].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.State))
                    {
                        _columns[AlarmListColumn.State].Visible = value;
                    }

                    NotifyPropertyChanged("StateVisible");
                }
            }
        }

        /// <summary>
        /// Also disallowed in Event mode; defaults to shown at position 5.
        /// </summary>
        public bool StateNameVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.StateName) && _columns[AlarmListColumn.StateName].Visible && _columns[AlarmListColumn.StateName].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.StateName))
                    {
                        _columns[AlarmListColumn.StateName].Visible = value;
                    }

                    NotifyPropertyChanged("StateNameVisible");
                }
            }
        }

        /// <summary>
        /// Disallowed in Event mode; defaults hidden with no saved position.
        /// </summary>
        public bool CategoryVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Category) && _columns[AlarmListColumn.Category].Visible && _columns[AlarmListColumn.Category].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Category))
                    {
                        _columns[AlarmListColumn.Category].Visible = value;
                    }

                    NotifyPropertyChanged("CategoryVisible");
                }
            }
        }

        /// <summary>
        /// Backed by the ServerName entry, which starts hidden, 80 wide, with Index -1.
        /// </summary>
        public bool ServerNameVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.ServerName) && _columns[AlarmListColumn.ServerName].Visible && _columns[AlarmListColumn.ServerName].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.ServerName))
                    {
                        _columns[AlarmListColumn.ServerName].Visible = value;
                    }

                    NotifyPropertyChanged("ServerNameVisible");
                }
            }
        }

        /// <summary>
        /// Disallowed in Event mode, like Category.
        /// </summary>
        public bool CategoryNameVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.CategoryName) && _columns[AlarmListColumn.CategoryName].Visible && _columns[AlarmListColumn.CategoryName].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.CategoryName))
                    {
                        _columns[AlarmListColumn.CategoryName].Visible = value;
                    }

                    NotifyPropertyChanged("CategoryNameVisible");
                }
            }
        }

        /// <summary>
        /// Disallowed in Event mode; defaults to shown at position 9.
        /// </summary>
        public bool IdVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Id) && _columns[AlarmListColumn.Id].Visible && _columns[AlarmListColumn.Id].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Id))
                    {
                        _columns[AlarmListColumn.Id].Visible = value;
                    }

                    NotifyPropertyChanged("IdVisible");

                }
            }
        }

        /// <summary>
        /// Backed by the Image column, which defaults to shown at position 0 with width 20.
        /// </summary>
        public bool ThumbVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Image) && _columns[AlarmListColumn.Image].Visible && _columns[AlarmListColumn.Image].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Image))
                    {
                        _columns[AlarmListColumn.Image].Visible = value;
                    }

                    NotifyPropertyChanged("ThumbVisible");
                }
            }
        }

        /// <summary>
        /// Backed by the Time column, shown by default at position 1 and 120 wide.
        /// </summary>
        public bool TimestampVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Time) && _columns[AlarmListColumn.Time].Visible && _columns[AlarmListColumn.Time].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Time))
                    {
                        _columns[AlarmListColumn.Time].Visible = value;
                    }

                    NotifyPropertyChanged("TimestampVisible");

                }
            }
        }

        /// <summary>
        /// Defaults to shown at position 7 and 150 wide.
        /// </summary>
        public bool SourceVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Source) && _columns[AlarmListColumn.Source].Visible && _columns[AlarmListColumn.Source].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Source))
                    {
                        _columns[AlarmListColumn.Source].Visible = value;
                    }

                    NotifyPropertyChanged("SourceVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool NameVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Name) && _columns[AlarmListColumn.Name].Visible && _columns[AlarmListColumn.Name].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Name))
                    {
                        _columns[AlarmListColumn.Name].Visible = value;
                    }

                    NotifyPropertyChanged("NameVisible");

                }
            }
        }

        /// <summary>
        /// Backed by the AssignedTo column, shown by default at position 8 and 60 wide.
        /// </summary>
        public bool OwnerVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.AssignedTo) && _columns[AlarmListColumn.AssignedTo].Visible && _columns[AlarmListColumn.AssignedTo].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.AssignedTo))
                    {
                        _columns[AlarmListColumn.AssignedTo].Visible = value;
                    }

                    NotifyPropertyChanged("OwnerVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool TypeVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Type) && _columns[AlarmListColumn.Type].Visible && _columns[AlarmListColumn.Type].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Type))
                    {
                        _columns[AlarmListColumn.Type].Visible = value;
                    }

                    NotifyPropertyChanged("TypeVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool RuleVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Rule) && _columns[AlarmListColumn.Rule].Visible && _columns[AlarmListColumn.Rule].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Rule))
                    {
                        _columns[AlarmListColumn.Rule].Visible = value;
                    }

                    NotifyPropertyChanged("RuleVisible");

                }
            }
        }

        /// <summary>
        /// Defaults to shown at position 6; Message visibility also decides which filter control
        /// appears.
        /// </summary>
        public bool MessageVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Message) && _columns[AlarmListColumn.Message].Visible && _columns[AlarmListColumn.Message].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Message))
                    {
                        _columns[AlarmListColumn.Message].Visible = value;
                    }

                    // Both filter properties depend on Message being Visible, so they are
                    // announced together with it.
                    NotifyPropertyChanged("MessageVisible");
                    NotifyPropertyChanged("MessageFilterTextBoxVisible");
                    NotifyPropertyChanged("MessageFilterComboVisible");
                }
            }
        }

        /// <summary>
        /// Returns a WPF Visibility name as a string: "Visible" only in Alarm mode while Message is
        /// Visible, else "Collapsed"; this check does not look at Allowed.
        /// </summary>
        public string MessageFilterComboVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Message) && _columns[AlarmListColumn.Message].Visible && _mode == ModeController.ViewMode.Alarm)
                    {
                        return "Visible";
                    }
                }
                return "Collapsed";
            }
        }
        /// <summary>
        /// Counterpart of the combo box check for Event mode; it also requires Allowed, so a server
        /// list without Message collapses the text box.
        /// </summary>
        public string MessageFilterTextBoxVisible
        {
            get
            {
                lock (_lock)
                {
                    //Message filter of type text box is only visible in event mode.
                    if (_columns.ContainsKey(AlarmListColumn.Message) && _columns[AlarmListColumn.Message].Visible && _columns[AlarmListColumn.Message].Allowed && _mode == ModeController.ViewMode.Event)
                    {
                        return "Visible";
                    }
                }
                return "Collapsed";
            }
        }

        /// <summary>
        /// Backed by the ObjectValue column.
        /// </summary>
        public bool ObjectVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.ObjectValue) && _columns[AlarmListColumn.ObjectValue].Visible && _columns[AlarmListColumn.ObjectValue].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.ObjectValue))
                    {
                        _columns[AlarmListColumn.ObjectValue].Visible = value;
                    }

                    NotifyPropertyChanged("ObjectVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool LocationVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Location) && _columns[AlarmListColumn.Location].Visible && _columns[AlarmListColumn.Location].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Location))
                    {
                        _columns[AlarmListColumn.Location].Visible = value;
                    }

                    NotifyPropertyChanged("LocationVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool VendorVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Vendor) && _columns[AlarmListColumn.Vendor].Visible && _columns[AlarmListColumn.Vendor].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.Vendor))
                    {
                        _columns[AlarmListColumn.Vendor].Visible = value;
                    }

                    NotifyPropertyChanged("VendorVisible");

                }
            }
        }

        /// <summary>
        /// Starts hidden with no saved position unless a saved setup shows it.
        /// </summary>
        public bool CustomTagVisible
        {
            get
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.CustomTag) && _columns[AlarmListColumn.CustomTag].Visible && _columns[AlarmListColumn.CustomTag].Allowed)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                lock (_lock)
                {
                    if (_columns.ContainsKey(AlarmListColumn.CustomTag))
                    {
                        _columns[AlarmListColumn.CustomTag].Visible = value;
                    }

                    NotifyPropertyChanged("CustomTagVisible");

                }
            }
        }

        /// <summary>
        /// Only signals the fetch worker, which returns at its next check, within about 100 ms
        /// while it is sleeping; a GetAlarmDataSettings call already running is not interrupted.
        /// </summary>
        public void Close()
        {
            _stop = true;
        }

        /// <summary>
        /// Order matters: settings are built and applied to GridView first so the list works at
        /// once, then the server fetch may later narrow Allowed. A null configuration keeps the
        /// defaults.
        /// </summary>
        public void InitializeColumns(string configuration, ConfigurationClient client)
        {
            Dictionary<AlarmListColumn, ColumnData> columns = DefaultColumnVisibility();
            if (configuration != null)
            {
                columns = ConfigurationColumnVisibility(configuration, columns);
            }

            Columns = columns;
            
            // Only event servers above version 2 are asked for a column list; with older ones
            // every mode-valid column stays allowed.
            if (client.EventServerVersion > 2)
            {
                // Runs on a pool thread because the fetch may fail and retry for a long time
                // without blocking the caller.
                ThreadPool.QueueUserWorkItem(FetchColumnListThreadFunction, client);
            }
            
        }

        /// <summary>
        /// Every enum value starts hidden, 80 wide, with Index -1; nine then get visible default
        /// slots. Example: Source becomes visible at position 7 with width 150, while Name stays
        /// hidden with -1. Position 3 is not used.
        /// </summary>
        private Dictionary<AlarmListColumn, ColumnData> DefaultColumnVisibility()
        {
            Dictionary<AlarmListColumn, ColumnData> columns = new Dictionary<AlarmListColumn, ColumnData>();
            foreach (AlarmListColumn value in Enum.GetValues(typeof(AlarmListColumn)))
            {
                // Allowed here depends on the mode only; the server's list is applied later by
                // SetColumns.
                columns.Add(value, new ColumnData(value, 80, false, IsColumnValidForMode(value), -1));
            }

            // These replace the generic entries; their indexes share one space with any index a
            // saved setup adds, and the Columns setter needs them unique.
            columns[AlarmListColumn.Image] = new ColumnData(AlarmListColumn.Image, 20, true, IsColumnValidForMode(AlarmListColumn.Image), 0);
            columns[AlarmListColumn.Time] = new ColumnData(AlarmListColumn.Time, 120, true, IsColumnValidForMode(AlarmListColumn.Time), 1);
            columns[AlarmListColumn.Priority] = new ColumnData(AlarmListColumn.Priority, 80, true, IsColumnValidForMode(AlarmListColumn.Priority), 2);
            columns[AlarmListColumn.State] = new ColumnData(AlarmListColumn.State, 80, true, IsColumnValidForMode(AlarmListColumn.State), 4);
            columns[AlarmListColumn.StateName] = new ColumnData(AlarmListColumn.StateName, 80, true, IsColumnValidForMode(AlarmListColumn.StateName), 5);
            columns[AlarmListColumn.Message] = new ColumnData(AlarmListColumn.Message, 80, true, IsColumnValidForMode(AlarmListColumn.Message),6);
            columns[AlarmListColumn.Source] = new ColumnData(AlarmListColumn.Source, 150, true, IsColumnValidForMode(AlarmListColumn.Source),7);
            columns[AlarmListColumn.AssignedTo] = new ColumnData(AlarmListColumn.AssignedTo, 60, true, IsColumnValidForMode(AlarmListColumn.AssignedTo), 8);
            columns[AlarmListColumn.Id] = new ColumnData(AlarmListColumn.Id, 80, true, IsColumnValidForMode(AlarmListColumn.Id),9);
            return columns;
        }

        /// <summary>
        /// Overlays saved settings from XML shaped as a ColumnControllerSetup root with Column
        /// elements holding Name, Index, Width and Visible; it edits and returns the dictionary it
        /// was given. Unparsable XML leaves that dictionary unchanged, while a bad Column element
        /// is skipped on its own.
        /// </summary>
        private Dictionary<AlarmListColumn, ColumnData> ConfigurationColumnVisibility(string configuration, Dictionary<AlarmListColumn, ColumnData> columns)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(configuration);

                // The path is relative to the document, so the root element must be named
                // ColumnControllerSetup; any other root yields no nodes and the defaults stay.
                XmlNodeList nodes = doc.SelectNodes("ColumnControllerSetup/Column");
                foreach (XmlNode node in nodes)
                {
                    try
                    {
                        // A missing Name element gives a null node; reading InnerText then throws
                        // and the inner catch skips this column.
                        XmlNode nameNode = node.SelectSingleNode("Name");
                        string name = nameNode.InnerText;

                        XmlNode indexNode = node.SelectSingleNode("Index");
                        // A missing or non-numeric Index means no saved position (-1).
                        int index = -1;
                        if (indexNode != null)
                        {
                            bool result = Int32.TryParse(indexNode.InnerText, out index);
                            if (!result)
                            {
                                index = -1;
                            }
                        }

                        XmlNode widthNode = node.SelectSingleNode("Width");
                        // A missing or unparsable Width gives 80; parsing uses the current
                        // culture. Values above 10000 become 500, e.g. 25000 gives 500 while 9999
                        // is kept.
                        double width = 80;
                        if (widthNode != null)
                        {
                            bool result = Double.TryParse(widthNode.InnerText, out width);
                            if (!result)
                            {
                                width = 80;
                            }
                            else if (width > 10000)
                            { // protect to set a bogus width, so that the columns are reset smallish
                                width = 500;
                            }
                        }

                        XmlNode visibleNode = node.SelectSingleNode("Visible");
                        // A missing or invalid Visible defaults to shown; Boolean.TryParse accepts
                        // only "True" or "False" in any case, so text such as "0" also ends up
                        // visible.
                        bool visible = true;
                        if (visibleNode != null)
                        {
                            bool result = Boolean.TryParse(visibleNode.InnerText, out visible);
                            if (!result)
                            {
                                visible = true;
                            }
                        }

                        // Unknown names make Enum.Parse throw and the column is skipped; the match
                        // is case-sensitive.
                        AlarmListColumn alarmListColumn = (AlarmListColumn)Enum.Parse(typeof(AlarmListColumn), name);
                        // Enum.Parse also accepts numeric text such as "99" even when no column
                        // has that value, so only keys already in the dictionary are overwritten.
                        if (columns.ContainsKey(alarmListColumn))
                        {
                            // The whole entry is replaced, and Allowed is recomputed from the mode
                            // rather than read from the saved setup.
                            var columnData = new ColumnData(alarmListColumn, width, visible, IsColumnValidForMode(alarmListColumn),index);
                            columns[alarmListColumn] = columnData;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return columns;
        }

        /// <summary>
        /// Signature used to queue SetColumns on the GridView's dispatcher.
        /// </summary>
        private delegate void SetColumnsDelegate(List<AlarmListColumn> columns);
        /// <summary>
        /// Worker body: loops until the server's column list is fetched or _stop is set, then
        /// marshals the list to the GridView's dispatcher thread, where SetColumns raises its
        /// notifications.
        /// </summary>
        private void FetchColumnListThreadFunction(object clientObject)
        {
            _stop = false;

            ConfigurationClient client = (ConfigurationClient)clientObject;
            while (!_stop)
            {
                //Until we are able to fetch this info successfully
                try
                {
                    //The specific alarm list can already be configured to a list of columns
                    List<AlarmListColumn> columns = new List<AlarmListColumn>(client.GetAlarmDataSettings().ListColumns);
                
                    // BeginInvoke only queues SetColumns, so the worker finishes right away; an
                    // exception inside SetColumns happens on the dispatcher, not in this try.
                    GridView.Dispatcher.BeginInvoke(new SetColumnsDelegate(SetColumns), columns);
                    break;
                }
                catch
                {
                    // After any exception from the fetch or the dispatch the worker waits 100 ×
                    // 100 ms = 10 s before trying again, checking _stop every 100 ms so Close ends
                    // it promptly.
                    for (var sleeping = 0; sleeping < 100; sleeping++)
                    {
                        if (_stop)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Alarm mode allows every column; Event mode rejects Category, CategoryName, Id,
        /// PriorityName, State and StateName. Example: Priority is valid in both modes, State only
        /// in Alarm mode.
        /// </summary>
        public bool IsColumnValidForMode(AlarmListColumn column)
        {
            if (this._mode == ModeController.ViewMode.Event)
            {
                if (column == AlarmListColumn.Category || column == AlarmListColumn.CategoryName || column == AlarmListColumn.Id || column == AlarmListColumn.PriorityName || column == AlarmListColumn.State || column == AlarmListColumn.StateName)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Runs on the dispatcher thread. Any column the server did not list is marked not allowed,
        /// and listed columns are never set back to allowed, so this only narrows. Example: a list
        /// of Time and Message makes PriorityVisible false even though Priority is Visible. Entries
        /// of the current dictionary are changed in place.
        /// </summary>
        private void SetColumns(List<AlarmListColumn> columns)
        {
            foreach (AlarmListColumn column in Columns.Keys)
            {
                if (!columns.Contains(column))
                {
                    Columns[column].Allowed = false;
                }
            }

            // The changes above bypass the property setters, so every visibility property is
            // announced here.
            NotifyPropertyChanged("PriorityVisible");
            NotifyPropertyChanged("PriorityNameVisible");
            NotifyPropertyChanged("StateVisible");
            NotifyPropertyChanged("StateNameVisible");
            NotifyPropertyChanged("CategoryVisible");
            NotifyPropertyChanged("CategoryNameVisible");
            NotifyPropertyChanged("IdVisible");
            NotifyPropertyChanged("ThumbVisible");
            NotifyPropertyChanged("TimestampVisible");
            NotifyPropertyChanged("SourceVisible");
            NotifyPropertyChanged("NameVisible");
            NotifyPropertyChanged("OwnerVisible");
            NotifyPropertyChanged("TypeVisible");
            NotifyPropertyChanged("RuleVisible");
            NotifyPropertyChanged("MessageVisible");
            NotifyPropertyChanged("ObjectVisible");
            NotifyPropertyChanged("LocationVisible");
            NotifyPropertyChanged("VendorVisible");
            NotifyPropertyChanged("CustomTagVisible");
            NotifyPropertyChanged("ServerNameVisible");
        }

        /// <summary>
        /// Routes a per-column toggle to the matching property setter so its notification fires;
        /// some property names differ from the column (Image to Thumb, Time to Timestamp,
        /// AssignedTo to Owner, ObjectValue to Object). A column not listed in the switch does
        /// nothing.
        /// </summary>
        public void VisibilityChanged(AlarmListColumn alarmListColumn, bool visible)
        {
            switch (alarmListColumn)
            {
                case AlarmListColumn.Priority:
                    PriorityVisible = visible;
                    break;

                case AlarmListColumn.PriorityName:
                    PriorityNameVisible = visible;
                    break;

                case AlarmListColumn.State:
                    StateVisible = visible;
                    break;
                case AlarmListColumn.StateName:
                    StateNameVisible = visible;
                    break;
                case AlarmListColumn.Category:
                    CategoryVisible = visible;
                    break;
                case AlarmListColumn.CategoryName:
                    CategoryNameVisible = visible;
                    break;
                case AlarmListColumn.Id:
                    IdVisible = visible;
                    break;
                case AlarmListColumn.Time:
                    TimestampVisible = visible;
                    break;
                case AlarmListColumn.Name:
                    NameVisible = visible;
                    break;
                case AlarmListColumn.Source:
                    SourceVisible = visible;
                    break;
                case AlarmListColumn.Message:
                    MessageVisible = visible;
                    break;
                case AlarmListColumn.Rule:
                    RuleVisible = visible;
                    break;
                case AlarmListColumn.Vendor:
                    VendorVisible = visible;
                    break;
                case AlarmListColumn.Location:
                    LocationVisible = visible;
                    break;
                case AlarmListColumn.CustomTag:
                    CustomTagVisible = visible;
                    break;
                case AlarmListColumn.Image:
                    ThumbVisible = visible;
                    break;
                case AlarmListColumn.Type:
                    TypeVisible = visible;
                    break;
                case AlarmListColumn.ObjectValue:
                    ObjectVisible = visible;
                    break;
                case AlarmListColumn.AssignedTo:
                    OwnerVisible = visible;
                    break;
                case AlarmListColumn.ServerName:
                    ServerNameVisible = visible;
                    break;

            }
        }

        /// <summary>
        /// Reports the user's Visible choice even when the column is not allowed. An unknown name
        /// makes Enum.Parse throw, and a name missing from the dictionary throws
        /// KeyNotFoundException.
        /// </summary>
        public bool IsVisibleIgnoreAllowed(string columnName)
        {
            AlarmListColumn column = (AlarmListColumn)Enum.Parse(typeof(AlarmListColumn), columnName);
            return _columns[column].Visible;
        }

        /// <summary>
        /// Raises PropertyChanged on the calling thread; with no subscribers nothing happens.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
