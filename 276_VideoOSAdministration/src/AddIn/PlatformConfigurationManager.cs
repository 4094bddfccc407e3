using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using Utils = VideoOS.UI.Common.Forms.Utils;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Util;
using VideoOS.Platform.Client;
using VideoOS.Administration.Client;
using System.Xml;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The following Application Model services are supported:
    /// - Gets embedded plugin configuration for a specific platform DRARIVEL plugin id in the Tools Option Page (.netcompact xml format of accessible ItemNode(s)) 
    /// - Saves embedded plugin configuration for a specific platform DRARIVEL plugin id in the Tools Option Page (.netcompact xml format of accessible ItemNode(s)) 
    /// </summary>
    public static class PlatformConfigurationManager
    {
        /// <summary>
        /// Remembers ids whose load was already tried, so a missing option is not fetched from the
        /// server on every call. Cleared by FlushPlatformConfiguration.
        /// </summary>
        private static HashSet<Guid> _alreadyTriedLoad = new HashSet<Guid>();

        /// <summary>
        /// Gets the DRARIVEL Options configuration stored for the specified DRARIVEL plugin.
        /// </summary>
        /// <param name="toolsOptionsPluginId"></param>
        /// <returns></returns>
        public static XmlNode GetOptionsConfiguration(Guid toolsOptionsPluginId)
        {
            DRARIVELOptionProperties optionProperty;
            // Neither static dictionary is locked, so they are only safe when used from one
            // thread.
            if (!_drarivelOptionPropertiesDictionary.TryGetValue(toolsOptionsPluginId, out optionProperty))
            {
                if (_alreadyTriedLoad.Contains(toolsOptionsPluginId))
                    return null;    // already loaded, probably not existing
                
                // A failed load is recorded before the null check, so a later call returns null
                // without asking the server again.
                optionProperty = new DRARIVELKindFolder(EnvironmentManager.Instance.MasterSite.ServerId).GetDrarivelOptionProperties(toolsOptionsPluginId);
                _alreadyTriedLoad.Add(toolsOptionsPluginId);
                if (optionProperty == null)
                {
                    return null;
                }
                _drarivelOptionPropertiesDictionary[toolsOptionsPluginId] = optionProperty;
            }
            XmlDocument document = new XmlDocument();
            // LoadXml throws XmlException when PropertiesXml is empty or malformed, and it is not
            // caught here.
            document.LoadXml(optionProperty.PropertiesXml);
            // Returns the first child, which is an XML declaration, if the stored text has one,
            // rather than the root element.
            return document.FirstChild;
        }

        /// <summary>
        /// Saves the DRARIVEL options configuration for the specified DRARIVEL plugin.
        /// </summary>
        /// <param name="toolsOptionsPluginId"></param>
        /// <param name="xmlNode"></param>
        public static void SaveOptionsConfiguration(Guid toolsOptionsPluginId, XmlNode xmlNode)
        {
            if (xmlNode == null)
                throw new ArgumentNullException(nameof(xmlNode));

            try
            {
                XmlDocument tmpDoc = new XmlDocument();
                // Only a check that the XML parses. A malformed node gets to the catch below and
                // nothing is saved.
                tmpDoc.LoadXml(xmlNode.OuterXml);

                DRARIVELKindFolder kindFolder = new DRARIVELKindFolder(EnvironmentManager.Instance.MasterSite.ServerId);
                DRARIVELOptionProperties optionProperty;
                if (!_drarivelOptionPropertiesDictionary.TryGetValue(toolsOptionsPluginId, out optionProperty))
                {
                    optionProperty = kindFolder.GetDrarivelOptionProperties(toolsOptionsPluginId);
                    if (optionProperty == null)
                    {
                        // A new record starts at version 0 with empty XML. The change check below
                        // always sees a difference, so it is saved at version 1.
                        optionProperty = new DRARIVELOptionProperties
                        {
                            DataVersion = 0,
                            OptionId = toolsOptionsPluginId,
                            PropertiesXml = ""
                        };
                    }
                    _drarivelOptionPropertiesDictionary[toolsOptionsPluginId] = optionProperty;
                }

                if (optionProperty.PropertiesXml != xmlNode.OuterXml)
                {
                    // xml has changed
                    optionProperty.PropertiesXml = xmlNode.OuterXml;
                    // DataVersion is raised only when the text actually changed, so saving the
                    // same XML again makes no call to the server.
                    optionProperty.DataVersion++;
                    kindFolder.SetDrarivelOptionProperties(optionProperty);
                }
            }
            catch (XmlException ex)
            {
                // Only XML errors are caught. Server errors from SetDrarivelOptionProperties reach the
                // caller.
                Trace.WriteLine("ToolsOptionsConfiguration: " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the parent item node for a specified itemId (and PlatformDefinition)
        /// </summary>
        /// <param name="platformDefinition"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public static ItemNode GetParent(PluginDefinition platformDefinition, Guid parentId)
        {
            if (platformDefinition == null)
                throw new ArgumentNullException(nameof(platformDefinition));

            return GetParent(platformDefinition.ItemNodes, parentId);
        }

        /// <summary>
        /// Internal recursive function to search for parent ItemNode
        /// </summary>
        /// <param name="adminUserControls"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private static ItemNode GetParent(List<ItemNode> adminUserControls, Guid parentId)
        {
            // Depth-first search. A null list throws, so the plugin must have ItemNodes.
            foreach (ItemNode itemNode in adminUserControls)
            {
                if (itemNode.ItemKind == parentId)
                    return itemNode;

                if (itemNode.ItemNodes != null)
                {
                    ItemNode tmpItemNode = GetParent(itemNode.ItemNodes, parentId);
                    if (tmpItemNode != null)
                        return tmpItemNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Saves all changes in server configurations and initializes any objects and options after changes
        /// </summary>
        public static void FlushPlatformConfiguration()
        {
            SavePlatformConfiguration();
            // The caches are dropped only after the save succeeds. If it throws, they keep the
            // values that were written.
            StaticApp.App.ServerConfigurationManager.SaveChanges(true);
            _drarivelOptionPropertiesDictionary.Clear();
            _alreadyTriedLoad.Clear();
        }

        /// <summary>
        /// Saves changes in platform configuration
        /// </summary>
        public static void SavePlatformConfiguration()
        {
            if (EnvironmentManager.Instance.LicenseManager.Dirty)
            {
                try
                {
                    EnvironmentManager.Instance.LicenseManager.Save();
                }
                catch (ArgumentDRARIVELException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientResources.MsgBoxSaveError, null);
                    // Clearing Dirty drops the unsaved license changes, so the error is shown once
                    // rather than on every later save.
                    EnvironmentManager.Instance.LicenseManager.Dirty = false; // No point in continously spamming errors
                }
            }
        }

        /// <summary>
        /// Takes any node and returns if it is a top node (child under root, child under (server) or child under Cameras
        /// </summary>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static bool IsItemNodeTheTopNode(ItemNode itemNode)
        {
            ItemNode ptr = itemNode;
            // Climbs only through parents that allow no items. It stops at the first parent that
            // holds items, or at one that cannot be resolved. The result is true only when it
            // reached a node with no parent.
            while (ptr.ParentKind != Guid.Empty)
            {
                ItemNode parent = PluginManager.GetItemNode(ptr.ParentKind);
                if (parent == null || parent.ItemsAllowed != ItemsAllowed.None)
                    break;

                ptr = parent;
            }

            return ptr.ParentKind == Guid.Empty;
        }

        internal static Item GetItemConfiguration(Guid platformDefinitionId, Guid kind, Guid itemId)
        {
            DRARIVELItemFolder folder = new DRARIVELItemFolder(EnvironmentManager.Instance.MasterSite.ServerId, ConstructPath("DRARIVELKind", kind, "DRARIVELItemFolder"));

            try
            {
                return folder.GetItem(itemId);
            }
            catch (PathNotFoundDRARIVELException)
            {
                return null;
            }
        }

        private static string ConstructPath(string itemType, Guid objectId, string folderType)
        {
            // Invariant culture keeps the path the same under every locale. For example,
            // "DRARIVELKind[<guid>]/DRARIVELItemFolder".
            return String.Format(CultureInfo.InvariantCulture, "{0}[{1}]/{2}", itemType, objectId, folderType);
        }

        private static Dictionary<Guid, DRARIVELOptionProperties> _drarivelOptionPropertiesDictionary = new Dictionary<Guid, DRARIVELOptionProperties>();

    }
}
