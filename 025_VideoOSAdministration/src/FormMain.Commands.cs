/*
 * Runs the main administration window's lifecycle events and routes its menu commands. When the
 * form is first shown, it restores the sites tree pane's closed state, starts the special
 * components, and builds a license warning from the server's license data. The navigation handler
 * either reuses an add-in's user control or creates one, shows it in MainPanel and makes its
 * toolbar the active MDI child toolbar. The field _saveCtrl holds the active control across
 * navigation, refresh, options and help. Several commands first call ShowSaveDialogIfNeeded so
 * that pending edits are saved or discarded. Expired-session failures go through
 * HandleExpiredToken to a dialog that ends in restart or shutdown.
 */
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword;
using VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.VmoClient;

using App = VideoOS.Administration.Client.App;


namespace VideoOS.Administration
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// UI context and sites tree
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            // The panes are matched by key rather than through the pane field, because that field
            // may not exist yet at this point.
            App.Logger.LogDebug("FormMain start");

            //If the sites tree control is kept open prior to closing the application, it
            //should be reopened when starting the application.

            // Checks if the sites tree control was open the last time the application was closed.
            // Can not access the sitesTreeControlPane directly - it may not be instantiated yet.
            foreach (DockableControlPane panel in DockManager.ControlPanes)
            {
                // Only the first pane whose key is SitesTreeKey is read. If no pane matches,
                // _isSitesTreeControlPaneClosed keeps its previous value.
                if (panel.Key == SitesTreeKey)
                {
                    _isSitesTreeControlPaneClosed = panel.Closed;
                    break;
                }
            }

            // The finally block restores the cursor even if startup throws. Exceptions from
            // StartupSpecialComponents are not caught here and leave the Shown handler.
            Cursor = Cursors.WaitCursor;
            try
            {
                StartupSpecialComponents(true);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Display license information, if any
            try
            {
                // Check if configuration is using offline manager, and if the server uses a Test Trial License
                var licenseDocument = StaticApp.App.ServerManager.OfflineConfigurationManager.LicenseDocument;

                // Get license information
                var result = StaticApp.App.ServerManager.GetLicenseInformation();

                // The dictionary is created empty and passed to FromXml. This method does not read
                // it afterwards.
                var addInSpecificStatusDescription = new Dictionary<string, string>();
                var licenseInfo = LicenseInformation.FromXml(result, addInSpecificStatusDescription);

                // licenseText collects up to four parts in order: the trial notice, then the
                // temporary, expired and missing counts. A message box appears only if at least
                // one part was added.
                StringBuilder licenseText = new StringBuilder();

                //Test Trial License text
                if (licenseDocument?.IsTrialLicense == true)
                {
                    // An ExpiryDate of DateTime.MinValue is treated as having no expiry date, so
                    // the trial text without a date is used.
                    if (licenseDocument.ExpiryDate != DateTime.MinValue)
                    {
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoTestTrialLicenseExpire, OemResources.Instance.App.ProductNameWithoutCompany, licenseDocument.ExpiryDate.ToShortDateString(), OemResources.Instance.Manager.VendorPrimaryUrl);
                    }
                    else
                    {
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoTestTrialLicense, OemResources.Instance.App.ProductNameWithoutCompany, OemResources.Instance.Manager.VendorPrimaryUrl);
                    }
                }

                // Create the license text 
                if (licenseInfo.HardwareLicenses.Temporary > 0)
                    if (licenseInfo.LicenseType == LicenseType.Hardware)
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoInGraceHardware, licenseInfo.HardwareLicenses.Temporary);
                    else
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoInGraceChannel, licenseInfo.HardwareLicenses.Temporary);

                // Each count block picks the hardware wording when LicenseType is Hardware and the
                // channel wording otherwise. For example, Temporary=2, Expired=0, Missing=1 on a
                // Hardware license appends two parts, grace and without-license, each formatted
                // with its own count.
                if (licenseInfo.HardwareLicenses.Expired > 0)
                    if (licenseInfo.LicenseType == LicenseType.Hardware)
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoInGraceExpiredHardware, licenseInfo.HardwareLicenses.Expired);
                    else
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoInGraceExpiredChannel, licenseInfo.HardwareLicenses.Expired);

                if (licenseInfo.HardwareLicenses.Missing > 0)
                    if (licenseInfo.LicenseType == LicenseType.Hardware)
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoWithoutLicenseHardware, licenseInfo.HardwareLicenses.Missing);
                    else
                        licenseText.AppendFormat(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfoWithoutLicenseChannel, licenseInfo.HardwareLicenses.Missing);

                // Check if there is license information.
                if (licenseText.Length > 0)
                {
                    // All the collected parts are placed into one MsgBoxLicenseInfo text and shown
                    // once as information.
                    Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxLicenseInfo, licenseText.ToString()), this);
                }
            }
            catch (System.TimeoutException te)
            {
                // Only these three exception types are caught, and each is handled the same way:
                // logged, then shown as a warning. Any other exception, including one from reading
                // the offline license document, leaves the handler.
                App.Logger.LogError("Getting license information from server failed.\r\nException:\r\n{0}", te);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxLicenseInfoError, te, this);
            }
            catch (ServerCommunicationException sce)
            {
                App.Logger.LogError("Getting license information from server failed.\r\nException:\r\n{0}", sce);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxLicenseInfoError, sce, this);
            }
            catch (VmoException vex)
            {
                App.Logger.LogError("Getting license information from server failed.\r\nException:\r\n{0}", vex);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxLicenseInfoError, vex, this);
            }

            App.Logger.LogDebug("FormMain complete");
        }

        /// <summary>
        /// Skips the update while StaticApp.App is null. Otherwise it sets the proxy's minimized
        /// flag to match the form's current window state.
        /// </summary>
        private void FormMain_Resize(object sender, EventArgs e)
        {
            if (StaticApp.App != null)
                StaticApp.App.WindowStateUpdateProxy.IsMinimized = WindowState == FormWindowState.Minimized;
        }

        /// <summary>
        /// ReleaseApp returning false cancels the close, which keeps the form open.
        /// </summary>
        private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Do the check if we must save, and cancel the closing if this is the case
            if (!ReleaseApp())
                e.Cancel = true;
        }

        /// <summary>
        /// Tears down and rebuilds the trees and components, then reselects the node that was
        /// selected before. A Cancel at the save prompt returns before anything is torn down.
        /// noRefreshMustCrash decides whether a communication failure while refreshing the offline
        /// managers is rethrown, after components are already shut down, or shown as an error
        /// before continuing.
        /// </summary>
        private void RefreshApplicationState(bool noRefreshMustCrash)
        {
            if (IsDirty)
            {
                // Choosing No clears _isDirty, so pending edits are dropped before the rebuild.
                SaveChangesEventArgs savedialog = new SaveChangesEventArgs(true, true);
                OnSave(this, savedialog);

                if (savedialog.ButtonPressed == DialogResult.Cancel)
                    return;

                if (savedialog.ButtonPressed == DialogResult.No)
                    _isDirty = false;
            }

            // Make sure that the save button is disabled
            ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = false;

            // We need to save any active item in the tree view

            string currentItem = string.Empty;
            // Only the first selected node's key is remembered for reselection after the rebuild.
            if (TreeNavigation.SelectedNodes.Count > 0)
            {
                currentItem = TreeNavigation.SelectedNodes[0].Key;
            }

            // Close down all State UpdateControllers that are running
            ShutdownSpecialComponents();

            // Refresh the offline manager to reflect potentially changes in the MP
            try
            {
                _App.ServerManager.RefreshOfflineManagers();
            }
            catch (ServerCommunicationException)
            {
                if (noRefreshMustCrash)
                    throw;
                // Somewhat meaningless UI, but we must continue
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgServerConnectionBrokenContinue, this);
            }

            // Make sure that the garbade collector gets a chance to dispose the clients
            GC.Collect();
            // The second Collect reclaims the objects whose finalizers ran during
            // WaitForPendingFinalizers.
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Recreate the trees
            StartupSpecialComponents(false);

            // Make sure that we try to get back to the current tree item if possible
            if (HomeSiteConnected && !string.IsNullOrEmpty(currentItem) && TreeNavigation.Nodes.Count > 0)
            {
                // The search for the remembered key starts from the first root node only. It runs
                // only when the home site connection is open and a key was recorded.
                SetSelectedNodeByKey(currentItem, TreeNavigation.Nodes[0]);
            }
        }

        /// <summary>
        /// True only when the VMO client reports it is connected and its server connection is also
        /// open.
        /// </summary>
        private static bool HomeSiteConnected => StaticApp.App.VmoClientConnected && StaticApp.App.VmoClient.ServerConnection.IsOpen;

        /// <summary>
        /// Navigation trees
        /// </summary>
        public void ShowAdminUserControlEventHandler(object sender, NavigationTreeShowControlEventArgs e)
        {
            // Shows the navigation item's add-in control in MainPanel and deactivates the previous
            // one. It sets e.LoadError whenever no control ends up active, unless an expired
            // session cut the flow short.
            if (e == null)
                throw new ArgumentNullException(nameof(e));

            try
            {
                Cursor = Cursors.WaitCursor;

                // A control is built only the first time its add-in is used. Reused instances keep
                // the event handlers wired at creation, so the handlers are never attached twice.
                FrameworkUserControl control;
                try
                {
                    if (e.Item.AddIn.IsInstanceCreated)
                    {
                        control = e.Item.AddIn.Instance;
                    }
                    else
                    {
                        control = e.Item.AddIn.CreateInstance();
                        control.Init(_App, this, imageList);
                        control.Dock = DockStyle.Fill;
                        // The new control stays hidden until the visibility swap below, so it
                        // cannot appear on top of the current control.
                        control.Visible = false;
                        MainPanel.Controls.Add(control);

                        if (control.DockMan != null)
                        {
                            // The UI settings key is the instance name, a hyphen, and the add-in's
                            // InstanceId. Loading the settings can make the control visible again,
                            // which is why it is hidden once more afterwards.
                            _App.Settings.LoadUISettings(control.DockMan as UltraDockManager, e.Item.AddIn.Instance.Name + "-" + e.Item.AddIn.InstanceId.ToString());

                            // Make sure that the control is hidden after restoring _App.Settings.LoadUISettings
                            control.Visible = false;
                        }

                        if (control.ToolbarManager != null)
                        {
                            ((UltraToolbarsManager)control.ToolbarManager).MdiMergeable = false;
                        }

                        // used for tab transitions, saving and restoring settings etc.
                        control.Navigate += NavigateTree;
                        // State or other change
                        control.DirtyEvent += OnDirty;
                        control.SaveChangesEvent += OnSave;
                        control.UndoChangesEvent += OnUndo;
                    }
                }
                catch (Exception ex)
                {
                    // On an expired session the partly built instance is left alone. Otherwise it
                    // is deinitialized if it got past NotInitialized, then deleted. Unless the
                    // exception is rethrown, the handler marks a load error and returns.
                    if (!HandleExpiredToken(ex))
                    {
                        if (e.Item.AddIn.Instance != null)
                        {
                            if (e.Item.AddIn.Instance.State != FrameworkUserControl.ControlState.NotInitialized)
                                e.Item.AddIn.Instance.Deinitialize();
                            e.Item.AddIn.DeleteInstance();
                        }
                        control = null;

                        if (_App.ShowExceptionCheck4Rethrow(ex))
                        {
                            throw;
                        }
                    }

                    e.LoadError = true;
                    return;
                }

                // Deactivate current control
                if (_saveCtrl != null)
                {
                    // The previous control is deactivated only in an initialized state. A failure
                    // here is shown to the user but does not stop the switch.
                    try
                    {
                        if (_saveCtrl.State == FrameworkUserControl.ControlState.Initialized || _saveCtrl.State == FrameworkUserControl.ControlState.InitializedAndActive)
                            _saveCtrl.Deactivate();
                    }
                    catch (Exception ex2)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex2, this);
                    }
                }

                // The visibility and toolbar swap happens only when a different control is chosen.
                // Reselecting the same control still goes through Activate below.
                if (_saveCtrl != control)
                {
                    if (control != null)
                        control.Visible = true;
                    if (_saveCtrl != null)
                        _saveCtrl.Visible = false;

                    var newToolbarsManager = control.ToolbarManager != null ? control.ToolbarManager : null;

                    if (ToolbarsManager.ActiveMdiChildManager != newToolbarsManager)
                    {
                        // Leaving sites tree, so make sure to release R&C focus in case the user is currently using it
                        if (ToolbarsManager.ActiveMdiChildManager == _siteUserControl.ToolBarsManager)
                        {
                            // This releases the sites action menu before the toolbar slot is
                            // handed to the new control.
                            _siteUserControl.DisableActionMenu();
                        }

                        ToolbarsManager.ActiveMdiChildManager = (UltraToolbarsManager)newToolbarsManager;
                    }
                }

                // _prevNavigationId is taken from the outgoing control before _saveCtrl is
                // cleared. _saveCtrl is assigned again only after Activate succeeds.
                try
                {
                    // Store PrevNavigationId
                    if (_saveCtrl != null)
                    {
                        if (_saveCtrl.Item != null)
                            _prevNavigationId = _saveCtrl.Item.NavigationId;
                    }

                    // The new becomes the old
                    _saveCtrl = null;

                    if (control != null)
                    {
                        control.Activate(e.Item);
                        _saveCtrl = control;

                        _saveCtrl.UpdateActionMenu();

                        // The home action menu is updated with the newly selected node and the
                        // navigation id of the control that was left.
                        TreeNavigationUpdateHomeActionMenu(TreeNavigation.CurrentSelectedNode, _prevNavigationId, false);
                    }
                }
                catch (Exception ex)
                {
                    // _saveCtrl is non-null here only when Activate succeeded and a later step
                    // threw. Only in that case is the control deactivated and deinitialized, after
                    // it is removed from the panel and its handlers are detached.
                    MainPanel.Controls.Remove(control);
                    // State or other change
                    control.Navigate -= NavigateTree;
                    control.DirtyEvent -= OnDirty;
                    control.SaveChangesEvent -= OnSave;
                    control.UndoChangesEvent -= OnUndo;

                    // make sure to clean up the user control - another thread might load this user control
                    if (_saveCtrl != null)
                    {
                        // After the activate we are capable of deactivating the user control
                        if (_saveCtrl.State == FrameworkUserControl.ControlState.Initialized || _saveCtrl.State == FrameworkUserControl.ControlState.InitializedAndActive)
                        {
                            control.Deactivate();
                            control.Deinitialize();
                        }
                    }

                    // On an expired session the handler returns without disposing the control and
                    // without setting LoadError. The finally block still restores the cursor.
                    if (HandleExpiredToken(ex))
                    {
                        return;
                    }

                    // Otherwise the instance is disposed and control is set to null, so the code
                    // below marks a load error unless the exception is rethrown.
                    VideoOS.Administration.Client.AddIn.DisposeInstance(control);
                    control = null;

                    // Only for debugging purposes
                    if (_App.ShowExceptionCheck4Rethrow(ex))
                    {
                        throw;
                    }
                }

                // Focus goes back to the tree whether or not activation succeeded.
                TreeNavigation.Focus();

                // Refresh to make sure that we get rid of any repainting artifacts
                if (control != null)
                    control.Refresh();
                else
                    e.LoadError = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Treats three exception types as an expired session: DefaultErrorException,
        /// IdpInvalidRefreshTokenException and CommunicationException. They count when thrown
        /// directly or as the immediate inner exception of a VmoException; deeper nesting is not
        /// examined. For example, a VmoException wrapping a CommunicationException returns true
        /// after the expiry dialog, while one wrapping something else returns false.
        /// </summary>
        private bool HandleExpiredToken(Exception err)
        {
            bool tokenExpired = err is DefaultErrorException
                             || err is IdpInvalidRefreshTokenException
                             || err is CommunicationException;

            if (!tokenExpired && err is VmoException vmoException && vmoException.InnerException != null)
                tokenExpired = vmoException.InnerException is DefaultErrorException
                               || vmoException.InnerException is IdpInvalidRefreshTokenException
                               || vmoException.InnerException is CommunicationException;

            if (tokenExpired)
            {
                TokenCacheFactory_TokenExpiredEvent(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        private void TokenCacheFactory_TokenExpiredEvent(object sender, EventArgs e)
        {
            // Invoke re-enters this method on the form's thread and waits for it, so the modal
            // dialog always belongs to the UI thread.
            if (InvokeRequired)
            {
                Invoke(new EventHandler(TokenCacheFactory_TokenExpiredEvent), sender, e);
                return;
            }

            // Program.Shutdown(true) runs in both cases, whether or not Application.Restart was
            // requested first.
            if (TokenExpiredDialog.ShowModal(this))
            {
                Application.Restart();
            }

            Program.Shutdown(true);
        }

        /// <summary>
        /// The signature matches WaitCallback, so Invoke can re-dispatch the call on the UI thread
        /// before the error box is shown.
        /// </summary>
        private void ShowLocalAdminMessageBox(object state)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Threading.WaitCallback(ShowLocalAdminMessageBox), state);
                return;
            }

            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxLocalAdmin, this);
        }

        /// <summary>
        /// A backup runs only after three steps: the warning is accepted, a file name is chosen,
        /// and DialogBackup runs with the server command channel. Declining either dialog returns
        /// quietly. An InvalidOperationException anywhere in the sequence is treated as a
        /// cancellation and ignored.
        /// </summary>
        private void StartConfigBackup()
        {
            try
            {
                using (DialogBackupWarning warning = new DialogBackupWarning())
                {
                    if (warning.ShowDialog() != DialogResult.OK)
                        return;
                }

                string backupName = string.Empty;
                using (SaveFileDialog fileDialog = new SaveFileDialog())
                {
                    fileDialog.DefaultExt = "cnf";
                    fileDialog.OverwritePrompt = true;
                    fileDialog.RestoreDirectory = true;
                    fileDialog.Title = Properties.Main.BackupFileDialogTitle;
                    fileDialog.ShowHelp = false;

                    // The culture's date separator is replaced with a hyphen, so the short date
                    // adds no path separator to the suggested file name.
                    string dateStr = DateTime.Now.ToString("d", CultureInfo.CurrentCulture).Replace(CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, "-");
                    fileDialog.FileName = string.Format(CultureInfo.InvariantCulture, "{0} - {1}.cnf", Properties.Main.BackupFileDialogDefaultName, dateStr);

                    fileDialog.Filter = Properties.Main.SaveFileDialog_BackupFiles;
                    fileDialog.FilterIndex = 0;
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        backupName = fileDialog.FileName;
                    }
                    else
                        return;
                }

                using (DialogBackup dlg = new DialogBackup())
                {
                    dlg.Init(StaticApp.App.ServerCommandResponse, backupName);
                    dlg.ShowDialog();
                }
            }
            catch (System.InvalidOperationException)
            {
                // Cancelled
            }
        }

        private void ShowMissingPermissingDialog(object sender, EventArgs e)
        {
            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAccountMissingPermissions, StaticApp.App.LogOnUserName), this);
        }

        /// <summary>
        /// The sites focus state is applied again before any menu drops down, so the menu contents
        /// match the last known focus.
        /// </summary>
        private void ToolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            // Hack to make sure that initially we have file,edit,tools.. before creating, open and closing
            Sites_OnFocus(sender, new SitesUserControl.FocusEventArgs(_sitesFocus));
        }

        /// <summary>
        /// Handle the File Menu
        /// </summary>
        private void ToolBarFile(string key)
        {
            // FileSave passes false for both confirm and cancelEnabled, the argument order
            // ShowSaveDialogIfNeeded uses. FileExit closes only if the save prompt was not
            // cancelled.
            switch (key)
            {
                case "FileSave":
                    {
                        SaveChangesEventArgs savedialog = new SaveChangesEventArgs(false, false);
                        OnSave(this, savedialog);
                    }
                    break;
                case "FileExportConfig":
                    // Exporting requires the BACKUP_CONFIGURATION application permission. Without
                    // it, an error naming the logged-on user is shown and nothing else happens.
                    if (!StaticApp.App.HasApplicationPermission("BACKUP_CONFIGURATION"))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxAccountMissingPermissions, StaticApp.App.LogOnUserName), this);
                        return;
                    }
                    StartConfigBackup();
                    break;
                case "FileExit":
                    if (ShowSaveDialogIfNeeded(true, true))
                    {
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handle the Edit Menu
        /// </summary>
        private void ToolBarEdit(string key)
        {
            switch (key)
            {
                // -- Undo -----------------------------------------
                case "EditUndo":
                    OnUndo(this, new UndoChangesEventArgs(true));
                    break;
            }
        }

        private void ToolBarTools(string key)
        {
            switch (key)
            {
                case "ToolsRegisteredServers":
                    // Each Tools dialog opens only after pending edits are saved or discarded. A
                    // Cancel at the prompt skips the dialog.
                    if (ShowSaveDialogIfNeeded(true, true))
                    {
                        using (DialogRegisteredServers dialogServer = new DialogRegisteredServers())
                        {
                            dialogServer.ShowDialog(this);
                        }
                    }
                    break;
                case "ToolsRoleSecurity":
                    if (ShowSaveDialogIfNeeded(true, true))
                    {
                        using (DialogRoleSecurity security = new DialogRoleSecurity())
                        {
                            security.ShowDialog(this);
                        }
                    }
                    break;
                case "ToolsOptions":
                    if (ShowSaveDialogIfNeeded(true, true))
                    {
                        using (DialogOptions options = new DialogOptions())
                        {
                            options.ShowDialog(this);
                        }

                        // In case dialog changed something and current user control doesnt get updated after saved changes on options
                        if (_saveCtrl != null)
                        {
                            _saveCtrl.RefreshData();
                        }
                    }
                    break;
            }
        }

        private void ToolBarHelp(string key)
        {
            // Tree focus is captured before any help window opens. helpRequestHandled records the
            // request, and its second flag is true when the tree was not focused.
            bool sitesFocus = TreeNavigation.Focused;
            helpRequestHandled = new HelpRequestHandling(true, !sitesFocus);

            switch (key)
            {
                case "HelpContents":
                    CorporateHelp.Instance.ShowContentHelp();
                    break;
                case "HelpSearch":
                    CorporateHelp.Instance.ShowFindHelp();
                    break;

                case "HelpAbout...":
                    using (DialogAbout dialogAbout = new DialogAbout())
                    {
                        dialogAbout.ShowDialog();
                    }
                    break;
                case "HelpHelp":
                    // The topic starts as "NAV_" plus the selected node's NavigationId; for
                    // example, NavigationId 12 gives "NAV_12". When the tree is not focused, a tab
                    // plugin's HelpTopic replaces it. If neither applies, null is passed to
                    // ShowHelpTopic.
                    string topic = null;
                    if (TreeNavigation.SelectedNodes.Count > 0)
                    {
                        // The helpkey is based on the NavigationItem's NavigationId
                        NavigationItem item = TreeNavigation.SelectedNodes[0].Tag as NavigationItem;
                        topic = "NAV_" + item.NavigationId;
                    }

                    if (!sitesFocus && _saveCtrl != null && _saveCtrl.ActiveControl is Infragistics.Win.UltraWinTabControl.UltraTabControl tabControl)
                    {
                        // Only the first control on the active tab page is checked for a plugin
                        // help topic.
                        VideoOS.Administration.Client.TabPluginUserControl tpuc = tabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.TabPluginUserControl;
                        if (tpuc != null)
                            topic = tpuc.HelpTopic;
                    }

                    CorporateHelp.Instance.ShowHelpTopic(topic);
                    break;
            }
        }

        private void ToolBarOperations(string key)
        {
            switch (key)
            {
                case "OperationsChangeHardwarePasswords":
                    if (ShowSaveDialogIfNeeded(true, true))
                        HandleChangeHardwarePassword();
                    break;
                case "OperationsUpdateHardwareFirmware":
                    if (ShowSaveDialogIfNeeded(true, true))
                        HandleUpdateHardwareFirmware();
                    break;
            }
        }

        /// <summary>
        /// The wizard runs on its own VmoClient built from a copy of the server connection and
        /// disposed afterwards. A successful wizard triggers a full refresh with noRefreshMustCrash
        /// false, so a communication failure during that refresh shows an error instead of
        /// throwing.
        /// </summary>
        private void HandleChangeHardwarePassword()
        {
            using (VmoClient client = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                ChangeHardwarePasswordHandler changeHardwarePassword = new ChangeHardwarePasswordHandler(client, StaticApp.App.ServerManager.OfflineConfigurationManager, Guid.Empty, Guid.Empty, StaticApp.App.LiveStream);
                PasswordGenerator passwordGenerator = new PasswordGenerator();
                bool result = changeHardwarePassword.RunWizard(this, passwordGenerator, (IEnumerable<IPHardware>)null);
                if (result)
                    RefreshApplicationState(false);
            }
        }


        /// <summary>
        /// The firmware wizard's outcome does not trigger a refresh of the application state.
        /// </summary>
        private void HandleUpdateHardwareFirmware()
        {
            using (VmoClient client = new VmoClient(StaticApp.App.VmoClient.ServerConnection.Copy()))
            {
                FirmwareUpdateHandler firmwareUpdateHandler = new FirmwareUpdateHandler(client, this, StaticApp.App.ServerManager.OfflineConfigurationManager, Guid.Empty, Guid.Empty, StaticApp.App.LiveStream);
                firmwareUpdateHandler.RunWizard(this, (IEnumerable<IPHardware>)null);
            }
        }

        /// <summary>
        /// Returns true when nothing is dirty, or when the user picks any answer other than Cancel.
        /// Callers go ahead only on true.
        /// </summary>
        private bool ShowSaveDialogIfNeeded(bool confirm, bool cancelEnabled)
        {
            if (!IsDirty)
                return true;

            SaveChangesEventArgs dialog = new SaveChangesEventArgs(confirm, cancelEnabled);
            OnSave(this, dialog);

            return !(dialog.ButtonPressed == DialogResult.Cancel);
        }
    }
}
