/*
 * Hosts a plug-in item manager's administration UI for one item node inside a WinForms user
 * control. Init asks the manager for one detail control, or else for a list of detailed controls
 * shown as bottom-aligned tabs. InitCheckAndFillUserControl then fills them with a chosen item.
 * InitAndFillOverviewUserControl can lay an overview over them, and DisposeOverView removes it.
 * Saving, creating, deleting and renaming go through the manager, and several of them then ask
 * each child node's tree view to refresh. Most manager calls are preceded by CallPlugInFunction
 * with a step name, and failures are reported under that name. User edits reach callers as
 * DataChangedEvent unless _suppressUpdateEvent is set.
 */
extern alias Plat;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for UserControlPlatformInfo.
    /// </summary>
    public class UserControlPlatformInfo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by Init from the node and cleared by Deinitialize; most methods treat null as "not
        /// initialised" and skip their work.
        /// </summary>
        private VideoOS.Platform.Admin.ItemManager _itemManager;
        /// <summary>
        /// The item currently shown in the detail UI, set by InitCheckAndFillUserControl and
        /// cleared by ClearUserControlAndSelection.
        /// </summary>
        private Plat::VideoOS.Platform.Item _item;
        private Plat::VideoOS.Platform.Admin.ItemNode _itemNode;

        /// <summary>
        /// While true, ValueChangedOnUserControl swallows change notifications, so changes made by
        /// code while clearing, filling or creating are not reported as user edits.
        /// </summary>
        private bool _suppressUpdateEvent;

        /// <summary>
        /// Non-null only when the manager supplied a list of detailed controls instead of one
        /// detail control.
        /// </summary>
        private System.Windows.Forms.TabControl _tabControl;
        /// <summary>
        /// The detailed control on the active tab. tabControl_Selected sets it only in
        /// VerifyAndSaveOnTabChange mode and only when an item is loaded, so in other modes it
        /// stays null.
        /// </summary>
        private DetailedUserControl _selectedDetailedUserControl;
        /// <summary>
        /// When non-null, it sits on top of the hidden detail control; DisposeOverView removes it
        /// and shows the detail control again.
        /// </summary>
        private System.Windows.Forms.UserControl _overviewUserControl;

        private Plat::VideoOS.Platform.Item _newlyCreatedItem;         // Only used internally to help see what item is newly created 

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised by ValueChangedOnUserControl. The handler is wired to the manager's
        /// ConfigurationChangedByUser and to the summary pane's ConfigChanged.
        /// </summary>
        public event EventHandler DataChangedEvent;

        /// <summary>
        /// Plain storage for the caller; nothing in this class reads it apart from the getter.
        /// </summary>
        internal Plat::VideoOS.Platform.Item NewlyCreatedItem
        {
            get { return _newlyCreatedItem; }
            set { _newlyCreatedItem = value; }
        }

        public UserControlPlatformInfo()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the UI only when the node changes. Passing the same node again returns at once
        /// and keeps the current controls and item. A different node first deinitialises the
        /// previous one and then runs Init.
        /// </summary>
        public void InitCheck(Plat::VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (_itemNode == itemNode)
                return;

            if (_itemNode != null)
                Deinitialize();

            Init(itemNode);
        }

        /// <summary>
        /// Builds the detail UI for a node. A single control from GenerateDetailUserControl wins.
        /// Only when that is null is GenerateDetailUserControlList tried, and an empty or null list
        /// leaves the existing child controls in place.
        /// </summary>
        public void Init(Plat::VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (itemNode == null)
                throw new ArgumentNullException("itemNode");

            _itemNode = itemNode;
            // With a null manager nothing else runs, but the node is still stored, so a later
            // InitCheck with the same node returns without retrying.
            _itemManager = itemNode.ItemManager;

            if (_itemManager != null)
            {
                // Holds the step currently running, so the exception handler names the call that
                // failed rather than the whole method.
                string funcName = "";
                try
                {
                    funcName = "Init";
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, null);

                    _itemManager.Init();
                    // Deinitialize removes this subscription, so each Init must be paired with a
                    // Deinitialize to avoid duplicate notifications.
                    _itemManager.ConfigurationChangedByUser += new EventHandler(ValueChangedOnUserControl);

                    funcName = "GenerateDetailUserControl";
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, null);

                    UserControl uc = _itemManager.GenerateDetailUserControl();
                    if (uc != null)
                    {
                        uc.Dock = DockStyle.Fill;
                        Controls.Clear();
                        Controls.Add(uc);
                        // The tab fields are reset so that tab handlers, ValidateAndSave and help
                        // lookups do not act on tabs from an earlier node.
                        _tabControl = null;
                        _selectedDetailedUserControl = null;
                    }
                    else
                    {
                        funcName = "GenerateDetailUserControlList";
                        ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, null);

                        List<DetailedUserControl> detailUCs = _itemManager.GenerateDetailUserControlList();
                        if (detailUCs != null && detailUCs.Count > 0)
                        {
                            _tabControl = new TabControl();
                            _tabControl.Dock = DockStyle.Fill;
                            // Each tab page refers to its icon by index in this list.
                            _tabControl.ImageList = new ImageList();
                            _tabControl.SizeMode = TabSizeMode.Normal;
                            _tabControl.Appearance = TabAppearance.Normal;
                            _tabControl.Alignment = TabAlignment.Bottom;
                            _tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
                            _tabControl.Deselecting += new TabControlCancelEventHandler(_tabControl_Deselecting);

                            foreach (DetailedUserControl detailUC in detailUCs)
                            {
                                TabPage tp = new TabPage(detailUC.TabDisplayName);


                                // The index is read before the add, so it equals the position the
                                // new image will take: the first tab gets 0 and the second gets 1.
                                tp.ImageIndex = _tabControl.ImageList.Images.Count;
                                // Every icon is redrawn onto its own 24×24 bitmap, so source
                                // images of any size fit the list. A missing image becomes a
                                // transparent square, which keeps the indexes aligned with the
                                // tabs.
                                Bitmap bitmap = new Bitmap(24, 24);
                                Graphics G = Graphics.FromImage(bitmap);
                                if (detailUC.Image != null)
                                {
                                    G.DrawImage(detailUC.Image, 0, 0, 24, 24);
                                } else
                                {
                                    G.FillRectangle(System.Drawing.Brushes.Transparent,0,0,24,24);
                                }
                                G.Dispose();
                                // In this ImageList overload, the colour given is treated as the
                                // transparent mask colour.
                                _tabControl.ImageList.Images.Add(bitmap, Color.Magenta);

                                detailUC.Dock = DockStyle.Fill;
                                tp.Controls.Add(detailUC);


                                _tabControl.TabPages.Add(tp);
                            }

                            Controls.Clear();
                            Controls.Add(_tabControl);
                            // Cleared before the handler runs so that no control from the previous
                            // set is deselected or validated.
                            _selectedDetailedUserControl = null;

                            if (_tabControl.SelectedTab != null)
                            {
                                // The Selected handler is called directly so that the current tab
                                // gets the same setup a user tab switch would give. It does
                                // nothing while no item is loaded.
                                tabControl_Selected(this, new TabControlEventArgs(_tabControl.SelectedTab, _tabControl.SelectedIndex, TabControlAction.Selecting));
                            }
                            else
                            {
                                // Falls back to selecting the first page when the control reports
                                // no selected tab.
                                _tabControl.TabPages[0].Select();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(funcName, ex);
                }
            }
        }

        /// <summary>
        /// In VerifyAndSaveOnTabChange mode the user cannot leave a page whose details fail
        /// validation. A false result or a ValidateAndSaveDRARIVELException cancels the tab change.
        /// </summary>
        private void _tabControl_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            string funcName = "";
            try
            {
                if (_itemManager.TabBehaviour == VideoOS.Platform.Admin.ItemManager.AdminTabBehaviour.VerifyAndSaveOnTabChange)
                {
                    // Without a tracked detailed control, which is always the case outside
                    // VerifyAndSaveOnTabChange mode or before an item is filled, the tab change is
                    // allowed unchecked.
                    bool isDetailedPresent = _selectedDetailedUserControl != null;
                    if (isDetailedPresent)
                    {
                        try
                        {
                            funcName = "ValidateAndSaveIndividual";
                            ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, _item);
                            if (!ValidateIndividual())
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                funcName = "Deselected";
                                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, _item);
                                // After validation passes, the control is told it was left in a
                                // saved state and the field is cleared. The Selected event of the
                                // next tab sets the field again.
                                _selectedDetailedUserControl.Deselected(true);
                                _selectedDetailedUserControl = null;
                            }
                        }
                        catch (Plat::VideoOS.Platform.ValidateAndSaveDRARIVELException)
                        {
                            string s = VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedFalse;
                            VideoOS.Common.Controls.Utils.ShowMessageOKButton(VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedCaption, s, this);
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(funcName, ex);
            }
        }

        /// <summary>
        /// Records the detailed control on the newly selected tab, taken as the first child control
        /// of the page, and notifies it. This is done only in VerifyAndSaveOnTabChange mode with an
        /// item loaded, so validation on tab change and help ids depend on those conditions.
        /// </summary>
        private void tabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if (_itemManager.TabBehaviour == VideoOS.Platform.Admin.ItemManager.AdminTabBehaviour.VerifyAndSaveOnTabChange && _item != null && e.TabPage.Controls.Count > 0)
            {
                _selectedDetailedUserControl = e.TabPage.Controls[0] as DetailedUserControl;
                if (_selectedDetailedUserControl != null)
                {
                    try
                    {
                        ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "Selected", _item);
                        _selectedDetailedUserControl.Selected();
                    }
                    catch (Exception ex)
                    {
                        Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("Selected", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the manager's user control and then closes the manager. The unsubscribe and the
        /// clearing of the manager sit after the try, so they happen even if either call throws.
        /// The node is always cleared, so the next InitCheck rebuilds.
        /// </summary>
        public void Deinitialize()
        {
            if (_itemManager != null && _itemNode != null)
            {
                string funcName = "";
                try
                {
                    funcName = "ReleaseUserControl";
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, null);

                    _itemManager.ReleaseUserControl();

                    funcName = "Close";
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, funcName, null);

                    _itemManager.Close();
                }
                catch (Exception ex)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode.Name, funcName, ex);
                }
                _itemManager.ConfigurationChangedByUser -= new EventHandler(ValueChangedOnUserControl);
                _itemManager = null;
            }
            _itemNode = null;
        }

        public Plat::VideoOS.Platform.Item ItemOnUserControl
        {
            get { return _item; }
        }

        /// <summary>
        /// Removes any overview, deselects the active detailed control without saving (false),
        /// clears the manager's UI and forgets the item. The work is wrapped in event suppression
        /// so the clearing is not reported as a user change.
        /// </summary>
        public void ClearUserControlAndSelection()
        {
            _suppressUpdateEvent = true;
            DisposeOverView();

            if (_itemManager != null)
            {
                if (_item != null || _itemManager.TabBehaviour == default(VideoOS.Platform.Admin.ItemManager.AdminTabBehaviour))    // ClearUserControl (and Deselect event) only need to be called if a user control is actually active
                {
                    try
                    {
                        if (_selectedDetailedUserControl != null)
                        {
                            ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "Deselected", null);
                            _selectedDetailedUserControl.Deselected(false);
                            _selectedDetailedUserControl = null;
                        }
                        ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ClearUserControl", null);
                        _itemManager.ClearUserControl();
                    }
                    catch (Exception ex)
                    {
                        Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "ClearUserControl", ex);
                    }
                }
            }
            _item = null;
            // Disabling is left to the manager; otherwise the empty UI stays enabled.
            if (_itemManager != null && _itemManager.DisableUserControlWhenNoItemIsSelected)
            {
                Enabled = false;
            }
            _suppressUpdateEvent = false;
        }

        /// <summary>
        /// Shows an overview instead of the detail UI and returns whether one is displayed. An
        /// existing overview is kept as is and true is returned. Summary headers produce a status
        /// pane listing items. A node allowing only one item gets no overview. Otherwise the
        /// plug-in may supply its own control.
        /// </summary>
        public bool InitAndFillOverviewUserControl(Plat::VideoOS.Platform.Item parentItem)
        {
            List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader> overviewColumns = null;

            if (_overviewUserControl != null)
            {
                return true;
            }

            try
            {
                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "GetItemSummaryHeaders", null);
                overviewColumns = _itemNode.ItemManager.GetItemSummaryHeaders();
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode.Name, "GetItemDisplayColumns", ex);
            }
            if (overviewColumns != null && overviewColumns.Count > 0)
            {
                PlatformStatusPaneControl psp = new PlatformStatusPaneControl(_itemNode, true);
                // The refresh interval comes from the manager that Init stored, while the headers
                // are fetched through the node's manager.
                psp.SetUpdateInterval = _itemManager.SummaryUpdateInterval;
                psp.SetHeaders(overviewColumns);
                // The user might changed the values in the summary, so listen for the changes
                psp.ConfigChanged += new EventHandler(ValueChangedOnUserControl);
                psp.Dock = DockStyle.Fill;
                _overviewUserControl = psp;

                // get all items to be used in the summary view
                // if parent is not selected, get all children of this type
                List<Plat::VideoOS.Platform.Item> items;
                // A parent whose ObjectId is Guid.Empty, for example a server-level entry, is
                // treated like no parent, and every item the manager knows of is listed.
                if (parentItem != null && parentItem.FQID.ObjectId != Guid.Empty)
                    items = _itemManager.GetItems(parentItem);
                else
                {
                    items = _itemManager.GetItems();
                }

                psp.SetItems(items);
            }
            else if (_itemNode.ItemsAllowed == VideoOS.Platform.Admin.ItemsAllowed.One)
            {   // Should not see overview idea for these types  - because more than one node for the Overview wouldn't make sense...
                Plat::VideoOS.Platform.EnvironmentManager.Instance.Log(true, "UserControlInfo", "In progress of displaying overview, but ItemsAllowed is ONE - display ignored");
            }
            else
            {
                try
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "GenerateOverviewUserControl", null);
                    _overviewUserControl = _itemNode.ItemManager.GenerateOverviewUserControl();
                }
                catch (Exception ex)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode.Name, "GenerateOverviewUserControl", ex);
                }
            }
            if (_overviewUserControl != null)
            {
                // Controls[0] is the detail control or tab control that Init added. It is hidden,
                // not removed, so DisposeOverView can show it again.
                if (Controls.Count > 0)
                {
                    Controls[0].Visible = false;
                }

                Controls.Add(_overviewUserControl);
                // Enabled is set again because ClearUserControlAndSelection may have disabled the
                // control.
                Enabled = true;
            }

            return _overviewUserControl != null;
        }

        /// <summary>
        /// Removes and disposes the overview, then makes the first child visible again. This undoes
        /// the hiding done in InitAndFillOverviewUserControl.
        /// </summary>
        private void DisposeOverView()
        {
            if (_overviewUserControl != null)
            {
                if (Controls.Contains(_overviewUserControl))
                {
                    Controls.Remove(_overviewUserControl);
                }
                _overviewUserControl.Dispose();
                _overviewUserControl = null;
            }
            if (Controls.Count > 0)
            {
                Controls[0].Visible = true;
            }
        }

        /// <summary>
        /// Uses the help id of the active tab when one is tracked, and otherwise the control-wide
        /// MainHelpId.
        /// </summary>
        private void UserControlPlatformInfo_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            string helpId = GetHelpId;
            if (!String.IsNullOrEmpty(helpId))
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic(helpId);
            else
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic(MainHelpId);
        }

        internal string MainHelpId { get; set; }
        /// <summary>
        /// Null unless a detailed control is tracked, which happens only in
        /// VerifyAndSaveOnTabChange mode; other modes always fall back to MainHelpId.
        /// </summary>
        internal string GetHelpId
        {
            get
            {
                if (_selectedDetailedUserControl != null)
                {
                    return _selectedDetailedUserControl.TabHelpId;
                }
                return null;
            }
        }

        /// <summary>
        /// Loads an item into the manager's UI with change events suppressed, so values filled in
        /// by code do not raise DataChangedEvent. It then re-runs the Selected handler for the
        /// current tab, since only now, with _item set, does that handler record the detailed
        /// control.
        /// </summary>
        public void InitCheckAndFillUserControl(Plat::VideoOS.Platform.Item item)
        {
            try
            {
                _suppressUpdateEvent = true;
                DisposeOverView();

                if (_itemManager != null)
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "FillUserControl", null);
                    _item = item;
                    _itemManager.FillUserControl(item);     // The SelectedItem is maintained in _itemManager.CurrentItem
                }
                _suppressUpdateEvent = false;

                // Enabled is set again because ClearUserControlAndSelection may have disabled the
                // control.
                Enabled = true;
                if (_tabControl != null)
                {
                    if (_tabControl.SelectedTab != null)
                    {
                        tabControl_Selected(this, new TabControlEventArgs(_tabControl.SelectedTab, _tabControl.SelectedIndex, TabControlAction.Selecting));
                    }
                    else
                    {
                        _tabControl.TabPages[0].Select();
                    }
                }
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "FillUserControl", ex);
            }
        }

        /// <summary>
        /// Forwards a change only when someone is subscribed and no code-driven update is in
        /// progress.
        /// </summary>
        private void ValueChangedOnUserControl(object sender, EventArgs e)
        {
            if (DataChangedEvent != null && !_suppressUpdateEvent)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns true when no manager is initialised. Returns false on a failed validation or a
        /// reported exception. ArgumentDRARIVELException alone propagates to the caller.
        /// </summary>
        internal bool ValidateAndSave()
        {
            try
            {
                if (_itemManager == null)
                {
                    return true;
                }

                // While an overview is shown, only the overview is validated and the result is
                // returned; the detail controls and the manager's save are skipped.
                if (_overviewUserControl != null)
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ValidateAndSaveOverview", _item);
                    if (!ValidateOverview())
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

                bool isDetailedPresent = this._selectedDetailedUserControl != null;
                // The tracked detailed control is validated first. A failure stops before the
                // manager saves. On success it is told it was left saved (true) before the save,
                // and it is re-selected after the save so it stays active.
                if (isDetailedPresent)
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ValidateAndSaveIndividual", _item);
                    if (!ValidateIndividual())
                    {
                        return false;
                    }
                    else
                    {
                        this._selectedDetailedUserControl.Deselected(true);
                    }
                }

                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ValidateAndSaveUserControl", _item);
                // The manager's own validate-and-save result becomes the return value. Child trees
                // are refreshed whether or not it succeeded.
                bool ok = _itemManager.ValidateAndSaveUserControl();

                if (this._selectedDetailedUserControl != null)
                {
                    this._selectedDetailedUserControl.Selected();
                }

                RefreshChildNodes();

                return ok;
            }
            catch (Plat::VideoOS.Platform.ValidateAndSaveDRARIVELException)
            {
                string s = VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedFalse;
                VideoOS.Common.Controls.Utils.ShowMessageOKButton(VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedCaption, s, this);
            }
            catch (Plat::VideoOS.Platform.ArgumentDRARIVELException)
            {
                // Rethrown so the caller handles argument errors itself. Every other exception is
                // shown or reported here, and the method returns false.
                throw;
            }
            catch (System.UnauthorizedAccessException)
            {
                // A missing-permission failure is shown as an error naming the application, and
                // the method returns false.
                VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxAccountMissingPermissions, this);
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "ValidateAndSaveUserControl", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the tracked detailed control's own verdict. A ValidateAndSaveDRARIVELException
        /// shows the standard "not validated" message, and any other exception is reported; both
        /// give false.
        /// </summary>
        internal bool ValidateIndividual()
        {
            try
            {
                if (_itemManager == null)
                {
                    return true;
                }
                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "DetailedUserControl.ValidateDetails", _item);
                return _selectedDetailedUserControl.ValidateDetails();
            }
            catch (Plat::VideoOS.Platform.ValidateAndSaveDRARIVELException)
            {
                string s = VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedFalse;
                VideoOS.Common.Controls.Utils.ShowMessageOKButton(VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedCaption, s, this);
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "DetailedUserControl.ValidateDetails", ex);
            }
            return false;
        }

        /// <summary>
        /// Only a summary status pane overview is validated, through its ValidateAndSave. A plug-in
        /// generated overview, or none at all, returns true without checks.
        /// </summary>
        internal bool ValidateOverview()
        {
            try
            {
                if (_itemManager == null)
                {
                    return true;
                }

                PlatformStatusPaneControl status = _overviewUserControl as PlatformStatusPaneControl;
                if (status == null)
                    return true;

                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "DetailedUserControl.ValidateOverview", _item);
                return status.ValidateAndSave();
            }
            catch (Plat::VideoOS.Platform.ValidateAndSaveDRARIVELException)
            {
                string s = VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedFalse;
                VideoOS.Common.Controls.Utils.ShowMessageOKButton(VideoOS.Administration.AddIn.Properties.DRARIVELResources.ValidatedCaption, s, this);
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "DetailedUserControl.ValidateDetails", ex);
            }
            return false;
        }

        /// <summary>
        /// Reads the name from the manager when it has a current item, and otherwise from the item
        /// on the control. If both are null, the dereference throws, the exception is reported, and
        /// "???" is returned.
        /// </summary>
        internal string ItemName
        {
            get
            {
                try
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ItemName.get", _item);
                    if (_itemManager.CurrentItem != null)
                    {
                        return _itemManager.GetItemName();
                    }
                    return _item.Name;
                }
                catch (Exception ex)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "ItemName.get", ex);
                }
                return "???";
            }
            set
            {
                try
                {
                    ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ItemName.set", _item);
                    // After renaming, the child trees are refreshed so their views pick up the new
                    // name.
                    _itemManager.SetItemName(value);
                    RefreshChildNodes();
                }
                catch (Exception ex)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "ItemName.set", ex);
                }
            }
        }

        /// <summary>
        /// Creates a child through this control's node with change events suppressed, so
        /// notifications raised while the add dialog runs are not reported as user edits.
        /// </summary>
        internal Plat::VideoOS.Platform.Item CreateChild(Plat::VideoOS.Platform.Item parentItem, out bool hasBeenSaved)
        {
            _suppressUpdateEvent = true;
            hasBeenSaved = false;
            Plat::VideoOS.Platform.Item newChildItem = CreateChild(_itemNode, parentItem, out hasBeenSaved);
            _suppressUpdateEvent = false;
            return newChildItem;
        }

        /// <summary>
        /// Builds an FQID for the new item, then lets the plug-in's add control, if any, collect
        /// data in a modal dialog before CreateItem. It returns null when the dialog is cancelled
        /// or an exception is reported. hasBeenSaved is true only when an AddUserControl says it
        /// already saved the item.
        /// </summary>
        internal Plat::VideoOS.Platform.Item CreateChild(Plat::VideoOS.Platform.Admin.ItemNode itemNode, Plat::VideoOS.Platform.Item parentItem, out bool hasBeenSaved)
        {
            hasBeenSaved = false;
            try
            {
                Plat::VideoOS.Platform.FQID itemFQID;
                if (parentItem != null && parentItem.FQID != null && parentItem.FQID.ServerId != null)
                {
                    itemFQID = new Plat::VideoOS.Platform.FQID(parentItem.FQID.ServerId);

                    // The parent id is the parent's ObjectId, or the server's Id when that
                    // ObjectId is Guid.Empty. For example, a server-level parent with an empty
                    // ObjectId makes the server Id the new item's parent.
                    itemFQID.ParentId = parentItem.FQID.ObjectId == System.Guid.Empty ? parentItem.FQID.ServerId.Id : parentItem.FQID.ObjectId;

                    itemFQID.ObjectId = System.Guid.NewGuid();
                    itemFQID.Kind = itemNode.ItemKind;
                }
                else
                {
                    // With no usable parent server, a ServerId is built from the current site's
                    // type, hostname, port and id, and ParentId is left unset.
                    itemFQID = new Plat::VideoOS.Platform.FQID(new Plat::VideoOS.Platform.ServerId(Plat::VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType, Plat::VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerHostname, Plat::VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Serverport, Plat::VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id));
                    itemFQID.ObjectId = System.Guid.NewGuid();
                    itemFQID.Kind = itemNode.ItemKind;
                }

                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(itemNode, "CreateItem Parent", parentItem);
                UserControl tmpAdd = null;

                tmpAdd = itemNode.ItemManager.GenerateAddUserControl(parentItem, itemFQID);
                Plat::VideoOS.Platform.Item child = null;
                if (tmpAdd != null)
                {
                    using (VideoOS.Administration.AddIn.PlatformAddIn.FormAddItem dialog = new VideoOS.Administration.AddIn.PlatformAddIn.FormAddItem(itemNode.ItemManager, tmpAdd))
                    {
                        // The dialog title comes from the plug-in's translation dictionary under
                        // "Add", then "ADD". If neither key exists, the node name is used as the
                        // heading instead of the title.
                        Dictionary<string, string> dict = itemNode.ItemManager.GetTranslationDictionary(System.Threading.Thread.CurrentThread.CurrentUICulture);
                        if (dict != null && dict.ContainsKey("Add"))
                            dialog.Text = dict["Add"];
                        else if (dict != null && dict.ContainsKey("ADD"))
                            dialog.Text = dict["ADD"];
                        else
                            dialog.Heading = itemNode.Name;

                        // The cursor hot spot is treated as a point in this control's client area
                        // and converted to screen coordinates.
                        dialog.Location = PointToScreen(Cursor.Current.HotSpot);
                        if (dialog.ShowDialog()==DialogResult.OK)
                        {
                            child = itemNode.ItemManager.CreateItem(parentItem, itemFQID, tmpAdd);
                            VideoOS.Platform.Admin.AddUserControl addUserControl = tmpAdd as VideoOS.Platform.Admin.AddUserControl;
                            if (addUserControl != null)
                            {
                                hasBeenSaved = addUserControl.ItemAlreadySaved;
                            }
                        }
                        else
                        {
                            child = null;
                        }
                    }
                }
                else
                {
                    // Without an add control, the item is created directly with no dialog, and
                    // hasBeenSaved stays false.
                    child = itemNode.ItemManager.CreateItem(parentItem, itemFQID);
                }

                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(itemNode, "CreateItem Result", child);

                return child;
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(itemNode != null ? itemNode.Name : "", "CreateItem", ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes through the manager and then refreshes the child trees. Failures are reported,
        /// not thrown.
        /// </summary>
        internal void Delete(Plat::VideoOS.Platform.Item item)
        {
            try
            {
                ((XPCOEnvironmentManager)Plat::VideoOS.Platform.EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "DeleteItem", item);
                _itemManager.DeleteItem(item);
                RefreshChildNodes();
            }
            catch (Exception ex)
            {
                Plat::VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "DeleteItem", ex);
            }
        }

        /// <summary>
        /// Sends one ApplicationRefreshTreeViewCommand per child node, carrying that node's kind as
        /// Data. A node with two child nodes sends two messages, and a node with none sends
        /// nothing.
        /// </summary>
        private void RefreshChildNodes()
        {
            if (_itemNode != null && _itemNode.ItemNodes != null)
            {
                foreach (ItemNode childNode in _itemNode.ItemNodes)
                {
                    Plat::VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new Plat::VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.ApplicationRefreshTreeViewCommand) { Data = childNode.ItemKind });
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here. Child controls are disposed by the base
            // class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPlatformInfo));
            this.SuspendLayout();
            this.HelpRequested += new HelpEventHandler(UserControlPlatformInfo_HelpRequested);

            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "UserControlPlatformInfo";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
