using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using VideoOS.Administration.AddIn.PlatformAddIn.Environment;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Util;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Administration.AddIn
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// This class is used to allow access to the configuration database.
    /// </summary>
    public class XPCOConfiguration : Configuration
    {
        /// <summary>
        /// Plug-ins whose ids are listed here are kept off the role DRARIVEL tab.
        /// </summary>
        public static ICollection<Guid> PluginToExcludeFromRoleDRARIVELTab = new List<Guid>
        {
            Guid.Parse("5E0119E3-37A6-413B-907C-08DF9C84525E"), // Rules and Events plugin
            Guid.Parse("E145597A-ECAF-40A1-99E6-14BB9D45A09E"), // License Information plugin
            Guid.Parse("7DA29D2F-04EF-4913-B886-FE148BC1A99C"), // RulesEvents.OutputEvents.GroupItem plugin
            PlatformPluginLoad.EventServerId, // EventServer plugin
            PlatformPluginLoad.AccessControlPluginId, // AccessControl plugin
            Guid.Parse("fe9aa43f-508c-469f-93e7-94ab47f8e823"), // TransactPlugIn.TransactSourceItem plugin
            PlatformPluginLoad.HealthcarePluginId, // Healthcare plugin
            Guid.Parse("32c415c6-6ddb-4931-ae35-e971590dd8b6"), // UpgradePlugIn
            Guid.Parse("32DC3EC5-FD0F-4C12-899B-EC62E077D101"),  // LPRPlugin
            Guid.Parse("24a01849-a322-4ad3-8284-0ebceb1a8036"), // Integration plugin
            Guid.Parse("61768c74-942c-4125-af52-577d23ac7a74"), // Integration plugin
        };

        private FQID _fqid;
        private string _serverName;
        private ConfigurationHelper _configurationHelper;
        private const string DefaultSecurityActions = "";
        private const string DefaultSecurityActionNames = "";
        private static System.Guid LicensePlugin = new System.Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        private static System.Guid LicenseKindId = new System.Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        public static void Close()
        {
            ConfigurationHelper.Close();
        }

        private delegate List<Item> GetItemDelegate(ItemHierarchy itemHierarchy, Guid filterItem);

        public override FQID ServerFQID
        {
            get
            {
                return _fqid;
            }
        }

        public override string ServerName
        {
            get
            {
                return _serverName;
            }
        }

        /// <summary>
        /// Kind ids and plug-in ids listed here are never written to the DRARIVEL kind folder by the
        /// update methods below.
        /// </summary>
        private List<Guid> _excludeFromUpdate = new List<Guid>
        {
            Kind.GisMapLocation,
            Guid.Parse("A4BB0877-1640-403F-B6E1-AA0B48383C92"), // CertEnt: site ID
            Guid.Parse("EBA9E28B-143C-42EA-8D5A-BB72781F5472"), // CertEnt: failover group
            Guid.Parse("F8C3FC22-3622-4C43-AC02-D06BC87638EA"), // CertEnt: failover server
            Guid.Parse("32DC3EC5-FD0F-4C12-899B-EC62E077D101"), // LPR KindId
            Guid.Parse("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75"), // LPR Kind name
            Guid.Parse("F3B0A519-CE2F-4292-B637-97F93D441859"), // Healthcare KindId
            Guid.Parse("B71FD628-E593-42FC-B528-5A927EA9BDA4"), // Healthcare Kind name 
            Guid.Parse("5D220973-46DF-4EAA-9A53-11BD59C61EA5"), // Transact KindId
            Guid.Parse("B301A435-1A25-41E3-86B4-4786D9D876CD"), // Transact Kind name 
            Guid.Parse("C20AB189-8568-4885-9CE0-41EFB153FEB0"), // Transact Item Name
            Guid.Parse("6D3BDB33-D913-470F-8784-3DD4EE94DB8C"), // BioScraperPlugIn Kind
            Guid.Parse("D0BC0D25-1F1E-41D0-8606-5AA321D360A3"), // BioScraperPlugIn Kind Name
            Guid.Parse("9807CA8A-46C2-45ED-9446-6423DAE2CD88"), // BioScraperPlugIn Device Kind
            Guid.Parse("2EB4A521-063A-4C9F-B415-9FC78411C1F8"), // BioScraperPlugIn Device Kind Name
            Guid.Parse("C5CF7015-549C-492D-AD66-8D6C59B8D03D") // BioScraperPlugIn Device
        };       

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid"></param>
        /// <param name="name"></param>
        public XPCOConfiguration(FQID fqid, string name)
        {
            _fqid = fqid;
            _serverName = name;
            // Turned off because caching kept changes from showing, e.g. in the Administrators
            // tab.
            _configurationHelper = new ConfigurationHelper(_fqid, _serverName);
            //Caching prevents updates in Administrators tab for example.
            ConfigurationApiManager.EnableRestApiCaching = false;
        }

        public override List<Item> GetItems()
        {
            // Off the UI thread, the build is marshalled through Invoke onto the UI control and
            // blocks until it returns.
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetItemDelegate(_configurationHelper.BuildTopLevelItems), ItemHierarchy.SystemDefined, Guid.Empty);
            }
            else
            {
                return _configurationHelper.BuildTopLevelItems(ItemHierarchy.SystemDefined, Guid.Empty);
            }
        }

        public override List<Item> GetItems(ItemHierarchy itemHierarchy)
        {
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetItemDelegate(_configurationHelper.BuildTopLevelItems), itemHierarchy, Guid.Empty);
            }
            else
            {
                return _configurationHelper.BuildTopLevelItems(itemHierarchy, Guid.Empty);
            }
        }

        public override void GetItemsAsync(AsyncItemsHandler asyncItemsHandler, Control control, object callerReference)
        {
            _configurationHelper.RequestAsyncItems(asyncItemsHandler, control, callerReference);
        }

        public override Item GetItem(FQID fqid)
        {
            return _configurationHelper.LookupItem(fqid);
        }

        //We must override the forwarding to change the control for the feedback
        //Background clients changes the control in their GetItemAsync
        public override void GetItemAsync(FQID fqid, AsyncItemHandler asyncItemHandler, Control control, object callerReference)
        {
            _configurationHelper.RequestAsyncLookupItem(fqid, asyncItemHandler, control, callerReference);
        }

        /// <summary>
        /// Find specific item with given ServerId, object id and Kind.
        /// </summary>
        /// <param name="serverId">Server where the FQID is placed.</param>
        /// <param name="objectId">Object id of the item.</param>
        /// <param name="kind">Kind of the item.</param>
        /// <returns>Item specified.</returns>
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
        {
            // Device kinds go to the helper's direct lookup; all other kinds go through an FQID
            // lookup.
            if (kind == Kind.Camera ||  
                kind == Kind.InputEvent || 
                kind == Kind.Output || 
                kind == Kind.Microphone || 
                kind == Kind.Speaker ||
                kind == Kind.TriggerEvent ||
                kind == Kind.Metadata)
                return _configurationHelper.GetItem(objectId, kind);

            FQID fqid = new FQID(serverId, Guid.Empty, objectId, FolderType.No, kind);
            return _configurationHelper.LookupItem(fqid);
        }

        /// <summary>
        /// Find specific item with given object id and Kind.
        /// </summary>
        /// <param name="objectId">Object id of the item.</param>
        /// <param name="kind">Kind of the item.</param>
        /// <returns>Item specified.</returns>
        public override Item GetItem(Guid objectId, Guid kind)
        {
            Item item = _configurationHelper.GetItem(objectId, kind);
            // On a miss the owning plug-in's item manager is asked, using this server's id; if no
            // node owns the kind, null is returned.
            if (item == null)
            {
                //Lookup in non system defined folders
                ItemNode itemNode = PluginManager.GetItemNode(kind);
                if (itemNode != null)
                {
                    FQID fqid = new FQID(ServerFQID.ServerId, Guid.Empty, objectId, FolderType.No, kind);
                    return itemNode.ItemManager.GetItem(fqid);
                }
            }
            return item;
        }

        /// <summary>
        /// Get all items of a given kind.
        /// </summary>
        /// <param name="kind">Kind.</param>
        /// <returns>List with items.</returns>
        public override List<Item> GetItemsByKind(Guid kind)
        {
            return _configurationHelper.GetAllOfKind(kind);
        }

        /// <summary>
        /// Get all items of a given kind from the server defined by itemHierarchy.
        /// </summary>
        /// <param name="kind">Kind Id of the items</param>
        /// <param name="itemHierarchy">Specifies type of server</param>
        /// <returns>List of Items of the given kind</returns>
        public override List<Item> GetItemsByKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            return _configurationHelper.GetAllOfKind(kind, itemHierarchy);
        }

        /// <summary>
        /// Used by plugins to get any private (user unspecific) options configuration.
        /// If configuration does not exist yet, a instance of the source will be created and the plugin can set a default configuration
        /// </summary>
        /// <param name="optionsDialogId">The ID of the options dialog plugin</param>
        /// <param name="userPrivate">Should user privacy be turned on</param>
        /// <returns>The options configuration saved in the configuration database</returns>
        public override XmlNode GetOptionsConfiguration(Guid optionsDialogId, bool userPrivate)
        {
            // userPrivate is not passed on, so private and shared calls read the same storage.
            return PlatformConfigurationManager.GetOptionsConfiguration(optionsDialogId);
        }

        /// <summary>
        /// Used by plugins to save any private (user unspecific) options configuration.
        /// </summary>
        /// <param name="optionsDialogId">The ID of the options dialog plugin</param>
        /// <param name="userPrivate">Should user privacy be turned on</param>
        /// <param name="xmlNode">The options configuration to save in the configuration database</param>
        public override void SaveOptionsConfiguration(Guid optionsDialogId, bool userPrivate, XmlNode xmlNode)
        {
            PlatformConfigurationManager.SaveOptionsConfiguration(optionsDialogId, xmlNode);
        }

        /// <summary>
        /// Configuration updates are done to the Mobile Server object or the MeltaLio Smart Wall object for example
        /// without using the methods in this class, hence BeginMassUpdate() only calls the base implementation.
        /// </summary>
        public override void BeginMassUpdate()
        {
            base.BeginMassUpdate();
        }

        public override void EndMassUpdate()
        {
            // Pending platform configuration is flushed before the base ends the mass update.
            PlatformConfigurationManager.FlushPlatformConfiguration();
            base.EndMassUpdate();
        }

        /// <summary>
        /// Makes the DRARIVEL kind record match the item node. Returns true only when the record is
        /// missing and the user is not admin; false in every other case, including when an update
        /// is needed but not allowed.
        /// </summary>
        internal bool EnsureDRARIVELKindUpdated(ItemNode itemNode, PluginDefinition pluginDefinition, ICollection<DRARIVELKind> allDrarivelKinds, bool isAdmin)
        {
            // don't update item kinds that will break by updating them
            if (_excludeFromUpdate.Contains(itemNode.ItemKind))
                return false;
            // don't update plugins that rely on DRARIVEL item kinds to exist
            if (_excludeFromUpdate.Contains(pluginDefinition.Id))
                return false;

            // new Guid throws FormatException if a stored Id is not a valid GUID.
            DRARIVELKind entryInPlatform = allDrarivelKinds.FirstOrDefault(m => new Guid(m.Id) == itemNode.ItemKind);

            var securityAction = "";
            var securityActionNames = "";

            // Set default roles in admin protocol when 4.9 lost the DataNest settings and 5.0a restored them
            bool containsAdmin = false;  // default should be converted to: ADMIN_SECURITY
            bool containsGenericRead = false; // default should be converted to: GENERIC_READ
            bool containsGenericWrite = false; //default should be converted to: GENERIC_WRITE
            // When the plug-in lists actions, ADMIN_SECURITY, GENERIC_READ and GENERIC_WRITE are
            // appended if missing, e.g. "VIEW" gives
            // "VIEW,ADMIN_SECURITY,GENERIC_READ,GENERIC_WRITE".
            if (itemNode.SecurityActions != null && itemNode.SecurityActions.Any())
            {
                foreach (SecurityAction sa in itemNode.SecurityActions)
                {
                    string value = sa.ActionId.Trim();
                    securityAction += value + ",";
                    securityActionNames += sa.DisplayName.Trim() + ",";

                    //v.5.0a is able to read DataNest file where roles can contain admin role
                    if (value == "ADMIN_SECURITY")  //This is in BuiltInActions.GetAdminSecurityAction()
                    {
                        containsAdmin = true;
                    }
                    if (value == "GENERIC_READ")
                    {
                        containsGenericRead = true;
                    }
                    if(value == "GENERIC_WRITE")
                    {
                        containsGenericWrite = true;
                    }
                }
                if (!containsAdmin)
                {
                    securityAction += "ADMIN_SECURITY,";
                    securityActionNames += "ADMIN_SECURITY,";
                }
                if (!containsGenericRead)
                {
                    securityAction += "GENERIC_READ,";
                    securityActionNames += "GENERIC_READ,";
                }
                if (!containsGenericWrite)
                {
                    securityAction += "GENERIC_WRITE";
                    securityActionNames += "GENERIC_WRITE";
                }
            }
            else if (entryInPlatform != null)
            {
                // 6.0a may not have set security, so in that case we keep the existing settings
                securityAction = entryInPlatform.SecurityAction;
                securityActionNames = entryInPlatform.SecurityActionNames;
            }
            else
            {
                securityAction = "";
                securityActionNames = "";
            }
            // Removes the trailing comma left when GENERIC_WRITE was already present.
            securityAction = securityAction.Trim(new char[] { ',' });
            securityActionNames = securityActionNames.Trim(new char[] { ',' });

            // Prior to 5.1, plug-ins (especially web resources) could have their entries in the DRARIVELKind() folder
            // with no security protection (i.e. missing values in the security fields of the table)
            // In 5.1 we fix by installation of mime types, but if the administrator does not install all plug-ins, then
            // we must assign the resource to all administrators (i.e. security actions).ipkinds in the Configuration API 
            if (entryInPlatform == null)
            {
                if (!isAdmin)
                    return true;

                // Add an entry in the DRARIVELKind folder for the plug-in no matter what type of element
                DRARIVELKindFolder kindFolder = new DRARIVELKindFolder(_fqid.ServerId);
                kindFolder.AddDRARIVELKind(itemNode.ItemKind.ToString(), itemNode.Name, pluginDefinition.Id.ToString(), pluginDefinition.Name,
                    "ITEM", true, itemNode.ParentKind, securityAction, securityActionNames);
            }
            else
            {
                // SecurityActionNames is not compared, so a change only in names is not saved.
                if ((entryInPlatform.Name != itemNode.Name) ||
                    (entryInPlatform.PluginName != pluginDefinition.Name) ||
                    (entryInPlatform.SecurityAction != securityAction) ||
                    (entryInPlatform.ParentKindId != itemNode.ParentKind)
                    )
                {
                    if (!isAdmin)
                        return false;

                    entryInPlatform.Name = itemNode.Name;
                    entryInPlatform.PluginName = pluginDefinition.Name;
                    entryInPlatform.SecurityAction = securityAction;
                    entryInPlatform.SecurityActionNames = securityActionNames;
                    entryInPlatform.ParentKindId = itemNode.ParentKind;
                    entryInPlatform.Save();
                }
            }
            return false;
        }

        // if old session (with 4.9) with same collection id, we still must create kind
        // otherwise it may not be done
        internal bool EnsureLicenseDRARIVELKindCreated(ServerId serverId, bool isAdmin)
        {
            try
            {
                // Prior to 5.0 plus, the license DRARIVEL kind had a "role" protection require the low privilege admin role
                // 5.0 plus allows the high privelge Administrators group to get the license kind
                DRARIVELKind drarivelKind = new DRARIVELKind(serverId, LicensePlugin);   // note: requires admin role, i.e. not 5.0
                // A non-empty security action on the license kind is cleared, which needs admin
                // rights.
                if (string.CompareOrdinal(drarivelKind.SecurityAction, "") != 0)
                {
                    if (!isAdmin)
                        return false;

                    drarivelKind.SecurityAction = "";
                    drarivelKind.SecurityActionNames = "";
                    drarivelKind.Save();
                } 
            }
            catch (PathNotFoundDRARIVELException) // DataNest kinds not created - we can only create it if user has firm rights
            {
                if (!isAdmin)
                    return true;

                DRARIVELKindFolder kF = new DRARIVELKindFolder(_fqid.ServerId);
                // for safety just try adding
                try
                {
                    //AddDRARIVELKind throws ArgumentDRARIVELException if already been instantiated (without save of course) by previous 5,1 client
                    kF.AddDRARIVELKind(LicenseKindId.ToString(), "License", LicensePlugin.ToString(), "License", "ITEM", true, Guid.Empty, "");
                }
                catch (ArgumentDRARIVELException) { }
            }
            return false;
        }

        internal void EnsureDRARIVELKindUpdatedOptions(PluginDefinition pluginDefinition, ToolsOptionsDialogPlugin optionPlugin, ICollection<DRARIVELKind> allDrarivelKinds)
        {
            // don't update plugins that rely on DRARIVEL item kinds to exist
            if (_excludeFromUpdate.Contains(optionPlugin.Id))
                return;

            // Option plug-ins are matched by their own id and get an OPTION record; any failure to
            // add it is ignored.
            DRARIVELKind entryInPlatform = allDrarivelKinds.FirstOrDefault(m => new Guid(m.Id) == optionPlugin.Id);
            if (entryInPlatform == null)
            {
                // Add an entry in the DRARIVELKind folder for the plug-in - this is done so that some items can appear in Query data sources 
                // (for example LPR options for LPR). They aren't really used in these cases, so we don't need much information
                DRARIVELKindFolder kindFolder = new DRARIVELKindFolder(_fqid.ServerId);
                try
                {
                    kindFolder.AddDRARIVELKind(optionPlugin.Id.ToString(), optionPlugin.Name, pluginDefinition.Id.ToString(), pluginDefinition.Name,
                        "OPTION", false, Guid.Empty, "");
                }
                catch (Exception)
                {
                }
            }
            else
            {
                if ((entryInPlatform.Name != optionPlugin.Name) ||
                    (entryInPlatform.PluginName != pluginDefinition.Name))
                {
                    entryInPlatform.Name = optionPlugin.Name;
                    entryInPlatform.PluginName = pluginDefinition.Name;
                    entryInPlatform.Save();
                }
            }
        }
    }
}
