/*
 * Edits which view layouts a client profile hides. The hidden layouts are stored as a
 * semicolon-joined list of layout Guids in one setting inside the profile's settings XML. Activate
 * fills the layout tree once, and RefreshData then checks every node and unchecks those whose ids
 * are in the stored setting. ValidateAndSave walks every layout of every view layout group on the
 * management server and writes the unchecked ids back into that setting. The _loading flag keeps
 * programmatic tree changes from marking the profile dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class UserControlClientProfileViewLayouts : TabPluginUserControlClientProfile
    {
        /// <summary>
        /// True while the constructor or Activate change the tree, so the AfterCheck events raised
        /// by that work are not taken as user edits.
        /// </summary>
        private bool _loading;
        private IContainer components;
        private UltraGroupBox grpClientProfileViewLayouts;
        private Label lblSelectedViewLayouts;
        private LayoutTree treeLayout;
        private Button cmdSetCameraLimit;
        private Label lblCameraLimit;
        private Button cmdSelectNone;
        private Button cmdSelectAll;
        private Label lblAvailableViewLayouts;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtCameraLimit;

        /// <summary>
        /// The setting key is the enum member's name as text, so it changes if that member is
        /// renamed.
        /// </summary>
        private readonly string _viewLayoutDisabledSettingKey =
            Enum.GetName(typeof(OptionId), OptionId.ViewsLayoutsDisabledString);

        public UserControlClientProfileViewLayouts()
        {
            _loading = true;
            InitializeComponent();
            _loading = false;
        }

        /// <summary>
        /// Stores the profile even when it is null; the result tells the caller whether this tab
        /// can work with it.
        /// </summary>
        public override bool AcceptControls(SmartClientProfile clientProfile)
        {
            SmartClientProfile = clientProfile;
            return clientProfile != null;
        }

        public override void Activate()
        {
            _loading = true;
            // The tree is loaded only on the first activation; later activations only reapply the
            // stored setting through RefreshData.
            if (treeLayout.Nodes.Count == 0)
            {
                treeLayout.ImageList = StaticApp.App.ImageList;
                treeLayout.Load(true);
                treeLayout.SelectAll();
            }

            RefreshData();
            _loading = false;
        }

        public override void Deactivate()
        {
        }

        public override bool ValidateAndSave()
        {
            // Collects the ids of layouts whose nodes are unchecked, which is the list the setting
            // stores.
            var ids = new List<Guid>();
            foreach (ViewLayoutGroup viewLayoutGroup in Client.StaticApp.App.VmoClient.ManagementServer.ViewLayoutGroups)
            {
                foreach (ViewLayout viewLayout in viewLayoutGroup.ViewLayouts)
                {
                    if (!treeLayout.IsViewLayoutNodeChecked(viewLayout.Id))
                    {
                        ids.Add(viewLayout.Id);
                    }
                }
            }

            // The whole list replaces the old value, so re-checked layouts drop out; with nothing
            // unchecked the value becomes an empty string.
            AddDisabledViewLayoutsToSetting(ids.ToArray());
            return true;
        }

        public override void RefreshData()
        {
            try
            {
                treeLayout.BeginUpdate();
                // Starting from all checked means only ids in the setting end up unchecked, and a
                // missing setting leaves everything checked.
                treeLayout.SelectAll();

                var settings = ClientProfileSettings.GetFromXml(SmartClientProfile.SettingsXml);
                ClientProfileSetting setting;

                if (settings.TryGetValue(_viewLayoutDisabledSettingKey, out setting))
                {
                    // A value of "g1;junk" unchecks g1 and lets the catch skip "junk"; an empty
                    // value splits into one empty string, which is skipped the same way.
                    var ids = setting.Value.Split(';');
                    foreach (var id in ids)
                    {
                        try
                        {
                            var guid = new Guid(id);
                            treeLayout.UnCheckNode(guid);
                        }
                        catch
                        {
                            // not valid Guid
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally so the tree resumes painting even if reading the settings XML
                // throws.
                treeLayout.EndUpdate();
            }

            treeLayout.Update();
        }

        /// <summary>
        /// Parses the current settings XML, adds the setting with an empty value if it is absent,
        /// overwrites the value and serialises all settings back onto the profile.
        /// </summary>
        private void AddDisabledViewLayoutsToSetting(Guid[] viewLayoutIds)
        {
            ClientProfileSetting setting = null;
            var settings = ClientProfileSettings.GetFromXml(SmartClientProfile.SettingsXml);
            if (!settings.TryGetValue(_viewLayoutDisabledSettingKey, out setting))
            {
                setting = new ClientProfileSetting(_viewLayoutDisabledSettingKey, string.Empty, false);
                settings.Add(setting);
            }

            // Two ids become "id1;id2", the format RefreshData splits on ';'.
            setting.Value =string.Join(";", viewLayoutIds.Select(viewLayoutId => viewLayoutId.ToString()).ToArray());
            SmartClientProfile.SettingsXml = ClientProfileSettings.GetAsXml(settings);
        }

        public override string HelpTopic
        {
            get
            {
                return "ClientProfile_ViewLayouts";
            }
        }

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            treeLayout.SelectAll();
        }

        private void cmdSelectNone_Click(object sender, EventArgs e)
        {
            treeLayout.DeSelectAll();
        }

        private void treeLayout_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            // User clicks and the Select All / Select None buttons mark the profile dirty; changes
            // made while loading do not.
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void cmdSetCameraLimit_Click(object sender, EventArgs e)
        {
            // The accepted range is 0 to the tree's MaxNumberOfCameras inclusive; with a maximum
            // of 16, entering 20 shows the range warning and nothing is selected.
            if (ValidateIntValue(txtCameraLimit, 0, treeLayout.MaxNumberOfCameras))
            {
                var valueFromCameraLimitTextbox = 0;

                if (int.TryParse(txtCameraLimit.Text, out valueFromCameraLimitTextbox))
                {
                    treeLayout.SelectLayoutUnderCameraLimit(valueFromCameraLimitTextbox);
                }
            }
        }

        /// <summary>
        /// Returns false after a warning when the trimmed text is not an integer or lies outside
        /// minValue..maxValue, then focuses the editor with its text selected so the user can
        /// retype it.
        /// </summary>
        private bool ValidateIntValue(
            Infragistics.Win.UltraWinEditors.UltraTextEditor textEditor,
            int minValue,
            int maxValue)
        {
            var isValid = true;

            int value;
            if (int.TryParse(textEditor.Text.Trim(), out value))
            {
                if (value < minValue || value > maxValue)
                {
                    Common.Controls.Utils.ShowMessageAsWarning(
                        OemResources.Instance.Manager.ApplicationName,
                        string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxValueRangeCheck, minValue, maxValue),
                        this);
                    isValid = false;
                }
            }
            else
            {
                Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxValueInvalid, this);
                isValid = false;
            }

            if (!isValid)
            {
                textEditor.Focus();
                textEditor.SelectAll();
            }

            return isValid;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when called from Dispose, not from a
            // finalizer.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlClientProfileViewLayouts));
            this.grpClientProfileViewLayouts = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtCameraLimit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblSelectedViewLayouts = new System.Windows.Forms.Label();
            this.treeLayout = new VideoOS.Administration.Controls.LayoutTree();
            this.cmdSetCameraLimit = new System.Windows.Forms.Button();
            this.lblCameraLimit = new System.Windows.Forms.Label();
            this.cmdSelectNone = new System.Windows.Forms.Button();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.lblAvailableViewLayouts = new System.Windows.Forms.Label();
            Infragistics.Win.UltraWinTree.Override treeOverride = new Infragistics.Win.UltraWinTree.Override();
            TreeSortComparer comparer = new TreeSortComparer();

            ((System.ComponentModel.ISupportInitialize)(this.grpClientProfileViewLayouts)).BeginInit();
            this.grpClientProfileViewLayouts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCameraLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeLayout)).BeginInit();
            this.SuspendLayout();
            // 
            // grpClientProfileViewLayouts
            // 
            this.grpClientProfileViewLayouts.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpClientProfileViewLayouts.Controls.Add(this.txtCameraLimit);
            this.grpClientProfileViewLayouts.Controls.Add(this.lblSelectedViewLayouts);
            this.grpClientProfileViewLayouts.Controls.Add(this.treeLayout);
            this.grpClientProfileViewLayouts.Controls.Add(this.cmdSetCameraLimit);
            this.grpClientProfileViewLayouts.Controls.Add(this.lblCameraLimit);
            this.grpClientProfileViewLayouts.Controls.Add(this.cmdSelectNone);
            this.grpClientProfileViewLayouts.Controls.Add(this.cmdSelectAll);
            this.grpClientProfileViewLayouts.Controls.Add(this.lblAvailableViewLayouts);
            resources.ApplyResources(this.grpClientProfileViewLayouts, "grpClientProfileViewLayouts");
            this.grpClientProfileViewLayouts.Name = "grpClientProfileViewLayouts";
            // 
            // txtCameraLimit
            // 
            resources.ApplyResources(this.txtCameraLimit, "txtCameraLimit");
            this.txtCameraLimit.Name = "txtCameraLimit";
            // 
            // lblSelectedViewLayouts
            // 
            resources.ApplyResources(this.lblSelectedViewLayouts, "lblSelectedViewLayouts");
            this.lblSelectedViewLayouts.Name = "lblSelectedViewLayouts";
            // 
            // treeLayout
            // 
            resources.ApplyResources(this.treeLayout, "treeLayout");
            this.treeLayout.Name = "treeLayout";
            treeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeOverride.SortComparer = comparer;
            this.treeLayout.Override = treeOverride;
            this.treeLayout.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.treeLayout.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeLayout_AfterCheck);
            // 
            // cmdSetCameraLimit
            // 
            resources.ApplyResources(this.cmdSetCameraLimit, "cmdSetCameraLimit");
            this.cmdSetCameraLimit.Name = "cmdSetCameraLimit";
            this.cmdSetCameraLimit.UseVisualStyleBackColor = true;
            this.cmdSetCameraLimit.Click += new System.EventHandler(this.cmdSetCameraLimit_Click);
            // 
            // lblCameraLimit
            // 
            resources.ApplyResources(this.lblCameraLimit, "lblCameraLimit");
            this.lblCameraLimit.Name = "lblCameraLimit";
            // 
            // cmdSelectNone
            // 
            resources.ApplyResources(this.cmdSelectNone, "cmdSelectNone");
            this.cmdSelectNone.Name = "cmdSelectNone";
            this.cmdSelectNone.UseVisualStyleBackColor = true;
            this.cmdSelectNone.Click += new System.EventHandler(this.cmdSelectNone_Click);
            // 
            // cmdSelectAll
            // 
            resources.ApplyResources(this.cmdSelectAll, "cmdSelectAll");
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // lblAvailableViewLayouts
            // 
            resources.ApplyResources(this.lblAvailableViewLayouts, "lblAvailableViewLayouts");
            this.lblAvailableViewLayouts.Name = "lblAvailableViewLayouts";
            // 
            // UserControlClientProfileViewLayouts
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpClientProfileViewLayouts);
            this.Name = "UserControlClientProfileViewLayouts";
            ((System.ComponentModel.ISupportInitialize)(this.grpClientProfileViewLayouts)).EndInit();
            this.grpClientProfileViewLayouts.ResumeLayout(false);
            this.grpClientProfileViewLayouts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCameraLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeLayout)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
