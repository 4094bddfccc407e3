using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Plugin.Transact.Base.Receipt;
namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    partial class MultipleSearchSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleSearchSetup));
            this._searchPatternsListView = new System.Windows.Forms.ListView();
            this._nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._patternColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._typeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._addButton = new System.Windows.Forms.Button();
            this._deleteButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._editButton = new System.Windows.Forms.Button();
            this._useColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._caseColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // _searchPatternsListView
            // 
            resources.ApplyResources(this._searchPatternsListView, "_searchPatternsListView");
            this._searchPatternsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._nameColumnHeader,
            this._patternColumnHeader,
            this._typeColumnHeader,
            this._useColumnHeader,
            this._caseColumnHeader});
            
            this._searchPatternsListView.FullRowSelect = true;
            this._searchPatternsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._searchPatternsListView.HideSelection = false;
            this._searchPatternsListView.MultiSelect = false;
            this._searchPatternsListView.Name = "_searchPatternsListView";
            this._searchPatternsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._searchPatternsListView.UseCompatibleStateImageBehavior = false;
            this._searchPatternsListView.View = System.Windows.Forms.View.Details;
            this._searchPatternsListView.DoubleClick += new System.EventHandler(this._searchPatternsListView_DoubleClick);
            this._searchPatternsListView.SelectedIndexChanged += new System.EventHandler(this._searchPatternsListView_SelectedIndexChanged);
            // 
            // _nameColumnHeader
            // 
            resources.ApplyResources(this._nameColumnHeader, "_nameColumnHeader");
            // 
            // _patternColumnHeader
            // 
            resources.ApplyResources(this._patternColumnHeader, "_patternColumnHeader");
            // 
            // _typeColumnHeader
            // 
            resources.ApplyResources(this._typeColumnHeader, "_typeColumnHeader");
            // 
            // _addButton
            // 
            resources.ApplyResources(this._addButton, "_addButton");
            this._addButton.Name = "_addButton";
            this._addButton.Click += new System.EventHandler(this._addButton_Click);
            // 
            // _deleteButton
            // 
            resources.ApplyResources(this._deleteButton, "_deleteButton");
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Click += new System.EventHandler(this._deleteButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _editButton
            // 
            resources.ApplyResources(this._editButton, "_editButton");
            this._editButton.Name = "_editButton";
            this._editButton.Click += new System.EventHandler(this._editButton_Click);
            // 
            // _useColumnHeader
            // 
            resources.ApplyResources(this._useColumnHeader, "_useColumnHeader");
            // 
            // _caseColumnHeader
            // 
            resources.ApplyResources(this._caseColumnHeader, "_caseColumnHeader");
            // 
            // MultipleSearchSetup
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._deleteButton);
            this.Controls.Add(this._addButton);
            this.Controls.Add(this._searchPatternsListView);
            this.Controls.Add(this._editButton);
            this.Name = "MultipleSearchSetup";
            this.Load += new System.EventHandler(this.MultipleSearchSetup_Load);
            this.ResumeLayout(false);
            
        }

        #endregion
        private void _addButton_Click(object sender, EventArgs e)
        {
            AddSerarchForm form = new AddSerarchForm();
            DialogResult res = form.ShowDialog(this);
            if(res == DialogResult.OK)
            {
                AddSearchPattern(form.SearchPattern);
            }
        }

        private void AddSearchPattern(SearchPattern pattern)
        {
            ListViewItem item = new ListViewItem(pattern.Name);
            item.Tag = pattern;
            item.SubItems.Add(pattern.Pattern);
            item.SubItems.Add(_typeNames[pattern.Type]);
            item.SubItems.Add(pattern.SearchType.ToString());
            item.SubItems.Add(pattern.CaseSensetive.ToString());
            _searchPatternsListView.Items.Add(item);
        }

        private void _searchPatternsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            _deleteButton.Enabled = _searchPatternsListView.SelectedItems.Count > 0;
            _editButton.Enabled = _searchPatternsListView.SelectedItems.Count > 0;
        }

        private void MultipleSearchSetup_Load(object sender, EventArgs e)
        {
            foreach(SearchPattern pattern in SearchPatterns)
            {
                AddSearchPattern(pattern);
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            SearchPatterns.Clear();
            foreach(ListViewItem item in _searchPatternsListView.Items)
            {
                SearchPatterns.Add(item.Tag as SearchPattern);
            }            
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _deleteButton_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void Delete()
        {
            if(_searchPatternsListView.SelectedItems.Count>0)
            {
                _searchPatternsListView.Items.Remove(_searchPatternsListView.SelectedItems[0]);
            }
        }


        private void _searchPatternsListView_DoubleClick(object sender, EventArgs e)
        {
            EditCurrent();
        }

        private void EditCurrent()
        {
            if (_searchPatternsListView.SelectedItems.Count > 0)
            {
                SearchPattern pattern = _searchPatternsListView.SelectedItems[0].Tag as SearchPattern;
                AddSerarchForm form = new AddSerarchForm();
                form.SearchPattern = pattern;
                DialogResult res = form.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    Delete();
                    AddSearchPattern(form.SearchPattern);
                }
            }
        }

        private void _editButton_Click(object sender, EventArgs e)
        {
            EditCurrent();
        }
    }
}
