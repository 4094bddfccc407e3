/*
 * Builds the XML for the plug-in branch of the administration navigation tree and keeps the
 * plug-in environment's one-time setup and the user's log-on state in step. The XML has a "main"
 * element, then the event server plug-in's entry, then a DRARIVEL category entry that wraps
 * entries for the remaining plug-ins, each with nested entries for its item nodes. Each icon is
 * appended to the caller's ImageList and referenced by its index, so the tree has to use that same
 * list. DRARIVELInitialize initializes DRARIVELAdminRights, whose view checks decide which entries
 * are written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Administration.Client;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.Administration.AddIn
{
    public class PlatformPluginLoad
    {
        /// <summary>
        /// Shared node ids whose entry has already been written in the current build, mapped to
        /// true, so plug-ins sharing a node id are merged into one entry.
        /// </summary>
        private static Hashtable sharedIds = new Hashtable();
        /// <summary>
        /// A plug-in with this id is written straight under "main", outside the DRARIVEL category.
        /// </summary>
        public static readonly Guid EventServerId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
        public static readonly Guid AccessControlPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");
        public static readonly Guid LPRPluginId = new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8");
        public static readonly Guid LPROptionsDialogPluginId = new Guid("31272566-417E-45B7-B17D-8F591B1E9461");
        /// <summary>
        /// Used as both the ID and the launch instance of the DRARIVEL category entry.
        /// </summary>
        public static readonly Guid DRARIVELPluginGuid = new Guid("C6492EB7-D2D8-4E4F-B76F-0AFFEFF78ECB");
        public static readonly Guid TransactPluginGuid = new Guid("71e86d1a-30ee-4d58-8ad6-2cf7245dda9f");
        public static readonly Guid HealthcarePluginId = new Guid("e08321c8-e252-487f-9059-0a7e1514b1f5");

        /// <summary>
        /// Never reset, so after DRARIVELDeinitialize a later DRARIVELInitialize does not repeat
        /// the environment setup.
        /// </summary>
        private static bool _alreadyLoaded = false;

        /// <summary>
        /// Set to true when a build finds the access control plug-in among the definitions; the
        /// shown code never sets it back to false.
        /// </summary>
        public static bool AccessControlPluginLoaded = false;
 
        /// <summary>
        /// This protects the DRARIVELEnvironment from getting initialized multiple times in case of multiple launch of aggregate01
        /// </summary>
        public static void DRARIVELInitialize(bool drarivelUseInternally)
        {
            // Only the first call sets up the environment; later calls skip straight to the log-on
            // check and rights initialization.
            if (!_alreadyLoaded)
            {
                XPCOEnvironmentManager.Initialize(VideoOS.Common.Integration.ServiceContainer.Instance);
                if (drarivelUseInternally)
                {
                    PluginManager.Initialize();
                }

                // This is set even when drarivelUseInternally is false, so a later call passing
                // true will not initialize PluginManager.
                _alreadyLoaded = true;
            }
            ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOnCheck();
            // Rights are initialized on every call, after the log-on check.
            DRARIVELAdminRights.Initialize();
        }

        public static void DRARIVELDeinitialize()
        {
            // Does nothing if DRARIVELInitialize never ran, so the cast on EnvironmentManager.Instance
            // is not reached then.
            if (_alreadyLoaded)
            {
                ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOff();
                // Rights are torn down after the log-off, and _alreadyLoaded stays true.
                DRARIVELAdminRights.Deinitialize();
            }
        }

        public static XmlDocument GetPlatformPluginXml(ImageList imageList)
        {
            return BuildTreeNodeForPlugins(imageList);
        }

        private static XmlDocument BuildTreeNodeForPlugins(ImageList imageList)
        {
            // Without this reset, shared node ids left over from an earlier build would suppress
            // their entries in this one.
            sharedIds = new Hashtable();

            XmlDocument xmlDoc = new XmlDocument();
            StringBuilder stringBuilder = new StringBuilder();
            // The writer fills a StringBuilder, and the result is parsed into the XmlDocument once
            // the root element is closed.
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            writer.WriteStartElement("main");

            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = assembly.GetName().Name;
            // The bitmap comes from an embedded resource named after the executing assembly and is
            // used only as the category icon.
            Image image = new Bitmap(assembly.GetManifestResourceStream(name + ".Resources.PlugIn.bmp"));

            Guid sharedNodeId = Guid.Empty;
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                // This is the first pass over the definitions, and the event server entry is
                // written before the category.
                if (pluginDefinition.Id == EventServerId)
                {
                    FillOnePluginTreeNode(pluginDefinition, writer, imageList);
                    // The shared node id is recorded even if the rights check kept the event
                    // server entry from being written.
                    sharedNodeId = pluginDefinition.SharedNodeId;
                }
                if (pluginDefinition.Id == AccessControlPluginId)
                {
                    AccessControlPluginLoaded = true;
                }
            }

            // make sure DRARIVEL category is included only if there is any DRARIVEL plugins
            int pluginCount = 0;
            // Counts the definitions outside the event server's shared node; for example, with the
            // event server and B on node X and C on node Y, the count is 1 and the category is
            // written. If no event server was found, every definition counts.
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                if (sharedNodeId == Guid.Empty || pluginDefinition.SharedNodeId != sharedNodeId)
                    pluginCount++;
            }
            if (pluginCount > 0)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("ID", DRARIVELPluginGuid.ToString());
                writer.WriteElementString("text", VideoOS.Administration.Client.Properties.ClientResources.QuadaRo);
                writer.WriteElementString("description", VideoOS.Administration.Client.Properties.ClientResources.DRARIVELPluginDescription);
                // The index is the count before Add, so it is the position the image takes.
                int imageIndex = imageList.Images.Count;
                imageList.Images.Add(image);
                writer.WriteElementString("iconcollapsed", imageIndex.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("iconexpanded", imageIndex.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("data", "VideoOS.html");
                writer.WriteStartElement("launch");
                writer.WriteElementString("instance", DRARIVELPluginGuid.ToString());
                writer.WriteElementString("assemblyfilename", "VideoOS.Administration.Addin.dll");
                writer.WriteElementString("classname", "VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformHelp");
                // Closes "launch"; the plug-in entries below are nested inside the category entry.
                writer.WriteEndElement();

                foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                {
                    // Plug-ins that share the event server's node are passed in too, but they are
                    // skipped when that node was already recorded in sharedIds.
                    if (pluginDefinition.Id != EventServerId)
                    {
                        FillOnePluginTreeNode(pluginDefinition, writer, imageList);
                    }
                }

                // Closes the category entry.
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.Close();

            writer = null;

            xmlDoc.InnerXml = stringBuilder.ToString();
            return xmlDoc;
        }

        /// <summary>
        /// Writes one entry per plug-in, or per shared node, with its item nodes nested inside it.
        /// </summary>
        private static void FillOnePluginTreeNode(PluginDefinition pluginDefinition, XmlTextWriter wr, ImageList imageList)
        {
            // A plug-in with no item nodes produces no entry.
            if (pluginDefinition.ItemNodes != null && pluginDefinition.ItemNodes.Count > 0)
            {
                // Is there any nodes the user has view access to?
                bool viewAllowed = false;
                foreach (ItemNode node in pluginDefinition.ItemNodes)
                {
                    // Internal and maintenance job nodes do not count toward visibility.
                    if (node.PlacementHint != PlacementHint.Internal && node.PlacementHint != PlacementHint.MaintenanceJobs)
                    {
                        viewAllowed |= DRARIVELAdminRights.IsViewAllowed(pluginDefinition, node);
                    }
                }
                // A Hashtable returns null for a missing key, so a shared node that has not been
                // written yet passes; an empty shared node id is never recorded, so such plug-ins
                // always pass.
                if (viewAllowed && sharedIds[pluginDefinition.SharedNodeId] == null)
                {
                    wr.WriteStartElement("entry");
                    wr.WriteAttributeString("ID", pluginDefinition.Id.ToString());
                    // The visible text is the shared node name, and the plug-in name goes into the
                    // description.
                    wr.WriteElementString("text", pluginDefinition.SharedNodeName);
                    wr.WriteElementString("description", pluginDefinition.Name);
                    int imageIndex = imageList.Images.Count;
                    if (pluginDefinition.Icon != null)
                    {
                        imageList.Images.Add(pluginDefinition.Icon);
                    }
                    else
                    {
                        Trace.WriteLine("DRARIVEL plugin with null Icon: " + pluginDefinition.Name);
                    }
                    // Hidden adds an empty "hidden" element, TopLevel attaches the entry to the
                    // root, and any other hint writes neither.
                    switch (pluginDefinition.AdminPlacementHint)
                    {
                        case AdminPlacementHint.Hidden:
                            wr.WriteElementString("hidden", "");
                            break;
                        case AdminPlacementHint.TopLevel:
                            wr.WriteElementString("parent", "Root");
                            break;
                    }
                    wr.WriteElementString("iconcollapsed", imageIndex.ToString(CultureInfo.InvariantCulture));
                    wr.WriteElementString("iconexpanded", imageIndex.ToString(CultureInfo.InvariantCulture));
                    wr.WriteElementString("data", "VideoOS.html");
                    wr.WriteStartElement("launch");
                    wr.WriteElementString("instance", pluginDefinition.Id.ToString());
                    wr.WriteElementString("assemblyfilename", "VideoOS.Administration.Addin.dll");
                    // Selects the launched class: the single-panel control when the plug-in fills
                    // the whole panel, otherwise the help control.
                    if (pluginDefinition.UserControlFillEntirePanel)
                    {
                        wr.WriteElementString("classname", "VideoOS.Administration.AddIn.UserControlPlatformSinglePanel");
                    }
                    else
                    {
                        wr.WriteElementString("classname", "VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformHelp");
                    }
                    wr.WriteEndElement();

                    // Maintenance job nodes are not filtered here, but BuildTreeEntry returns
                    // without writing them.
                    foreach (ItemNode itemNode in pluginDefinition.ItemNodes)
                    {
                        if (itemNode.PlacementHint != PlacementHint.Internal && DRARIVELAdminRights.IsViewAllowed(pluginDefinition, itemNode))
                        {
                            BuildTreeEntry(itemNode, imageList, wr, pluginDefinition);
                        }
                    }

                    // Recording the shared id here keeps later plug-ins on the same node from
                    // writing their own entry, because their nodes are appended under this one
                    // instead.
                    if (pluginDefinition.SharedNodeId != Guid.Empty)
                    {
                        sharedIds[pluginDefinition.SharedNodeId] = true;
                        foreach (PluginDefinition otherPluginDefinition in PluginManager.GetPluginDefinitions())
                        {
                            if (pluginDefinition.Id != otherPluginDefinition.Id)
                                if (pluginDefinition.SharedNodeId == otherPluginDefinition.SharedNodeId)
                                    if (otherPluginDefinition.ItemNodes != null)
                                    {
                                        foreach (ItemNode itemNode in otherPluginDefinition.ItemNodes)
                                        {
                                            // Rights are checked against the other plug-in, and
                                            // the entry is built under the other plug-in's id.
                                            if (DRARIVELAdminRights.IsViewAllowed(otherPluginDefinition, itemNode))
                                            {
                                                BuildTreeEntry(itemNode, imageList, wr, otherPluginDefinition);
                                            }
                                        }
                                    }
                        }
                    }
                    // Closes the plug-in entry after its own nodes and any merged nodes.
                    wr.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes an item node's entry and then recurses into its children, nesting each child
        /// inside the parent's entry, which is closed only after the recursion.
        /// </summary>
        private static void BuildTreeEntry(ItemNode itemNode, ImageList imageList, XmlTextWriter wr, PluginDefinition pluginDefinition)
        {
            // A Hidden node with an empty ParentKind is still written, with no "parent" element,
            // because Hidden has no case in the switch below.
            if (itemNode.PlacementHint == PlacementHint.Hidden && itemNode.ParentKind != Guid.Empty)
                return; // Hidden and child nodes should be skipped here - they are handled in loop below

            if (itemNode.PlacementHint == PlacementHint.Internal)
                return;

            if (itemNode.PlacementHint == PlacementHint.MaintenanceJobs)
                return;

            wr.WriteStartElement("entry");
            // The entry id is the plug-in id string followed directly by the kind id string, with
            // no separator.
            wr.WriteAttributeString("ID", pluginDefinition.Id.ToString() + itemNode.ItemKind.ToString());
            wr.WriteElementString("text", itemNode.NameMultiple);
            // Auto, and any hint not listed here, writes no "parent" element.
            switch (itemNode.PlacementHint)
            {
                case PlacementHint.Basics:
                    wr.WriteElementString("parent", "Basics");
                    break;
                case PlacementHint.Client:
                    wr.WriteElementString("parent", "Client");
                    break;
                case PlacementHint.Dashboard:
                    wr.WriteElementString("parent", "SystemDashboard");
                    break;
                case PlacementHint.Devices:
                    wr.WriteElementString("parent", "Devices");
                    break;
                case PlacementHint.ServerLogs:
                    wr.WriteElementString("parent", "ServerLogs");
                    break;
                case PlacementHint.RulesEvents:
                    wr.WriteElementString("parent", "RulesEvents");
                    break;
                case PlacementHint.Security:
                    wr.WriteElementString("parent", "Security");
                    break;
                case PlacementHint.Servers:
                    wr.WriteElementString("parent", "Servers");
                    break;
                case PlacementHint.Top:
                    wr.WriteElementString("parent", "Root");
                    break;
                case PlacementHint.Auto:
                    break;
            }
            wr.WriteElementString("description", itemNode.NameMultiple);
            int imageIndex = imageList.Images.Count;
            // The plural icon is used, falling back to the single icon when there is none.
            imageList.Images.Add(itemNode.IconMultiple == null ? itemNode.Icon : itemNode.IconMultiple);
            wr.WriteElementString("iconcollapsed", imageIndex.ToString(CultureInfo.InvariantCulture));
            wr.WriteElementString("iconexpanded", imageIndex.ToString(CultureInfo.InvariantCulture));
            wr.WriteElementString("data", "VideoOS.html");
            wr.WriteStartElement("launch");
            wr.WriteElementString("instance", itemNode.ItemKind.ToString());
            wr.WriteElementString("assemblyfilename", "VideoOS.Administration.Addin.dll");
            // Kinds that allow items launch the single-config control, and kinds with
            // ItemsAllowed.None launch UserControlPlatform.
            if (itemNode.ItemsAllowed != ItemsAllowed.None)
            {
                wr.WriteElementString("classname", "VideoOS.Administration.AddIn.PlatformAddIn.UserControlPlatformSingleConfig");
            }
            else
            {
                wr.WriteElementString("classname", "VideoOS.Administration.AddIn.UserControlPlatform");
            }
            wr.WriteEndElement();   // "launch"

            List<ItemNode> childNodes = itemNode.ItemNodes;
            if (childNodes != null)
            {
                foreach (ItemNode childItemNode in childNodes)
                {
                    // Children are attributed to the same plug-in as their parent, so their ids
                    // use that plug-in's id.
                    BuildTreeEntry(childItemNode, imageList, wr, pluginDefinition);
                }
            }
            wr.WriteEndElement();   // "entry"
        }
    }
}
