/*
 * Manages the LPR video source items that sit under LPR server items in the admin tree. Items are
 * read from and written to the platform configuration under the plugin definition id and this
 * manager's kind, and each is wrapped as a VideoSourceItem. The detail view edits a clone held by
 * DetailUserControlManager, which is copied back and saved in ValidateAndSaveUserControl; every
 * save or delete also updates and saves the LicenseHandler. GenerateDetailUserControlList must run
 * before FillUserControl, or filling does nothing. GetContextMenu records the server item that the
 * "create new" click handler later passes to the wizard.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.DetailUserControls;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI;
using VideoOS.Platform.Util;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public class VideoSourceItemManager : ItemManager, IDisposable
    {
        /// <summary>
        /// Built once here and reused for every server item; the target server is carried
        /// separately in _currentAddVideoSourceServerItem.
        /// </summary>
        private readonly ContextMenuItem _addContextMenuItem = new ContextMenuItem();
        /// <summary>
        /// Created lazily by GenerateDetailUserControlList and cleared by ReleaseUserControl; null
        /// means no detail view is open.
        /// </summary>
        private DetailUserControlManager _detailUserControlManager;
        private readonly PluginCommandClientManager _clientManager;
        private readonly LicenseHandler _licenseHandler;
        private readonly Guid _kind;
        /// <summary>
        /// Set by GetContextMenu when it offers the create entry, read by the click handler as the
        /// parent for the new device.
        /// </summary>
        private Item _currentAddVideoSourceServerItem;
        /// <summary>
        /// Set by GetItems(parentItem) on an "XPE" site and used by GetContextMenu as the item when
        /// it is called without one.
        /// </summary>
        private Item _currentXPEPre2014SP3ContextMenuItem;
        /// <summary>
        /// True between Init and Close; the create click handler does nothing while it is false.
        /// </summary>
        private bool _initialized;


        public VideoSourceItemManager(Guid kind, PluginCommandClientManager clientManager, LicenseHandler licenseHandler)
        {
            _kind = kind;
            _clientManager = clientManager;
            _licenseHandler = licenseHandler;
            TabBehaviour = AdminTabBehaviour.ManagerDefined;
            _addContextMenuItem.DisplayName = Strings.ContextMenu_CreateNew;
            _addContextMenuItem.OnClickEvent += _addContextMenuItem_OnClickEvent;
        }

        public override void Init()
        {
            _initialized = true;
        }

        public override void Close()
        {
            _initialized = false;
        }

        public override UserControl GenerateDetailUserControl()
        {
            // Detail editing goes through GenerateDetailUserControlList instead, so no single
            // control is produced.
            return null;
        }

        public override List<DetailedUserControl> GenerateDetailUserControlList()
        {
            // Only the first call builds the manager and subscribes to its change event; later
            // calls reuse it and return the same controls.
            if (_detailUserControlManager == null)
            {
                _detailUserControlManager = new DetailUserControlManager();
                _detailUserControlManager.ConfigurationChangedByUser += _detailUserControlManager_ConfigurationChangedByUser;
            }
            // Snapshot list of the manager's controls, cast to the platform base type.
            return _detailUserControlManager.DetailedUserControls.Cast<DetailedUserControl>().ToList();
        }

        /// <summary>
        /// Closes the controls and unsubscribes before dropping the reference, so a later
        /// GenerateDetailUserControlList starts with a fresh manager.
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_detailUserControlManager != null)
            {
                _detailUserControlManager.Close();
                _detailUserControlManager.ConfigurationChangedByUser -= _detailUserControlManager_ConfigurationChangedByUser;
                _detailUserControlManager = null;
            }
        }

        public override void FillUserControl(Item item)
        {
            using (new WaitCursor())
            {
                // Does nothing until GenerateDetailUserControlList has created the manager, or
                // when the item is not a VideoSourceItem.
                if (_detailUserControlManager != null)
                {
                    VideoSourceItem videoSourceItem = item as VideoSourceItem;
                    if (videoSourceItem != null)
                    {
                        CurrentItem = videoSourceItem;
                        // The controls get a clone, so edits stay off CurrentItem until
                        // ValidateAndSaveUserControl applies them.
                        VideoSourceItem clonedVideoSourceItem = videoSourceItem.Clone();
                        _detailUserControlManager.Init(_clientManager.GetClient(), clonedVideoSourceItem, _licenseHandler);
                    }
                }
            }
        }

        public override string GetItemName()
        {
            VideoSourceItem videoSourceItem = CurrentItem as VideoSourceItem;
            return videoSourceItem != null ? videoSourceItem.Name : string.Empty;
        }

        /// <summary>
        /// Left empty; names change only through the summary grid in ValidateAndSaveItemSummary.
        /// </summary>
        public override void SetItemName(string name)
        {
        }

        /// <summary>
        /// Returns true in every case, including when nothing was saved because no item or edited
        /// clone exists.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            VideoSourceItem videoSourceItem = CurrentItem as VideoSourceItem;
            if ((videoSourceItem != null) && (_detailUserControlManager != null) && _detailUserControlManager.VideoSourceItem != null)
            {
                using (new WaitCursor())
                {
                    // Compared before ApplyConfiguration copies the edited clone into the current
                    // item, so the old parent is still known.
                    bool parentIdChanged = videoSourceItem.FQID.ParentId != _detailUserControlManager.VideoSourceItem.FQID.ParentId;
                    videoSourceItem.ApplyConfiguration(_detailUserControlManager.VideoSourceItem);
                    // After the item is updated, it is written to configuration and re-registered
                    // with the license handler, which is then saved.
                    _detailUserControlManager.ItemSaved();
                    VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(Constants.LPRPluginDefId, videoSourceItem);
                    _licenseHandler.RegisterVideoSource(videoSourceItem);
                    _licenseHandler.Save();
                    //If the new configuration is on another branch of the tree we need to refresh the 
                    //tree for the configuration tool, in order to show the new item in the right place
                    if (parentIdChanged)
                    {
                        EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.ApplicationRefreshTreeViewCommand, Constants.LPRVideoSourceKind));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Offers "create new" only on LPR server items, and only when the user may create items of
        /// the video source kind; any other item gets an empty menu.
        /// </summary>
        public override Collection<ContextMenuItem> GetContextMenu(Item item = null)
        {
            // A call with no item falls back to the server recorded by the last
            // GetItems(parentItem) call on an "XPE" site.
            if (item == null && _currentXPEPre2014SP3ContextMenuItem != null)
            {
                item = _currentXPEPre2014SP3ContextMenuItem;
            }

            Collection<ContextMenuItem> contextMenuItems = new Collection<ContextMenuItem>();
            if (item != null && item.FQID.Kind == Constants.LPRServerKind)
            {
                ItemNode itemNode = PluginManager.GetItemNode(Constants.LPRVideoSourceKind);
                if (SecurityAccess.DifferentiatedAdministrationRights.IsCreateAllowed(itemNode))
                {
                    _currentAddVideoSourceServerItem = item;
                    contextMenuItems.Add(_addContextMenuItem);
                }
            }

            return contextMenuItems;
        }

        private void _addContextMenuItem_OnClickEvent(object sender, EventArgs e)
        {
            // Ignored before Init, after Close, or when no server was recorded by GetContextMenu.
            if (_initialized && _currentAddVideoSourceServerItem != null)
            {
                // At least one free video source license is needed; otherwise an error dialog is
                // shown and no wizard opens.
                if (_licenseHandler.VideoSourceLicenseAvailable < 1)
                {
                    EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(Strings.VideoSourceLicenseExceeded));
                    return;
                }

                // All existing video sources across every server are handed to the wizard.
                Collection<Item> videoSourceItems = new Collection<Item>(GetItems());

                CreateLprDeviceWizard wizard = new CreateLprDeviceWizard(_clientManager.GetClient(), _currentAddVideoSourceServerItem, videoSourceItems, _licenseHandler);
                wizard.ShowWizard();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems()
        {
            List<Item> items = new List<Item>();
            // Collects the children of every server item from the LPR server node. Each inner
            // GetItems call overwrites _currentXPEPre2014SP3ContextMenuItem, so on an "XPE" site
            // it ends up holding the last server visited.
            ItemManager itemManager = PluginManager.GetItemNode(Constants.LPRServerKind).ItemManager;
            foreach (Item item in itemManager.GetItems())
            {
                items.AddRange(GetItems(item));
            }
            return items;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems(Item parentItem)
        {
            // Any other site type, or a null parent, clears the remembered parent.
            if (parentItem != null && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPE")
            {
                _currentXPEPre2014SP3ContextMenuItem = parentItem;
            }
            else
            {
                _currentXPEPre2014SP3ContextMenuItem = null;
            }

            List<Item> items = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.LPRPluginDefId, parentItem, _kind);
            // A null result from the configuration becomes an empty list, so callers can always
            // enumerate.
            if (items == null)
            {
                return new List<Item>();
            }
            return items.ConvertAll<Item>(item => new VideoSourceItem(item));
        }

        /// <summary>
        /// Returns null when the FQID is null, is of another kind, or has no stored configuration.
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            if (fqid != null && fqid.Kind == _kind)
            {
                Item item = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.LPRPluginDefId, _kind, fqid.ObjectId);
                if (item == null)
                {
                    return null;
                }
                return new VideoSourceItem(item);
            }
            return null;
        }

        /// <summary>
        /// Snapshot removal on the LPR server goes first. A failure there is only logged, and the
        /// configuration and license entries are still removed. Because the method is async void,
        /// those removals run after the awaited call finishes and the caller does not wait for
        /// them.
        /// </summary>
        public override async void DeleteItem(Item item)
        {
            if (item != null)
            {
                try
                {
                    PluginCommandClientWrapper clientWrapper = _clientManager.GetClient();

                    // Retried by CallWithRetryAsync, which supplies the client and token; the
                    // request names the device by its object id and the current management server.
                    Func<PluginCommandClient, string, Task<DeleteSnapshotsResp>> func = (client, token) =>
                    {
                        DeleteSnapshotsParams parameters = new DeleteSnapshotsParams();
                        parameters.LprDeviceId = item.FQID.ObjectId;
                        parameters.ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id;
                        return client.DeleteSnapshotsAsync(token, parameters);
                    };
                    await clientWrapper.CallWithRetryAsync(func);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(this.GetType().FullName, true, MethodBase.GetCurrentMethod().Name, string.Format(CultureInfo.InvariantCulture,
                        "Could not remove snapshots for LPR device {0}. Error reported is: {1}", item.FQID.ToString(), ex.Message));
                }

                //delete configuration
                VideoOS.Platform.Configuration.Instance.DeleteItemConfiguration(Constants.LPRPluginDefId, item);
                _licenseHandler.UnregisterVideoSource(item.FQID.ObjectId);
                _licenseHandler.Save();
            }
        }

        /// <summary>
        /// Builds localized name/value pairs for the configuration report; a non-VideoSourceItem
        /// gets an empty dictionary.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            Dictionary<string, string> propertyDictionary = new Dictionary<string, string>();
            VideoSourceItem videoSourceItem = item as VideoSourceItem;
            if (videoSourceItem != null)
            {
                propertyDictionary.Add(Strings.ConfigReportEnabled, videoSourceItem.Enabled ? Strings.ConfigReportTrue : Strings.ConfigReportFalse);
                propertyDictionary.Add(Strings.ConfigReportDescription, videoSourceItem.Description);
                // A non-empty rectangle counts as a simple area; otherwise a non-empty mask size
                // counts as a complex area; otherwise there is no area.
                propertyDictionary.Add(Strings.ConfigReportAreaOfInterest, videoSourceItem.Config.RecognitionSettings.Area != System.Drawing.RectangleF.Empty ?
                    Strings.ConfigReportAreaSimpleArea : (videoSourceItem.Config.RecognitionSettings.MaskSize != System.Drawing.Size.Empty ?
                    Strings.ConfigReportAreaComplexArea : Strings.ConfigReportAreaNoArea));
                // Heights are stored as fractions and shown as percentages, e.g. 0.05 and 0.2
                // become 5 and 20.
                propertyDictionary.Add(Strings.ConfigReportCharacterHeight, string.Format(CultureInfo.CurrentCulture, Strings.ConfigReportCharacterHeightInterval,
                    videoSourceItem.Config.RecognitionSettings.MinHeight*100, videoSourceItem.Config.RecognitionSettings.MaxHeight*100));
                propertyDictionary.Add(Strings.ConfigReportReadingDirection, videoSourceItem.Config.RecognitionSettings.Angle == 0 ?
                    Strings.ConfigReportNoRotation : string.Format(CultureInfo.CurrentCulture, Strings.ConfigReportRotation, videoSourceItem.Config.RecognitionSettings.Angle));
                propertyDictionary.Add(Strings.ConfigReportFlipped, videoSourceItem.Config.RecognitionSettings.Flipped ? Strings.ConfigReportTrue : Strings.ConfigReportFalse);
                propertyDictionary.Add(Strings.ConfigReportColorsInverted, videoSourceItem.Config.RecognitionSettings.Inverted ? Strings.ConfigReportTrue : Strings.ConfigReportFalse);
                // In this and the three entries after it, -1 means no limit and prints the "none"
                // text. The two confidence values are fractions scaled to percent, e.g. 0.9 shows
                // as 90.
                propertyDictionary.Add(Strings.ConfigReportTimeLimit, videoSourceItem.Config.StoppingCriterion.MaxTimePerFrame == -1 ?
                    Strings.ConfigReportNone : string.Format(CultureInfo.CurrentCulture, Strings.ConfigReportMilliSecUnit, videoSourceItem.Config.StoppingCriterion.MaxTimePerFrame));
                propertyDictionary.Add(Strings.ConfigReportMinConfidence, videoSourceItem.Config.StoppingCriterion.StopRecognitionAbove == -1 ?
                    Strings.ConfigReportNone : string.Format(CultureInfo.CurrentCulture, Strings.ConfigReportPercentUnit, videoSourceItem.Config.StoppingCriterion.StopRecognitionAbove * 100));
                propertyDictionary.Add(Strings.ConfigReportMaxPlates, videoSourceItem.Config.StoppingCriterion.MaxPlates == -1 ?
                    Strings.ConfigReportNone : videoSourceItem.Config.StoppingCriterion.MaxPlates.ToString(NumberFormatInfo.CurrentInfo));
                propertyDictionary.Add(Strings.ConfigReportRejectConfidence, videoSourceItem.Config.StoppingCriterion.DiscardRecognitionsBelow == -1 ?
                    Strings.ConfigReportNone : string.Format(CultureInfo.CurrentCulture, Strings.ConfigReportPercentUnit, videoSourceItem.Config.StoppingCriterion.DiscardRecognitionsBelow * 100));
                // Plate list ids are turned into names by GetLicensePlateListNames; ids with no
                // matching list are left out.
                propertyDictionary.Add(Strings.ConfigReportLicensePlateLists, string.Join(", ", GetLicensePlateListNames(videoSourceItem.Config.LicensePlateLists)));
                
                propertyDictionary.Add(Strings.ConfigReportCountryModules, string.Join(", ", videoSourceItem.Config.CountryModules));
            }

            return propertyDictionary;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ItemManager.ItemSummaryHeader> GetItemSummaryHeaders()
        {
            List<ItemSummaryHeader> headers = new List<ItemSummaryHeader>
            {
                new ItemSummaryHeader {Name = Strings.ItemSummaryEnabled, ReadOnly = false, Type = typeof (bool)},
                new ItemSummaryHeader {Name = Strings.ItemSummaryName, ReadOnly = true, Type = typeof (string)},
                new ItemSummaryHeader {Name = Strings.ItemSummaryLicensePlateLists, ReadOnly = true, Type = typeof (string)},
                new ItemSummaryHeader {Name = Strings.ItemSummaryCountryModules, ReadOnly = true, Type = typeof (string)}
            };
            return headers;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<object> GetItemSummary(Item item)
        {
            List<object> allValues = new List<object>();
            VideoSourceItem videoSourceItem = item as VideoSourceItem;
            if (videoSourceItem != null)
            {
                allValues.Add(videoSourceItem.Enabled);
                allValues.Add(videoSourceItem.Name);
                // Up to three plate lists are named; more are summarised by count, e.g. four lists
                // give the "many" text with 4.
                if (videoSourceItem.Config.LicensePlateLists.Count() <= 3)
                {
                    allValues.Add(string.Join(", ", GetLicensePlateListNames(videoSourceItem.Config.LicensePlateLists)));
                }
                else
                {
                    allValues.Add(string.Format(CultureInfo.CurrentCulture, Strings.ItemSummaryLicensePlateListMany, videoSourceItem.Config.LicensePlateLists.Count()));
                }

                // Up to ten country modules are listed by name; more are summarised by count.
                if (videoSourceItem.Config.CountryModules.Count() <= 10)
                {
                    allValues.Add(string.Join(", ", videoSourceItem.Config.CountryModules));
                }
                else
                {
                    allValues.Add(string.Format(CultureInfo.CurrentCulture, Strings.ItemSummaryCountryModulesMany, videoSourceItem.Config.CountryModules.Count()));
                }
            }

            return allValues;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            VideoSourceItem videoSourceItem = item as VideoSourceItem;
            if (videoSourceItem != null)
            {
                foreach (int changedIndex in changedIndices)
                {
                    errIndex = changedIndex;
                    switch (changedIndex)
                    {
                        case 0: //Enabled
                            bool? enabled = allValues[changedIndex] as bool?;
                            if (!enabled.HasValue)
                            {
                                return false;
                            }
                            // License checks run only when a disabled item is being enabled;
                            // disabling or leaving the value unchanged skips them.
                            if (!videoSourceItem.Enabled && enabled.Value)
                            {
                                if (_licenseHandler.VideoSourceLicenseAvailable < 1)
                                {
                                    EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(Strings.VideoSourceLicenseExceeded));
                                    return false;
                                }

                                // Only modules not already in use need new licenses. Example: used
                                // {A, B} and item {B, C} give a union of 3, so 3 - 2 = 1 free
                                // country module license is required.
                                HashSet<string> countryModules = new HashSet<string>(_licenseHandler.UsedCountryModules);
                                foreach (string countryModule in videoSourceItem.Config.CountryModules)
                                {
                                    countryModules.Add(countryModule);
                                }
                                if (_licenseHandler.CountryModuleLicenseAvailable < (countryModules.Count - _licenseHandler.UsedCountryModules.Count))
                                {
                                    EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(Strings.CountryModuleLicenseExceeded));
                                    return false;
                                }
                            }
                            videoSourceItem.Enabled = enabled.Value;
                            break;
                        case 1: //Name
                            string itemName = allValues[changedIndex] as string;
                            // A null, empty or non-string name is rejected.
                            if (string.IsNullOrEmpty(itemName))
                            {
                                return false;
                            }
                            videoSourceItem.Name = itemName;
                            break;
                        default:
                            return false;
                    }
                }

            }
            // Reached after all changed cells are accepted, then followed by license registration
            // and a save, as in ValidateAndSaveUserControl.
            VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(Constants.LPRPluginDefId, videoSourceItem);
            _licenseHandler.RegisterVideoSource(videoSourceItem);
            _licenseHandler.Save();

            errIndex = -1;
            return true;
        }

        /// <summary>
        /// Every item is reported as Ok.
        /// </summary>
        public override OperationalState GetOperationalState(Item item)
        {
            return OperationalState.Ok;
        }

        public override bool IsContextMenuValid(string command)
        {
            // The built-in ADD and RENAME commands are reported invalid and DELETE valid; any
            // other command is valid. Creation goes through the entry from GetContextMenu.
            switch (command)
            {
                case "ADD":
                    return false;
                case "DELETE":
                    return true;
                case "RENAME":
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Forwards edits made in the detail controls to the platform's
        /// ConfigurationChangedByUserHandler.
        /// </summary>
        void _detailUserControlManager_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            ConfigurationChangedByUserHandler(this, new EventArgs());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Has no resources to release; kept for the standard dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Maps plate list ids to display names. A single empty Guid means "All". When the plate
        /// list node reports no lists, a single "not connected" entry is returned. Unknown ids are
        /// skipped, and null input gives an empty list.
        /// </summary>
        private static List<string> GetLicensePlateListNames(Guid[] licensePlateListIds)
        {
            List<string> licensePlateListNames = new List<string>();
            if (licensePlateListIds != null)
            {
                if (licensePlateListIds.Length == 1 && licensePlateListIds[0] == Guid.Empty) //"All" is selected
                {
                    licensePlateListNames.Add(Strings.ItemSummaryAll);
                }
                else
                {
                    ItemNode plateListNode = PluginManager.GetItemNode(VideoOS.LPR.Common.Constants.PlateListKind);
                    Dictionary<Guid, string> plateListNameMap = new Dictionary<Guid, string>();
                    // If the plate list node or its manager is missing, the map stays empty and no
                    // names are returned.
                    if (plateListNode != null && plateListNode.ItemManager != null)
                    {
                        List<Item> plateListItems = plateListNode.ItemManager.GetItems();
                        if (plateListItems == null || plateListItems.Count == 0)
                        {
                            licensePlateListNames.Add(Strings.ItemSummaryNotConnected);
                            return licensePlateListNames;
                        }

                        foreach (Item item in plateListItems)
                        {
                            // Dictionary.Add throws if two plate lists share an object id.
                            plateListNameMap.Add(item.FQID.ObjectId, item.Name);
                        }
                    }

                    string plateName;
                    foreach (Guid plateGuid in licensePlateListIds)
                    {
                        if (plateListNameMap.TryGetValue(plateGuid, out plateName))
                        {
                            licensePlateListNames.Add(plateName);
                        }
                    }
                }
            }

            return licensePlateListNames;
        }

        /// <summary>
        /// Makes the first open WinForms form the owner of a WPF window, keeping a modal window
        /// tied to it; with no open forms, the window gets no owner.
        /// </summary>
        public static void AddOwnerToModalWindow(Window window)
        {
            if (System.Windows.Forms.Application.OpenForms != null && System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(window);
                helper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            }
        }

    }
}
