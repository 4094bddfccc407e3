/*
 * Builds search patterns for receipt lines and hosts a receipt view with a search panel.
 * SearchPattern turns the user's text into an anchored regex, used by Match against a line's text,
 * and into a SQL LIKE clause. TransactContentForm turns each edit in the search panel into two
 * events: first a clear event, then an add event carrying a new list of patterns. The next and
 * previous buttons raise navigation events. Hits come back through SetSearchHits, which moves to
 * the UI thread and lists each line by its local timestamp.
 */
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Transact.Webservice;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers;
using System.Runtime.CompilerServices;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
	public class SearchPattern
	{
        /// <summary>
        /// The order of these members must match the items of _useSearchMethodComboBox, because
        /// UpdateFind casts its SelectedIndex straight to this enum: 0 is Simple, 1 is Exact and 2
        /// is Wildcards.
        /// </summary>
        public enum SearchTypes
        {
            Simple,
            Exact,
            Wildcards
        }

        /// <summary>
        /// The kind of a saved pattern (its Type, the index of the setup dialog's type names), which gives the colour of
        /// the marker beside a matching receipt line.
        /// </summary>
        public enum PatternType
        {
            Normal,
            Important,
            Warning,
            OK
        }

        private string _name;
        private Regex _regexPattern;
        private int _type;
        private string _searchPattern;
        private string _sqlSearchPattern;
        private SearchTypes _searchType;
        private bool _caseSensetive;

        /// <summary>
        /// Builds the free-text search pattern used by UpdateFind, with the name "SimpleSearch" and
        /// type 4, which is one past the last PatternType value (OK is 3).
        /// </summary>
        public SearchPattern(string searchPattern, SearchTypes searchType, bool caseSensetive) :
            this("SimpleSearch", 4, searchPattern, searchType, caseSensetive)
        {
        }

        /// <summary>
        /// searchPattern must not be null because its Length is read. An empty pattern builds
        /// neither form, so Match returns false and SQLPattern returns null.
        /// </summary>
        public SearchPattern(string name, int type, string searchPattern, SearchTypes searchType, bool caseSensetive)
        {
            _name = name;
            _type = type;
            _searchPattern = searchPattern;
            _searchType = searchType;
            _caseSensetive = caseSensetive;
            _regexPattern = null;
            if (_searchPattern.Length > 0)
            {
                RegexOptions regexOptions = RegexOptions.Compiled;
                if (!this.CaseSensetive)
                {
                    regexOptions = regexOptions | RegexOptions.IgnoreCase;
                }
                string regexSearchPattern = "";

                // Each kind is anchored with ^ and $, so the regex must cover the whole line text.
                // For example, Simple "a.b" becomes "^.*a\.b.*$" and Exact "a.b" becomes "^a\.b$".
                switch (_searchType)
                {
                    case SearchTypes.Simple:
                        regexSearchPattern = "^.*" + Regex.Escape(_searchPattern) + ".*$";
                        break;
                    case SearchTypes.Exact:
                        regexSearchPattern = "^" + Regex.Escape(_searchPattern) + "$";
                        break;
                    case SearchTypes.Wildcards:
                        // Regex.Escape first turns *, ? and # into \*, \? and \#, so only those
                        // escaped forms are swapped back for regex tokens. For example, "AB*#?"
                        // escapes to "AB\*\#\?" and ends as "^AB.*\d.$": any run of characters,
                        // then one digit, then one character.
                        regexSearchPattern = "^" + Regex.Escape(_searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".").Replace(@"\#", @"\d") + "$";
                        break;
                }

                // If construction throws, _regexPattern stays null, and Match then returns false
                // for every line.
                try
                {
                    _regexPattern = new Regex(regexSearchPattern, regexOptions);
                }
                catch
                {
                }

                // Backslash is doubled first so that the backslashes added for % and _ on the next
                // lines are not doubled again. Quotes are doubled for the string literal. For
                // example, 50%_a'b becomes 50\%\_a''b.
                string sqlSearchPattern = _searchPattern.Replace("\\", @"\\"); //Always
                sqlSearchPattern = sqlSearchPattern.Replace("%", @"\%"); //Always
                sqlSearchPattern = sqlSearchPattern.Replace("_", @"\_"); //Always
                sqlSearchPattern = sqlSearchPattern.Replace("'", "''"); //Always

                // Exact needs no change, because LIKE without wildcards compares the whole value.
                // Wildcards replaces its own *, ? and # only after escaping, so a literal % or _
                // typed by the user stays escaped while * becomes %, ? becomes _, and # becomes a
                // one-digit bracket set.
                switch (_searchType)
                {
                    case SearchTypes.Simple:
                        sqlSearchPattern = "%" + sqlSearchPattern + "%";
                        break;
                    case SearchTypes.Wildcards:
                        sqlSearchPattern = sqlSearchPattern.Replace("*", "%");
                        sqlSearchPattern = sqlSearchPattern.Replace("?", "_");
                        sqlSearchPattern = sqlSearchPattern.Replace("#", "[0123456789]");
                        break;
                }
                // For example, Simple "ab" gives LIKE '%ab%' ESCAPE '\', with backslash declared
                // as the escape character that the replacements above rely on.
                _sqlSearchPattern = "LIKE '" + sqlSearchPattern + "' ESCAPE '\\'";
            }

        }


        public string Name
        {
            get { return _name; }
        }

        public int Type
        {
            get { return _type; }
        }

        public SearchTypes SearchType
        {
            get { return _searchType; }
        }

        public bool CaseSensetive
        {
            get { return _caseSensetive; }
        }

        public string Pattern
        {
            get { return _searchPattern; }
        }

        public string SQLPattern
        {
            get { return _sqlSearchPattern; }
        }

        /// <summary>
        /// Tests the whole text of one receipt line against the compiled regex. It returns false
        /// when no regex was built.
        /// </summary>
        public bool Match(WSTransactLine line)
        {
            if (_regexPattern == null)
                return false;
            Match match = _regexPattern.Match(line.Text);
            return match.Success;
        }
    }

    /// <summary>
    /// This is a holder class for content in a port card.
    /// It is the base class to base your own content and user controls on.
    /// </summary>
    public class TransactContentForm : ContentHolderFormBase
    {
        /// <summary>
        /// Reads and writes a static list on TransactPluginBase, so every form shares the same
        /// saved patterns. The setter replaces that list object rather than copying into it.
        /// </summary>
        public List<SearchPattern> MultipleSearchPatterns
        {
            get { return TransactPluginBase.MultipleSearchPatterns; }
            set { TransactPluginBase.MultipleSearchPatterns = value; }
        }

        public TransactReciept ReceiptCtrl
        {
            get { return _reciept; }
        }

        /// <summary>
        /// Minimum requireed constructor - default initialization.
        /// </summary>
        public TransactContentForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Revised constructor, taking controllerManager as argument. The ControllerManager can for instance be used to extract information about 
        /// application mode, to add support for showing additional toolbox items, to extract information about logged on user etc.
        /// </summary>
        /// <param name="controllerManager"></param>
        public TransactContentForm(IControllerManager controllerManager)
            : base(null)
        {
            // Left null by the parameterless constructor, which is why Dispose checks it before
            // unsubscribing.
            _controllerManager = controllerManager;
            InitializeComponent();

            // Example of listening to ApplicationMode changed event - change visibility of buttons
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += new ApplicationController.ApplicationModeChangedEventHandler(ChangedApplicationMode);
            // Changing SelectedIndex from -1 to 0 fires _searchTypeComboBox_SelectedIndexChanged,
            // which runs UpdateFind and raises the clear and add events with an empty pattern.
            // This happens while still in the constructor.
            _searchTypeComboBox.SelectedIndex = 0;
            _useSearchMethodComboBox.SelectedIndex = 0;

            //Buttons related to playback should only be visible when in playback mode
            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                // The search panel is shown only in BrowseMode. ChangedApplicationMode keeps it in
                // step after later mode changes.
                _buttonPanel.Visible = true;
            }
            else
            {
                _buttonPanel.Visible = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remember to unsubscribe from eventhandler !!!
                if (_controllerManager != null)
                {
                    // A new delegate built from the same target and method compares equal, so this
                    // removes the handler added in the constructor.
                    _controllerManager.ApplicationController.ApplicationModeChangedEvent -= new ApplicationController.ApplicationModeChangedEventHandler(ChangedApplicationMode);
                }

                if (components != null)
                {
                    components.Dispose();
                }

                _reciept.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected System.ComponentModel.Container components = null;
        /// <summary>
        /// Null when the form was built with the parameterless constructor.
        /// </summary>
        protected IControllerManager _controllerManager;
        protected System.Windows.Forms.Panel _buttonPanel;
        protected System.Windows.Forms.Panel _mainPanel;
        protected TransactReciept _reciept;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.ComboBox _searchTypeComboBox;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Button _findPreviousButton;
        protected System.Windows.Forms.Button _findNextButton;
        protected System.Windows.Forms.Button _setupButton;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.ComboBox _useSearchMethodComboBox;
        protected System.Windows.Forms.CheckBox _caseSensetiveCheckBox;
        protected System.Windows.Forms.ListBox _seachHitListBox;
        protected System.Windows.Forms.TextBox _findTextBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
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
            this._reciept = new VideoOS.RemoteClient.Plugin.Transact.Base.TransactReciept();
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
            this._findTextBox.Leave += new System.EventHandler(this._findTextBox_Leave);
            this._findTextBox.TextChanged += new System.EventHandler(this._findTextBox_TextChanged);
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
            this._mainPanel.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // _reciept
            // 
            resources.ApplyResources(this._reciept, "_reciept");
            this._reciept.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this._reciept.LineWidth = 500;
            this._reciept.Name = "_reciept";
            this._reciept.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            // 
            // TransactContentForm
            // 
            this.Controls.Add(this._mainPanel);
            this.Controls.Add(this._buttonPanel);
            this.Name = "TransactContentForm";
            resources.ApplyResources(this, "$this");
            this.Enter += new System.EventHandler(this.TransactContentForm_Enter);
            this.DoubleClick += new System.EventHandler(this._all_DoubleClick);
            this._buttonPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// A listener of ClearSearchPatternsEvent is expected to drop the current patterns before
        /// AddSearchPatternsEvent delivers the new ones. Every caller in this class raises the two
        /// in that order.
        /// </summary>
        public event EventHandler ClickEvent;
        public event EventHandler DoubleClickEvent;
        public event EventHandler GotoPreviousMatchEvent;
        public event EventHandler GotoNextMatchEvent;
        public event EventHandler ClearSearchPatternsEvent;
        public event AddSearchPatternEventHandler AddSearchPatternsEvent;


        /// <summary>
        /// Raised when the form gains focus through Enter, so a listener can treat focus as a click
        /// on this view.
        /// </summary>
        public void FireClickEvent(EventArgs e)
        {
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }


        /// <summary>
        /// Method for raising the DoubleClickEvent event
        /// </summary>
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Method for raising the GotoPreviousMatchEvent event
        /// </summary>
        public void OnGotoPreviousMatchEvent(EventArgs e)
        {
            if (GotoPreviousMatchEvent != null)
            {
                GotoPreviousMatchEvent(this, e);
            }
        }

        /// <summary>
        /// Method for raising the GotoNextMatchEvent event.
        /// </summary>
        public void OnGotoNextMatchEvent(EventArgs e)
        {
            if (GotoNextMatchEvent != null)
            {
                GotoNextMatchEvent(this, e);
            }
        }
        
        /// <summary>
        /// Method for raising the ClearSearchPatternsEvent event
        /// </summary>
        public void OnClearSearchPatternsEvent(EventArgs e)
        {
            if (ClearSearchPatternsEvent != null)
            {
                ClearSearchPatternsEvent(this, e);
            }
        }

        /// <summary>
        /// Method for raising the AddSearchPatternsEvent event
        /// </summary>
        public void OnAddSearchPatternsEvent(SearchPatternEventArgs e)
        {
            if (AddSearchPatternsEvent != null)
            {
                AddSearchPatternsEvent(this, e);
            }
        }


        /// <summary>
        /// This method is called by framework in case ApplicationMode is changed.
        /// In this example the visibility of the buttons are updated accordingly.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="args"></param>
        public void ChangedApplicationMode(object from, ApplicationController.ApplicationModeChangedEventArgs args)
        {
            // Entering BrowseMode resets the panel to simple search. Clearing the text fires
            // TextChanged, and a changed SelectedIndex fires its handler; both run UpdateFind,
            // which raises an empty pattern that matches nothing.
            switch (args.ApplicationMode)
            {
                case ApplicationController.ApplicationModeType.BrowseMode:
                    _buttonPanel.Visible = true;
                    _findTextBox.Text = "";
                    _seachHitListBox.Items.Clear();
                    _searchTypeComboBox.SelectedIndex = 0;
                    label2.Visible = true;
                    _useSearchMethodComboBox.Visible = true;
                    _findTextBox.Visible = true;
                    _caseSensetiveCheckBox.Visible = true;
                    _setupButton.Visible = false;
                    break;

                // LiveMode only hides the panel and keeps its state. Every other mode changes
                // nothing.
                case ApplicationController.ApplicationModeType.LiveMode:
                    _buttonPanel.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shared by the form, both panels, the group box and the receipt, so a double-click
        /// anywhere on them raises DoubleClickEvent.
        /// </summary>
        protected void _all_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        protected void TransactContentForm_Enter(object sender, EventArgs e)
        {
            FireClickEvent(new EventArgs());
        }

        protected void _findNextButton_Click(object sender, EventArgs e)
        {
            OnGotoNextMatchEvent(new EventArgs());
        }

        protected void _findPreviousButton_Click(object sender, EventArgs e)
        {
            OnGotoPreviousMatchEvent(new EventArgs());
        }

        protected void _findTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateFind();
        }

        /// <summary>
        /// Patterns are updated on every keystroke by TextChanged, but the hit list is fetched
        /// again only when the text box loses focus. It skips the fetch while the receipt has no
        /// cache controller.
        /// </summary>
        protected void _findTextBox_Leave(object sender, EventArgs e)
        {
            if (_reciept.CacheController != null)
                SetSearchHits(_reciept.CacheController.GetSearchMatches(10, true));
        }

        /// <summary>
        /// The guard skips both the pattern update and the hit refresh while the receipt has no
        /// cache controller.
        /// </summary>
        protected void _useSearchMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_reciept.CacheController != null)
            {
                UpdateFind();
                SetSearchHits(_reciept.CacheController.GetSearchMatches(10, true));
            }
        }

        protected void _caseSensetiveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_reciept.CacheController != null)
            {
                UpdateFind();
                SetSearchHits(_reciept.CacheController.GetSearchMatches(10, true));
            }
        }

        /// <summary>
        /// Index 0 is the simple free-text search, and any other index switches to the saved
        /// multiple patterns.
        /// </summary>
        protected void _searchTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool simpleSearch = _searchTypeComboBox.SelectedIndex == 0;

            if (simpleSearch)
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

                OnClearSearchPatternsEvent(new EventArgs());
                // Copies the shared list so that listeners get a snapshot rather than the list
                // that MultipleSearchPatterns holds. Navigation is enabled only when at least one
                // pattern exists.
                List<SearchPattern> patterns = new List<SearchPattern>();
                patterns.AddRange(MultipleSearchPatterns);
                OnAddSearchPatternsEvent(new SearchPatternEventArgs(patterns));

                _findPreviousButton.Enabled = patterns.Count > 0;
                _findNextButton.Enabled = patterns.Count > 0;
            }
            
        }

        protected void _setupButton_Click(object sender, EventArgs e)
        {
            // The dialog works on its own list, filled from the shared patterns. Cancel leaves the
            // shared list and the active patterns as they were.
            MultipleSearchSetup setup = new MultipleSearchSetup();
            setup.SearchPatterns.AddRange(MultipleSearchPatterns);

            DialogResult result = setup.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // On OK the dialog's list object itself becomes the shared list. The patterns are
                // then raised again exactly as in multiple-search mode.
                MultipleSearchPatterns = setup.SearchPatterns;

                OnClearSearchPatternsEvent(new EventArgs());
                List<SearchPattern> patterns = new List<SearchPattern>();
                patterns.AddRange(MultipleSearchPatterns);
                OnAddSearchPatternsEvent(new SearchPatternEventArgs(patterns));
                _findPreviousButton.Enabled = patterns.Count > 0;
                _findNextButton.Enabled = patterns.Count > 0;
            }
            
        }

        protected void _seachHitListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_seachHitListBox.SelectedItem != null)
            {
                // Moves the receipt to the line behind the chosen hit. The list only ever holds
                // SearchMatchListItem entries, which SetSearchHits adds, so the cast holds.
                _reciept.CacheController.GotoLineSearch(((SearchMatchListItem)_seachHitListBox.SelectedItem).Line);
            }
        }



        /// <summary>
        /// With empty text both navigation buttons are disabled, and the single pattern raised has
        /// no regex, so it matches nothing.
        /// </summary>
        protected void UpdateFind()
        {
            _findPreviousButton.Enabled = _findTextBox.Text.Length > 0;
            _findNextButton.Enabled = _findTextBox.Text.Length > 0;

            OnClearSearchPatternsEvent(new EventArgs());
            List<SearchPattern> patterns = new List<SearchPattern>();
            // Relies on the method combo's item order matching SearchTypes.
            patterns.Add(new SearchPattern(_findTextBox.Text, (SearchPattern.SearchTypes)_useSearchMethodComboBox.SelectedIndex, _caseSensetiveCheckBox.Checked));
            OnAddSearchPatternsEvent(new SearchPatternEventArgs(patterns));
        }

        public delegate void SetSearchDelegate(List<WSTransactLine> list);
        /// <summary>
        /// It may be called off the UI thread. In that case BeginInvoke queues the same call on the
        /// UI thread and returns at once, without waiting for the list box to update.
        /// </summary>
        public void SetSearchHits(List<WSTransactLine> list)
        {
            if (InvokeRequired)
            {
                SetSearchDelegate d = new SetSearchDelegate(SetSearchHits);
                BeginInvoke(d, new object[] { list });
                return;
            }
            // Replaces the hits wholesale. An empty list leaves the box empty.
            _seachHitListBox.Items.Clear();
            foreach (WSTransactLine line in list)
            {
                _seachHitListBox.Items.Add(new SearchMatchListItem(line));
            }

        }

    }

    public class SearchPatternEventArgs : EventArgs
    {
        /// <summary>
        /// Only code in this assembly can read the patterns or build these arguments, because both
        /// the field and the constructor are internal.
        /// </summary>
        internal List<SearchPattern> _patterns = new List<SearchPattern>();
        internal SearchPatternEventArgs(List<SearchPattern> patterns)
        {
            _patterns = patterns;
        }
    }

    public class SearchMatchListItem
    {
        internal WSTransactLine _line;

        /// <summary>
        /// The hit list box shows each item through this method, as the line's timestamp in local
        /// time, in day-month-year order with milliseconds.
        /// </summary>
        public override string ToString()
        {
            DateTime local = _line.TimeStamp.ToLocalTime();
            string timeStr = local.ToString("dd-MM-yyyy HH:mm:ss.fff");
            return timeStr;
        }
        internal SearchMatchListItem(WSTransactLine line)
        {
            _line = line;
        }

        public WSTransactLine Line
        {
            get { return _line; }
        }
    }
}
