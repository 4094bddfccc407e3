/*
 * A receipt view with a search panel that turns user input into search patterns and hands them on
 * by raising events, rather than searching itself. Simple mode builds zero or one pattern from the
 * text box and combo boxes; multiple mode uses the list held in
 * TransactPlugin.MultipleSearchPatterns, which the setup dialog replaces. Subscribers get the
 * whole current pattern list through UpdateSearchPatternsEvent and are asked to recompute through
 * RefreshSearchMatchesEvent. The found lines come back through the cache control's
 * SetSearchHitsEvent and fill the hit list, and picking a hit raises GotoMatchEvent. CacheControl
 * and ContentHolder must be set before hits arrive or browse mode is entered.
 */
extern alias TransactBase;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Plugin.Transact.Cache;
using ReceiptTest;
using MultipleSearchSetup = TransactBase::VideoOS.RemoteClient.Plugin.Transact.Base.MultipleSearchSetup;
using SetupSearchPattern = TransactBase::VideoOS.RemoteClient.Plugin.Transact.Base.SearchPattern;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// View for content form
    /// </summary>


    public class TransactContentForm : ContentHolderFormBase
    {
        /// <summary>
        /// Each raise carries a complete, newly built list that replaces the patterns in use, so an
        /// empty list means no pattern is active.
        /// </summary>
        public delegate void UpdateSearchPatternEventHandler(object sender, SearchPatternEventArgs e);
        public event UpdateSearchPatternEventHandler UpdateSearchPatternsEvent;

        /// <summary>
        /// The list is stored on TransactPlugin, not on the form, and the setter replaces the whole
        /// list rather than editing it.
        /// </summary>
        public System.Collections.Generic.List<ReceiptTest.SearchPattern> MultipleSearchPatterns
        {
            get { return TransactPlugin.MultipleSearchPatterns; }
            set { TransactPlugin.MultipleSearchPatterns = value; }
        }

	    public TransactContentForm()
	    {
		    InitializeComponent();

            // This constructor never assigns _controllerManager, so theming is applied only when
            // the field has been set.
            if (_controllerManager != null)
                _controllerManager.ThemeController.AddWinFormControl(this);
	    }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controllerManager">The controllerManager.</param>
        public TransactContentForm(IControllerManager controllerManager)
            : base(null)
        {
            _controllerManager = controllerManager;
            InitializeComponent();

            _controllerManager.ThemeController.AddWinFormControl(this);
            
            // UpdateTheming reads both _controllerManager and the _reciept control, so it can only
            // run after InitializeComponent has created the control.
            UpdateTheming();

            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ChangedApplicationMode;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            // Index 0 is simple search. Setting it fires _searchTypeComboBox_SelectedIndexChanged
            // while ContentHolder is still null, so nothing is stored on a view item, but the
            // simple-search controls are shown and UpdateFind runs.
            _searchTypeComboBox.SelectedIndex = 0;
            // The three items map in order onto SearchPattern.SearchTypes (Simple, Exact,
            // Wildcards) through the cast in UpdateFind, so index 0 gives Simple.
            _useSearchMethodComboBox.SelectedIndex = 0;

            // The search panel is visible only in browse mode. ChangedApplicationMode keeps this
            // rule when the mode changes later.
            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                _buttonPanel.Visible = true;
            }
            else
            {
                _buttonPanel.Visible = false;
            }
        }

        public ReceiptTest.Reciept ReceiptCtrl
        {
            get { return _reciept; }
        }

        /// <summary>
        /// Search hits come back through this subscription and are shown by HandleSetSearchHits.
        /// Dispose removes the subscription from the control held in _cacheControl.
        /// </summary>
        public CacheControlBase CacheControl
        {
            set
            {
                _cacheControl = value;
                _cacheControl.SetSearchHitsEvent += HandleSetSearchHits;
            }
        }

        /// <summary>
        /// The ViewItem of this holder is cast to TransactViewItem to read and store whether the
        /// view uses simple or multiple search.
        /// </summary>
        public TransactContentHolder ContentHolder
        {
            get;
            set;
        }

        /// <summary>
        /// Repaints the receipt so it is drawn again after the selection changes.
        /// </summary>
        public void SelectionChanged()
        {
            _reciept.Invalidate();
        }

        void ThemeController_ThemeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs e)
        {
            UpdateTheming();
        }


        /// <summary>
        /// Builds fresh brushes from the current theme colours. It runs once at construction and
        /// again on every theme change.
        /// </summary>
        private void UpdateTheming()
        {
            _reciept.SelectedTitleBackgroundBrush = new SolidBrush(_controllerManager.ThemeController.ContentHolderSelectedHeaderColor);
            _reciept.UnselectedTitleBackgroundBrush = new SolidBrush(_controllerManager.ThemeController.ContentHolderHeaderColor);

            _reciept.SelectedTitleSourceBrush = new SolidBrush(_controllerManager.ThemeController.ContentHolderSelectedHeaderTextColor);
            _reciept.UnselectedTitleSourceBrush = new SolidBrush(_controllerManager.ThemeController.ContentHolderHeaderTextColor);
        }


        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from the long-lived controller events so the controllers do not
                // keep a disposed form alive; the parameterless constructor subscribed to none.
                if (_controllerManager != null)
                {
                    _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                    _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ChangedApplicationMode;
                    _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
                }
                // The cache control is released as well, so its hits event no longer holds this
                // form.
                if (_cacheControl != null)
                {
                    _cacheControl.SetSearchHitsEvent -= HandleSetSearchHits;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        private IControllerManager _controllerManager;
        private System.Windows.Forms.Panel _buttonPanel;
        private System.Windows.Forms.Panel _mainPanel;
        private ReceiptTest.Reciept _reciept;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox _searchTypeComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _findPreviousButton;
        private System.Windows.Forms.Button _findNextButton;
        private System.Windows.Forms.Button _setupButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _useSearchMethodComboBox;
        private System.Windows.Forms.CheckBox _caseSensetiveCheckBox;
        private System.Windows.Forms.ListBox _seachHitListBox;
        private System.Windows.Forms.TextBox _findTextBox;
        private CacheControlBase _cacheControl;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactContentForm));
            this._buttonPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._setupButton = new System.Windows.Forms.Button();
            this._useSearchMethodComboBox = new System.Windows.Forms.ComboBox();
            this._seachHitListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this._caseSensetiveCheckBox = new System.Windows.Forms.CheckBox();
            this._findTextBox = new System.Windows.Forms.TextBox();
            this._findPreviousButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._searchTypeComboBox = new System.Windows.Forms.ComboBox();
            this._findNextButton = new System.Windows.Forms.Button();
            this._mainPanel = new System.Windows.Forms.Panel();
            this._reciept = new ReceiptTest.Reciept();
            this._buttonPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this.groupBox1);
            resources.ApplyResources(this._buttonPanel, "_buttonPanel");
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Click += new System.EventHandler(this._all_Click);
            this._buttonPanel.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._setupButton);
            this.groupBox1.Controls.Add(this._useSearchMethodComboBox);
            this.groupBox1.Controls.Add(this._seachHitListBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this._caseSensetiveCheckBox);
            this.groupBox1.Controls.Add(this._findTextBox);
            this.groupBox1.Controls.Add(this._findPreviousButton);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._searchTypeComboBox);
            this.groupBox1.Controls.Add(this._findNextButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.Click += new System.EventHandler(this._all_Click);
            this.groupBox1.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // _setupButton
            // 
            resources.ApplyResources(this._setupButton, "_setupButton");
            this._setupButton.Name = "_setupButton";
            this._setupButton.Click += new System.EventHandler(this._setupButton_Click);
            // 
            // _useSearchMethodComboBox
            // 
            this._useSearchMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._useSearchMethodComboBox, "_useSearchMethodComboBox");
            this._useSearchMethodComboBox.Items.AddRange(new object[] {
            resources.GetString("_useSearchMethodComboBox.Items"),
            resources.GetString("_useSearchMethodComboBox.Items1"),
            resources.GetString("_useSearchMethodComboBox.Items2")});
            this._useSearchMethodComboBox.Name = "_useSearchMethodComboBox";
            this._useSearchMethodComboBox.SelectedIndexChanged += new System.EventHandler(this._useSearchMethodComboBox_SelectedIndexChanged);
            // 
            // _seachHitListBox
            // 
            resources.ApplyResources(this._seachHitListBox, "_seachHitListBox");
            this._seachHitListBox.FormattingEnabled = true;
            this._seachHitListBox.Name = "_seachHitListBox";
            this._seachHitListBox.SelectedIndexChanged += new System.EventHandler(this._seachHitListBox_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _caseSensetiveCheckBox
            // 
            resources.ApplyResources(this._caseSensetiveCheckBox, "_caseSensetiveCheckBox");
            this._caseSensetiveCheckBox.Name = "_caseSensetiveCheckBox";
            this._caseSensetiveCheckBox.CheckedChanged += new System.EventHandler(this._caseSensetiveCheckBox_CheckedChanged);
            // 
            // _findTextBox
            // 
            resources.ApplyResources(this._findTextBox, "_findTextBox");
            this._findTextBox.Name = "_findTextBox";
            this._findTextBox.TextChanged += new System.EventHandler(this._findTextBox_TextChanged);
            this._findTextBox.Leave += new System.EventHandler(this._findTextBox_Leave);
            // 
            // _findPreviousButton
            // 
            resources.ApplyResources(this._findPreviousButton, "_findPreviousButton");
            this._findPreviousButton.Name = "_findPreviousButton";
            this._findPreviousButton.Click += new System.EventHandler(this._findPreviousButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _searchTypeComboBox
            // 
            this._searchTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._searchTypeComboBox, "_searchTypeComboBox");
            this._searchTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("_searchTypeComboBox.Items"),
            resources.GetString("_searchTypeComboBox.Items1")});
            this._searchTypeComboBox.Name = "_searchTypeComboBox";
            this._searchTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._searchTypeComboBox_SelectedIndexChanged);
            // 
            // _findNextButton
            // 
            resources.ApplyResources(this._findNextButton, "_findNextButton");
            this._findNextButton.Name = "_findNextButton";
            this._findNextButton.Click += new System.EventHandler(this._findNextButton_Click);
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this._reciept);
            resources.ApplyResources(this._mainPanel, "_mainPanel");
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Click += new System.EventHandler(this._all_Click);
            this._mainPanel.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // _reciept
            // 
            resources.ApplyResources(this._reciept, "_reciept");
            this._reciept.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this._reciept.Name = "_reciept";
            this._reciept.Click += new System.EventHandler(this._all_Click);
            this._reciept.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // TransactContentForm
            // 
            this.Controls.Add(this._mainPanel);
            this.Controls.Add(this._buttonPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "TransactContentForm";
            this.Click += new System.EventHandler(this._all_Click);
            this.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            this.Controls.SetChildIndex(this._buttonPanel, 0);
            this.Controls.SetChildIndex(this._mainPanel, 0);
            this._buttonPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region events that goes to the transact manager plugin
        //Events which content forms uses. This is needed because there is no 
        //communication possible between the view and model to call disconnect
        //or click events onto the views.

        public event EventHandler ClickEvent;
        internal virtual void FireClickEvent(System.EventArgs e)
        {
            // Copies the delegate to a local first, so a handler that unsubscribes between the
            // null check and the call cannot leave a null to invoke. The raisers below use the
            // same pattern.
            EventHandler handler = ClickEvent;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler DoubleClickEvent;
        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            EventHandler handler = DoubleClickEvent;
            if (handler != null)
                handler(this, e);
        }


        public event EventHandler GotoPreviousMatchEvent;
        public void OnGotoPreviousMatchEvent(EventArgs e)
        {
            EventHandler handler = GotoPreviousMatchEvent;
            if (handler != null) handler(this, e);
        }

        public event EventHandler GotoNextMatchEvent;
        public void OnGotoNextMatchEvent(System.EventArgs e)
        {
            EventHandler handler = GotoNextMatchEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Carries the receipt line of the hit the user picked in the hit list.
        /// </summary>
        public event GotoMatchEventHandler GotoMatchEvent;
        public void OnGotoMatchEvent(GotoMatchEventArgs e)
        {
            GotoMatchEventHandler handler = GotoMatchEvent;
            if (handler != null) handler(this, e);
        }

        public event EventHandler RefreshSearchMatchesEvent;
        public void OnRefreshSearchMatchesEvent(EventArgs e)
        {
            EventHandler handler = RefreshSearchMatchesEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Raised by UpdateFind, by UpdateSearchType in multiple mode, after the setup dialog is
        /// confirmed, and with an empty list when leaving browse mode.
        /// </summary>
        public void OnUpdateSearchPatternsEvent(SearchPatternEventArgs e)
        {
            UpdateSearchPatternEventHandler handler = UpdateSearchPatternsEvent;
            if (handler != null) handler(this, e);
        }

        //Mode Change
        public void ChangedApplicationMode(Object from, ApplicationController.ApplicationModeChangedEventArgs args)
        {
            // Entering browse mode clears the search text and hits, shows the simple-search
            // controls and then restores the view item's saved search mode. Live and setup mode
            // hide the panel and send an empty pattern list, so no pattern stays active.
            switch (args.ApplicationMode)
            {
                case ApplicationController.ApplicationModeType.BrowseMode:
                    _buttonPanel.Visible = true;
                    // Clearing a non-empty text fires TextChanged, which runs UpdateFind and sends
                    // an empty pattern list.
                    _findTextBox.Text = "";
                    _seachHitListBox.Items.Clear();
                    label2.Visible = true;
                    _useSearchMethodComboBox.Visible = true;
                    _findTextBox.Visible = true;
                    _caseSensetiveCheckBox.Visible = true;
                    _setupButton.Visible = false;

                    // ContentHolder and its TransactViewItem are used here without a null check,
                    // so both must be set before the form reaches browse mode.
                    TransactViewItem viewItem = this.ContentHolder.ViewItem as TransactViewItem;
                    // Assigning the mode fires the combo's SelectedIndexChanged only when the
                    // index actually changes. The explicit UpdateSearchType call covers the case
                    // where it stays the same.
                    SearchModeSimple = viewItem.SearchModeSimple; 
                    UpdateSearchType(viewItem.SearchModeSimple);
                    OnRefreshSearchMatchesEvent(null);
                    break;
                case ApplicationController.ApplicationModeType.LiveMode:
                case ApplicationController.ApplicationModeType.SetupMode:
                    _buttonPanel.Visible = false;
                    OnUpdateSearchPatternsEvent(new SearchPatternEventArgs(new List<SearchPattern>()));
                    break;
            }
        }

        #endregion
        /// <summary>
        /// A time zone change asks subscribers to recompute the matches.
        /// </summary>
        void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            OnRefreshSearchMatchesEvent(e);
        }

        #region events for this class
        /// <summary>
        /// The form, both panels, the group box and the receipt all route their clicks here, so a
        /// click on any of them raises ClickEvent.
        /// </summary>
        private void _all_Click(object sender, EventArgs e)
        {
            FireClickEvent(e);
        }

        private void _all_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        private void _findNextButton_Click(object sender, System.EventArgs e)
        {
            OnGotoNextMatchEvent(new System.EventArgs());
        }

        private void _findPreviousButton_Click(object sender, System.EventArgs e)
        {
            OnGotoPreviousMatchEvent(new System.EventArgs());
        }

        /// <summary>
        /// The pattern is rebuilt on every keystroke, but a refresh of the matches is requested
        /// only when the text box loses focus.
        /// </summary>
        private void _findTextBox_TextChanged(object sender, System.EventArgs e)
        {
            UpdateFind();
        }

        private void _findTextBox_Leave(object sender, System.EventArgs e)
        {
            OnRefreshSearchMatchesEvent(e);
        }

        /// <summary>
        /// Changing the match method or the case option rebuilds the pattern and asks for a refresh
        /// at once.
        /// </summary>
        private void _useSearchMethodComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateFind();
            OnRefreshSearchMatchesEvent(e);
        }

        private void _caseSensetiveCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateFind();
            OnRefreshSearchMatchesEvent(e);
        }

        private void _searchTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 means simple search and index 1 means multiple patterns.
            bool simpleSearch = (_searchTypeComboBox.SelectedIndex == 0);
            if (ContentHolder != null)
            {
                TransactViewItem viewItem = this.ContentHolder.ViewItem as TransactViewItem;
                // The choice is stored on the view item and reported through ViewGroupModified, so
                // the view group that contains it is marked as changed and the mode can be
                // restored on the next switch to browse mode.
                viewItem.SearchModeSimple = simpleSearch;

                // Send command to server to store changes
                ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(viewItem);
                ViewGroupEventArgs args = new ViewGroupEventArgs(viewGroup);
                _controllerManager.ApplicationController.ViewGroupModified(args);
            }
            UpdateSearchType(simpleSearch);
            OnRefreshSearchMatchesEvent(null);
        }
        /// <summary>
        /// Simple mode shows the text search controls and builds the pattern from them. Multiple
        /// mode shows only the setup button and sends a copy of the shared list, so a subscriber
        /// that changes its list does not change MultipleSearchPatterns.
        /// </summary>
        private void UpdateSearchType(bool searchTypeSimple)
        {
            if (searchTypeSimple)
            {
                label2.Visible = true;
                _useSearchMethodComboBox.Visible = true;
                _findTextBox.Visible = true;
                _caseSensetiveCheckBox.Visible = true;
                _setupButton.Visible = false;

                UpdateFind();
            }
            else
            {
                label2.Visible = false;
                _useSearchMethodComboBox.Visible = false;
                _findTextBox.Visible = false;
                _caseSensetiveCheckBox.Visible = false;
                _setupButton.Visible = true;

                List<SearchPattern> searchPatterns = new List<SearchPattern>();
                // MultipleSearchPatterns must not be null here, because List.AddRange throws
                // ArgumentNullException on null.
                searchPatterns.AddRange(MultipleSearchPatterns);
                OnUpdateSearchPatternsEvent(new SearchPatternEventArgs(searchPatterns));

                // Find previous and Find next are enabled only when at least one pattern exists.
                // For example, an empty shared list disables both buttons.
                _findPreviousButton.Enabled = (searchPatterns.Count > 0);
                _findNextButton.Enabled = (searchPatterns.Count > 0);
            }
        }
        /// <summary>
        /// This property can only be written. True selects index 0 and false selects index 1, and
        /// the combo's change handler does the rest only if the index changes.
        /// </summary>
        public bool SearchModeSimple
        {
            set
            {
                if (value)
                {
                    _searchTypeComboBox.SelectedIndex = 0;
                }
                else
                {
                    _searchTypeComboBox.SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// The patterns are copied between the two SearchPattern types field by field. SearchTypes
        /// is cast by its numeric value, so both enums must list Simple, Exact and Wildcards in the
        /// same order.
        /// </summary>
        private void _setupButton_Click(object sender, System.EventArgs e)
        {
            MultipleSearchSetup multipleSearchSetup = new MultipleSearchSetup();
            // The dialog edits its own list. The shared list is replaced only when the user
            // confirms with OK.
            // The setup dialog (295's, the one that stands) edits its own search pattern type: the patterns go over field by field.
            multipleSearchSetup.SearchPatterns.AddRange(MultipleSearchPatterns.ConvertAll(p => new SetupSearchPattern(p.Name, p.Type, p.Pattern, (SetupSearchPattern.SearchTypes)p.SearchType, p.CaseSensetive)));
            DialogResult dialogResult = multipleSearchSetup.ShowDialog(this);
            if (dialogResult == DialogResult.OK)
            {
                // Each pattern is built again with the full constructor, so its regex and SQL text
                // are rebuilt from the edited fields.
                MultipleSearchPatterns = multipleSearchSetup.SearchPatterns.ConvertAll(p => new SearchPattern(p.Name, p.Type, p.Pattern, (SearchPattern.SearchTypes)p.SearchType, p.CaseSensetive));
                List<SearchPattern> searchPatterns = new List<SearchPattern>();
                searchPatterns.AddRange(MultipleSearchPatterns);
                OnUpdateSearchPatternsEvent(new SearchPatternEventArgs(searchPatterns));

                _findPreviousButton.Enabled = (searchPatterns.Count > 0);
                _findNextButton.Enabled = (searchPatterns.Count > 0);

                OnRefreshSearchMatchesEvent(null);
            }
        }

        /// <summary>
        /// Clearing the list, as UpdateFind and HandleSetSearchHits do, leaves SelectedItem null,
        /// which the check here skips.
        /// </summary>
        private void _seachHitListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_seachHitListBox.SelectedItem != null)
            {
                OnGotoMatchEvent(new GotoMatchEventArgs(((SearchMatchListItem)_seachHitListBox.SelectedItem).Line));
            }
        }
        #endregion

        /// <summary>
        /// Enables the find buttons only for non-empty text and clears the old hits, because they
        /// belong to the previous pattern. It then sends a list with at most one pattern built by
        /// the short constructor. For example, the text "12*" with method index 2 and the case box
        /// unchecked gives a Wildcards pattern with the case-insensitive regex ^12.*$.
        /// </summary>
        private void UpdateFind()
        {
            _findPreviousButton.Enabled = (_findTextBox.Text.Length > 0);
            _findNextButton.Enabled = (_findTextBox.Text.Length > 0);

            _seachHitListBox.Items.Clear();
        
            List<SearchPattern> searchPatterns = new List<SearchPattern>();
            // For empty text the empty list is still sent, so subscribers drop the previous
            // pattern.
            if (!String.IsNullOrEmpty(_findTextBox.Text))
            {
                searchPatterns.Add(new SearchPattern(_findTextBox.Text, (SearchPattern.SearchTypes)_useSearchMethodComboBox.SelectedIndex, _caseSensetiveCheckBox.Checked));
            }
            OnUpdateSearchPatternsEvent(new SearchPatternEventArgs(searchPatterns));
        }

        delegate void SetSearchHitsInvokeHandler(SetSearchHitsEventArgs e);
        /// <summary>
        /// This can be called from a thread other than the UI thread. BeginInvoke then queues the
        /// same call on the UI thread and returns without waiting, and the list is rebuilt there.
        /// Each hit line is wrapped in a SearchMatchListItem that keeps the line for
        /// GotoMatchEvent.
        /// </summary>
        public void HandleSetSearchHits(SetSearchHitsEventArgs e)
        {
            if (this.InvokeRequired)
            {
                SetSearchHitsInvokeHandler sedl = new SetSearchHitsInvokeHandler(HandleSetSearchHits);
                BeginInvoke(sedl, new object[] { e });
                return;
            }

            _seachHitListBox.Items.Clear();
            foreach (TransactionLine line in e.Hits)
            {
                _seachHitListBox.Items.Add(new SearchMatchListItem(_controllerManager.ApplicationController, line));
            }
        }
    }
}
