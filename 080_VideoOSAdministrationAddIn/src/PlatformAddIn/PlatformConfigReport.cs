/*
 * Builds configuration-report content for Management Client add-ins from the plugin definitions
 * that PluginManager returns. The public finders choose what to report: Options Dialog plugins,
 * item nodes whose item manager declares GetConfigurationReportProperties itself, and plugin
 * groups keyed by shared node id. The Add methods walk item-node trees, gather per-item property
 * dictionaries, and pass them through AddItemProperties. AddItemProperties picks a bullet list, a
 * standard column table or a key/value section table from the shape of the data. AddPluginRoles
 * renders role permissions as grids of boolean cells, one row per plugin or item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Provides helpers methods for add-ins making use of the configuration report framework.
    /// </summary>
    public static class PlatformConfigReport
    {
        /// <summary>
        /// Discovers all Options Dialog plugins on the machine.
        /// </summary>
        /// <returns>
        /// A collection of all installed Options Dialog plugins.
        /// </returns>
        public static Collection<ToolsOptionsDialogPlugin> FindOptionsDialogPlugins()
        {
            // Plugins are gathered from every plugin definition in load order, so the result is a
            // flat list across all definitions.
            Collection<ToolsOptionsDialogPlugin> optionsDialogPlugins = new Collection<ToolsOptionsDialogPlugin>();
            ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
            foreach (PluginDefinition pluginDefinition in pluginDefinitions)
            {
                List<ToolsOptionsDialogPlugin> tempPluginList = pluginDefinition.ToolsOptionsDialogPlugins;
                if (tempPluginList != null && tempPluginList.Count > 0)
                {
                    foreach (ToolsOptionsDialogPlugin plugin in tempPluginList)
                    {
                        // The License Plate Recognition plugin is skipped
                        if (plugin.Id == PlatformPluginLoad.LPROptionsDialogPluginId)
                            continue;
                        if (plugin != null)
                            optionsDialogPlugins.Add(plugin);
                    }
                }
            }

            return optionsDialogPlugins;
        }

        /// <summary>
        /// Discovers all <see cref="ItemNode"/>s with config report related item managers.
        /// </summary>
        /// <param name="placement">The item node placement hint.</param>
        /// <returns>
        /// A collection of all <see cref="ItemNode"/>s with config report related item managers
        /// and placement <paramref name="placement"/>.
        /// </returns>
        public static Collection<ItemNode> FindConfigReportItemNodes(PlacementHint placement)
        {
            // Matching nodes from every plugin definition are added to one shared collection by
            // the recursive private overload, in depth-first order.
            Collection<ItemNode> configReportItemNodes = new Collection<ItemNode>();
            ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
            foreach (PluginDefinition pluginDefinition in pluginDefinitions)
                FindConfigReportItemNodes(pluginDefinition.ItemNodes, placement, configReportItemNodes);

            return configReportItemNodes;
        }

        /// <summary>
        /// Adds a section to the report containing the properties for an Options Dialog plugin.
        /// </summary>
        /// <remarks>
        /// If the Options Dialog plugin does not implement the <see cref="ToolsOptionsDialogPlugin.GetConfigurationReportProperties(Guid)"/>
        /// and <see cref="ToolsOptionsDialogPlugin.GetConfigurationReportSections"/> functions,
        /// no information from this plugin will be added to the report.
        /// </remarks>
        /// <param name="report">The report that information should be added to.</param>
        /// <param name="optionsPlugin">The Options Dialog plugin that information should be added for.</param>
        public static void AddOptionsDialogPlugin(IConfigurationReport report, ToolsOptionsDialogPlugin optionsPlugin)
        {
            if (report == null)
                throw new ArgumentNullException("report");
            if (optionsPlugin == null)
                throw new ArgumentNullException("optionsPlugin");

            // A null section map means the plugin reports nothing, so not even the subsection
            // heading is written.
            Dictionary<Guid, string> configSections = optionsPlugin.GetConfigurationReportSections();
            if (configSections != null)
            {
                report.AddSubsection(optionsPlugin.Name, true);

                // Each section becomes a new Item that carries only the section's display name. It
                // serves as a row or section label in AddItemProperties, and the section Guid is
                // used only to fetch its properties.
                Dictionary<Item, Dictionary<string, string>> itemProps = new Dictionary<Item, Dictionary<string, string>>();
                foreach (KeyValuePair<Guid, string> section in configSections)
                {
                    Item item = new Item { Name = section.Value };
                    Dictionary<string, string> properties = optionsPlugin.GetConfigurationReportProperties(section.Key);
                    // Sections whose properties come back null are dropped. A section with an
                    // empty dictionary is still kept and counts as an item with no keys.
                    if (properties != null)
                        itemProps.Add(item, properties);
                }

                // Passing null for parents means no Parent column or parent grouping is produced.
                AddItemProperties(report, itemProps, null);
            }
        }

        /// <summary>
        /// Adds a section to the report containing information about the <see cref="ItemNode"/>s of
        /// a plugin definition. Also include all subnodes if their <see cref="ItemNode.PlacementHint"/>
        /// is <see cref="PlacementHint.Default"/> or <see cref="PlacementHint.DevicesDefaultItem"/>
        /// </summary>
        /// <param name="report">The report that information should be added to.</param>
        /// <param name="plugin">The plugin definition that information should be added for.</param>
        public static void AddPluginProperties(IConfigurationReport report, PluginDefinition plugin)
        {
            if (plugin == null)
                throw new ArgumentNullException("plugin");

            // The true flag limits the walk to nodes placed Default or DevicesDefaultItem. Each
            // such top-level node gets its own Heading1.
            AddPluginProperties(report, plugin.ItemNodes, null, true);
        }

        /// <summary>
        /// Adds a section to the report containing information about an <see cref="ItemNode"/>
        /// <param name="itemNode">The itemnode</param>
        /// </summary>
        public static void AddItemNodeProperties(ConfigurationReport report, ItemNode itemNode)
        {
            // Passing false disables the placement filter for this node and all its descendants,
            // and it also suppresses every Heading1 inside the tree. The caller is expected to
            // supply any heading.
            AddPluginProperties(report, new Collection<ItemNode> { itemNode }, null, false);
        }

        /// <summary>
        /// Discovers all <see cref="PluginDefinition"/>s and groups them by <see cref="PluginDefinition.SharedNodeId"/> if
        /// available else <see cref="PluginDefinition.Id"/>.
        /// The result is a mapping between a unique name and a collection of <see cref="PluginDefinition"/>s. The unique
        /// name is discovered as first of the following:
        /// <list type="bullet">
        /// <item>the name of the first <see cref="PluginDefinition"/> with a non-null <see cref="PluginDefinition.Icon"/>
        /// and non-empty <see cref="PluginDefinition.Name"/></item>
        /// <item>a unique name postfixed with '#'</item>
        /// </list>
        /// </summary>
        /// <returns>
        /// A mapping between a a unique name and a collection of <see cref="PluginDefinition"/>s.
        /// </returns>
        public static Dictionary<string, Collection<PluginDefinition>> FindPluginGroups()
        {
            // The first pass buckets definitions by group id. The second pass gives each bucket a
            // display name that is unique within the result.
            Dictionary<Guid, Collection<PluginDefinition>> temp = new Dictionary<Guid, Collection<PluginDefinition>>();

            ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
            foreach (PluginDefinition pluginDefinition in pluginDefinitions)
            {
                if (!(pluginDefinition is PluginDefinition))
                    continue;
                // Hidden plugins, and plugins with no Default or DevicesDefaultItem node whose
                // manager declares GetConfigurationReportProperties, never form a group.
                if (pluginDefinition.AdminPlacementHint == AdminPlacementHint.Hidden || !HasConfigReportItemManager(pluginDefinition.ItemNodes))
                    continue;

                // Definitions that share a SharedNodeId fall into one group. Without one, a
                // definition is grouped alone under its own Id.
                Guid id = (pluginDefinition.SharedNodeId != Guid.Empty ? pluginDefinition.SharedNodeId : pluginDefinition.Id);

                Collection<PluginDefinition> groupPlugins;
                if (!temp.TryGetValue(id, out groupPlugins))
                {
                    groupPlugins = new Collection<PluginDefinition>();
                    temp.Add(id, groupPlugins);
                }

                groupPlugins.Add(pluginDefinition);
            }

            Dictionary<string, Collection<PluginDefinition>> groups = new Dictionary<string, Collection<PluginDefinition>>();
            foreach (Collection<PluginDefinition> group in temp.Values)
            {
                // The resource name for an unknown plugin is the fallback when no member has both
                // an icon and a non-empty name.
                string name = ConfigReportResources.DrarivelUnkownName;

                foreach (PluginDefinition plugin in group)
                {
                    // Members are checked in insertion order, so the first qualifying definition
                    // gives its name to the whole group.
                    if (plugin.Icon != null && !string.IsNullOrEmpty(plugin.Name))
                    {
                        name = plugin.Name;
                        break;
                    }
                }

                // Ensure that the group has a unique name
                while (groups.ContainsKey(name))
                    name += "#";

                groups.Add(name, group);
            }

            return groups;
        }

        /// <summary>
        /// Adds information to the report about the permitted security actions for a plugin.
        /// </summary>
        /// <param name="report">The report that information should be added to.</param>
        /// <param name="plugin">The plugin definition that information should be added for.</param>
        /// <param name="roleId">The identifier of the role that information should be added for.</param>
        public static void AddPluginRoles(IConfigurationReport report, PluginDefinition plugin, Guid roleId)
        {
            if (report == null)
                throw new ArgumentNullException("report");
            if (plugin == null)
                throw new ArgumentNullException("plugin");

            // The first part reports plugin-level security actions. The second part reports
            // per-item permissions for every item node that defines its own actions.
            List<SecurityAction> securityActions = DRARIVELSecurityActionHelper.GetSecurityActions(plugin);

            // Heading1 is written lazily at most once. It appears only if some table with rows
            // follows, so a role with no permissions leaves no trace of the plugin.
            bool heading1Added = false;
            if (securityActions != null && securityActions.Count > 0)
            {
                List<string> permittedActions = SecurityAccess.GetPermittedActionList(roleId.ToString(), plugin);
                // The plugin-level table has exactly one row, named after the plugin, and is
                // written only if the role has at least one permitted action.
                if (permittedActions.Count > 0)
                {
                    report.AddHeading1(plugin.Name);
                    heading1Added = true;
                    StandardTable table = CreateRoleTable(securityActions);
                    AddItemToRoleTable(table, plugin.Name, securityActions, permittedActions);
                    report.AddTable(table);
                }
            }

            // Nodes are collected recursively, so item nodes nested at any depth that carry
            // security actions are covered too.
            List<ItemNode> authorizationNodes = AuthorizationNodes(plugin.ItemNodes);
            if (authorizationNodes.Count > 0)
            {
                foreach (ItemNode itemNode in authorizationNodes)
                {
                    List<Item> items = itemNode.ItemManager != null ? itemNode.ItemManager.GetItems() : null;
                    if (items != null && items.Count > 0)
                    {
                        List<Item> displayedItems = new List<Item>(items);
                        // Items are sorted on a copy with an alphanumeric comparer, so "Cam 2"
                        // comes before "Cam 10", and the manager's own list is not reordered.
                        displayedItems.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
                        // Each node uses its own action set, which replaces the plugin-level list
                        // for column layout and cell values.
                        securityActions = itemNode.SecurityActions;

                        StandardTable table = CreateRoleTable(securityActions);
                        foreach (Item item in displayedItems)
                        {
                            List<string> permittedActions = SecurityAccess.GetPermittedActionList(roleId.ToString(), item);
                            if (permittedActions.Count > 0)
                                AddItemToRoleTable(table, item.Name, securityActions, permittedActions);
                        }

                        if (table.RowCount > 0)
                        {
                            if (!heading1Added)
                            {
                                report.AddHeading1(plugin.Name);
                                heading1Added = true;
                            }

                            // Each node table sits under a Heading2 with the node's plural name,
                            // beneath the shared plugin Heading1.
                            report.AddHeading2(itemNode.NameMultiple);
                            report.AddTable(table);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one section per tab plugin registered for the item's kind that reports itself as
        /// visible for this item.
        /// </summary>
        internal static void AddTabPluginInformation(IConfigurationReport report, Item item)
        {
            // loop through all tab plugins
            foreach (TabPlugin tabPlugin in ((XPCOEnvironmentManager)EnvironmentManager.Instance).TabPlugins().Where(tp => tp.AssociatedKind == item.FQID.Kind && tp.IsVisible(item)))
            {
                PluginDefinition tabPluginDef = ((XPCOEnvironmentManager)EnvironmentManager.Instance).GetPluginDefinitionForTabPlugin(tabPlugin.Id);
                // The heading is "<plugin definition name> - <tab name>". If no definition is
                // found, the left side is empty, giving " - Tab".
                report.AddHeading1((tabPluginDef?.Name ?? string.Empty) + " - " + tabPlugin.Name);
                Dictionary<string, string> configurationReportProperties = tabPlugin.GetConfigurationReportProperties(item);
                // A null or empty property map produces the "no items defined" text, so each
                // visible tab plugin always gets some body under its heading.
                if (configurationReportProperties?.Any() == true)
                {
                    AddItemProperties_KeyValueTable(report, configurationReportProperties);
                }
                else
                {
                    report.AddText(ConfigReportResources.DrarivelNoItemsDefined);
                }
            }
        }

        /// <summary>
        /// Column 0 holds the item name and each following column holds one security action, in
        /// list order. The width arrays are relative weights.
        /// </summary>
        private static StandardTable CreateRoleTable(List<SecurityAction> securityActions)
        {
            StandardTable table = new StandardTable
            {
                RepeatHeader = true
            };
            // More than four actions switches to slanted headers. For five actions the widths are
            // [5,1,1,1,1,3]: a wide name column, narrow action columns, and a wider last column
            // with room for its slanted label.
            if (securityActions.Count > 4)
            {
                // rotate security action names
                int[] columnWidths = new int[securityActions.Count + 1];
                string[] headers = new string[securityActions.Count + 1];
                headers[0] = ConfigReportResources.NameHeader;
                columnWidths[0] = 5;
                for (int index = 1; index < securityActions.Count + 1; index++)
                {
                    headers[index] = securityActions[index - 1].DisplayName;
                    if (index < securityActions.Count)
                        columnWidths[index] = 1;
                    else
                        columnWidths[index] = 3; // extra space for last column
                }

                table.HeaderAngle = -60;
                table.SetHeaders(headers);
                table.SetColumnWidths(columnWidths);
            }
            else
            {
                // Four or fewer actions keep horizontal headers with widths such as [2,1,1,1,1].
                // Zero actions gives a table with only the name column.
                int[] columnWidths = new int[securityActions.Count + 1];
                string[] headers = new string[securityActions.Count + 1];
                headers[0] = ConfigReportResources.NameHeader;
                columnWidths[0] = 2;
                for (int index = 1; index < securityActions.Count + 1; index++)
                {
                    headers[index] = securityActions[index - 1].DisplayName;
                    columnWidths[index] = 1;
                }

                table.HeaderAngle = 0;
                table.SetHeaders(headers);
                table.SetColumnWidths(columnWidths);
            }

            return table;
        }

        private static void AddItemToRoleTable(StandardTable table, string itemName, List<SecurityAction> securityActions, List<string> permittedActions)
        {
            // The row length matches the header count from CreateRoleTable, provided both receive
            // the same action list.
            string[] rowData = new string[securityActions.Count + 1];
            rowData[0] = itemName;
            for (int index = 1; index < securityActions.Count + 1; index++)
            {
                // A cell is true when the action's ActionId is in the role's permitted list.
                // Matching is by exact string through List.Contains.
                bool isTrue = permittedActions.Contains(securityActions[index - 1].ActionId);
                rowData[index] = UserControlConfigReports.GetBoolString(isTrue);
            }

            table.AddRow(rowData);
        }

        private static List<ItemNode> AuthorizationNodes(List<ItemNode> itemNodes)
        {
            // The walk is depth-first pre-order. Children are always visited, even when their
            // parent has no security actions, so a qualifying grandchild under a plain node is
            // still found.
            List<ItemNode> retNodes = new List<ItemNode>();
            if (itemNodes != null)
            {
                foreach (ItemNode node in itemNodes)
                {
                    if (node.SecurityActions != null && node.SecurityActions.Count > 0)
                        retNodes.Add(node);
                    retNodes.AddRange(AuthorizationNodes(node.ItemNodes));
                }
            }

            return retNodes;
        }

        private static void FindConfigReportItemNodes(List<ItemNode> itemNodes, PlacementHint placement, Collection<ItemNode> foundNodes)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    // Only nodes with the requested placement and an item manager are candidates.
                    // Recursion below still happens for every node, whatever its placement.
                    if (itemNode.PlacementHint == placement && itemNode.ItemManager != null)
                    {
                        Type type = itemNode.ItemManager.GetType();
                        // This reflection check counts only a manager whose runtime type itself
                        // declares GetConfigurationReportProperties. A manager that merely
                        // inherits the method, even an override from an intermediate base class,
                        // is not counted.
                        if (type.GetMethod("GetConfigurationReportProperties").DeclaringType == type)
                            foundNodes.Add(itemNode);
                    }

                    FindConfigReportItemNodes(itemNode.ItemNodes, placement, foundNodes);
                }
            }
        }

        private static void AddPluginProperties(IConfigurationReport report, ICollection<ItemNode> itemNodes, ItemNode parentNode, bool defaultNode)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    // With defaultNode true, a node that fails the placement filter is skipped
                    // together with its whole subtree. With false, every non-null node is visited.
                    if (itemNode != null && (!defaultNode || itemNode.PlacementHint == PlacementHint.Default || itemNode.PlacementHint == PlacementHint.DevicesDefaultItem))
                    {
                        // skipHeading1 is the inverse of defaultNode, so top-level headings appear
                        // only in the filtered plugin-wide walk.
                        AddItemNodeProperties(report, itemNode, parentNode, !defaultNode);
                        // The current node becomes parentNode for its children, so a nested Many
                        // node lists its items per parent item.
                        AddPluginProperties(report, itemNode.ItemNodes, itemNode, defaultNode);
                    }
                }
            }
        }

        private static void AddItemNodeProperties(IConfigurationReport report, ItemNode itemNode, ItemNode parentNode, bool skipHeading1)
        {
            if (itemNode.ItemManager != null)
            {
                // Three cases: Many under no parent manager lists all items, Many under a parent
                // manager lists children per parent item, and any other ItemsAllowed reports one
                // property set.
                if (itemNode.ItemsAllowed == ItemsAllowed.Many)
                {
                    // With no parent manager, the node's own GetItems() gives the full list, and a
                    // Heading1 is written before the content is known.
                    if (parentNode == null || parentNode.ItemManager == null)
                    {
                        if (!skipHeading1)
                            report.AddHeading1(itemNode.NameMultiple);

                        Dictionary<Item, Dictionary<string, string>> itemProps = new Dictionary<Item, Dictionary<string, string>>();
                        List<Item> items = itemNode.ItemManager.GetItems();
                        if (items != null && items.Count > 0)
                            GetItemProperties(itemNode.ItemManager, items, itemProps, report.ExcludePersonalData);

                        // An empty result still writes text under the heading, so the heading is
                        // never left with no body.
                        if (itemProps.Count > 0)
                            AddItemProperties(report, itemProps, null);
                        else
                            report.AddText(ConfigReportResources.DrarivelNoItemsDefined);
                    }
                    else
                    {
                        if (itemNode.ItemsAllowed == ItemsAllowed.Many)
                        {
                            List<Item> parentItems = parentNode.ItemManager.GetItems();
                            if (parentItems != null && parentItems.Count > 0)
                            {
                                Dictionary<Item, Dictionary<string, string>> itemProps = new Dictionary<Item, Dictionary<string, string>>();
                                Dictionary<Item, Item> parents = new Dictionary<Item, Item>();
                                foreach (Item parentItem in parentItems)
                                {
                                    // Children are fetched per parent item. The parents map
                                    // records each child's owner, which becomes the Parent column
                                    // or the bullet nesting.
                                    List<Item> childItems = itemNode.ItemManager.GetItems(parentItem);
                                    if (childItems != null && childItems.Count > 0)
                                    {
                                        foreach (Item childItem in childItems)
                                            parents.Add(childItem, parentItem);

                                        GetItemProperties(itemNode.ItemManager, childItems, itemProps, report.ExcludePersonalData);
                                    }
                                }

                                // Unlike the top-level case, a nested node with no reportable
                                // children writes nothing, not even its Heading2.
                                if (itemProps.Count > 0)
                                {
                                    report.AddHeading2(itemNode.NameMultiple);
                                    AddItemProperties(report, itemProps, parents);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Item item = null;
                    // For Single the first item returned is reported. For other ItemsAllowed
                    // values, or when no items exist, the manager is called with a null item.
                    if (itemNode.ItemsAllowed == ItemsAllowed.Single)
                    {
                        List<Item> items = itemNode.ItemManager.GetItems();
                        item = (items != null && items.Count > 0 ? items[0] : null);
                    }

                    Dictionary<string, string> itemProps = itemNode.ItemManager.GetConfigurationReportProperties(item);
                    // The Heading1 is added only after non-empty properties come back, so nodes
                    // with nothing to report leave no heading.
                    if (itemProps != null && itemProps.Count > 0)
                    {
                        if (!skipHeading1)
                            report.AddHeading1(itemNode.Name);

                        AddItemProperties_KeyValueTable(report, itemProps);
                    }
                }
            }
        }

        private static void AddItemProperties(IConfigurationReport report, Dictionary<Item, Dictionary<string, string>> itemProperties, Dictionary<Item, Item> parents)
        {
            // Check if all items at least contains the same keys.
            HashSet<string> uniqueKeys = new HashSet<string>();
            bool uniform = true;
            foreach(Dictionary<string, string> itemProps in itemProperties.Values)
            {
                int oldKeysCount = uniqueKeys.Count;
                foreach (string key in itemProps.Keys)
                    uniqueKeys.Add(key);

                if (oldKeysCount != 0 && uniqueKeys.Count != oldKeysCount)
                    uniform = false;
            }

            // If parent exists it will be added as a property
            int maxKeysCount = uniqueKeys.Count + (parents == null ? 0 : 1);

            // If there are no properties do not output a table.
            if (uniqueKeys.Count == 0) {
                if (parents != null)
                    AddItemProperties_BulletCollection(report, parents);
                else
                    AddItemProperties_BulletCollection(report, itemProperties.Keys);
                return;
            }

            // Insert parent property if it exists.
            if (parents != null)
            {
                foreach (KeyValuePair<Item, Dictionary<string, string>> itemProps in itemProperties)
                {
                    Item parent;
                    if (parents.TryGetValue(itemProps.Key, out parent))
                    {
                        // A key equal to the parent label without its trailing colon is renamed to
                        // the colon form and keeps its value. Otherwise the parent's name is
                        // added, unless the colon form is already present.
                        string key = ConfigReportResources.DrarivelParentProperty.TrimEnd(new char[] { ':' });
                        if (itemProps.Value.ContainsKey(key))
                        {
                            string value = itemProps.Value[key];
                            itemProps.Value.Remove(key);
                            itemProps.Value.Add(ConfigReportResources.DrarivelParentProperty, value);
                        }
                        else if (!itemProps.Value.ContainsKey(ConfigReportResources.DrarivelParentProperty))
                        {
                            itemProps.Value.Add(ConfigReportResources.DrarivelParentProperty, parent.Name);
                        }
                    }
                }
            }

            // Determine the table format.
            if (uniform && maxKeysCount <= 3) {
                AddItemProperties_StandardTable(report, itemProperties);
            }
            else {
                AddItemProperties_KeyValueSectionsTable(report, itemProperties);
            }

        }

        private static void AddItemProperties_KeyValueTable(IConfigurationReport report, Dictionary<string, string> properties)
        {
            KeyValueTable table = new KeyValueTable();
            // Widths 1:2 give the value column twice the key column's width.
            table.SetColumnWidths(new int[] { 1, 2 });

            foreach (KeyValuePair<string, string> propKey in properties)
            {
                string key = propKey.Key;
                // Keys are normalised to end with a colon, so "Port" and "Port:" both display as
                // "Port:".
                if (!key.EndsWith(":", StringComparison.CurrentCulture))
                    key += ":";

                table.AddRow(key, propKey.Value);
            }

            report.AddTable(table);
        }

        private static void AddItemProperties_KeyValueSectionsTable(IConfigurationReport report, Dictionary<Item, Dictionary<string, string>> itemProperties)
        {
            KeyValueSectionsTable table = new KeyValueSectionsTable();
            // The three width weights 1:1:2 apply to the section table. Items are sorted
            // alphanumerically by name, and each starts a new section.
            table.SetColumnWidths(new int[] { 1, 1, 2 });

            List<Item> items = new List<Item>(itemProperties.Keys);
            items.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
            foreach (Item item in items)
            {
                Dictionary<string, string> properties = itemProperties[item];

                table.AddSection(item.Name);
                // The parent row is written first in each section. The check below skips the same
                // key when the property loop reaches it.
                if (properties.ContainsKey(ConfigReportResources.DrarivelParentProperty))
                    table.AddRow(ConfigReportResources.DrarivelParentProperty, properties[ConfigReportResources.DrarivelParentProperty]);

                foreach (KeyValuePair<string, string> propKey in properties)
                {
                    string key = propKey.Key;
                    if (!key.EndsWith(":", StringComparison.CurrentCulture))
                        key += ":";

                    // The comparison uses the colon-normalised key, so a key that matches the
                    // parent label after a colon is appended is not written twice.
                    if (key != ConfigReportResources.DrarivelParentProperty)
                        table.AddRow(key, propKey.Value);
                }
            }

            report.AddTable(table);
        }

        private static void AddItemProperties_StandardTable(IConfigurationReport report, Dictionary<Item, Dictionary<string, string>> itemProperties)
        {
            if (itemProperties.Count > 0)
            {
                StandardTable table = new StandardTable();

                List<string> headers = null;
                List<string> propKeys = null;

                // Columns are taken from the first item in sorted order. Later items fill those
                // columns by key, and any key the first item lacks is dropped.
                List<Item> items = new List<Item>(itemProperties.Keys);
                items.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
                foreach (Item item in items)
                {
                    Dictionary<string, string> properties = itemProperties[item];

                    if (headers == null)
                    {
                        headers = new List<string>();
                        propKeys = new List<string>(properties.Keys);

                        headers.Add(ConfigReportResources.NameHeader);
                        // When present, the Parent column is moved to sit right after Name, and
                        // propKeys is reordered the same way so that cells line up with headers.
                        if (properties.ContainsKey(ConfigReportResources.DrarivelParentProperty))
                        {
                            headers.Add(ConfigReportResources.DrarivelParentProperty.TrimEnd(new char[] { ':' }));
                            propKeys.Remove(ConfigReportResources.DrarivelParentProperty);
                            propKeys.Insert(0, ConfigReportResources.DrarivelParentProperty);
                        }

                        foreach (string key in propKeys)
                        {
                            if (key != ConfigReportResources.DrarivelParentProperty)
                                headers.Add(key.TrimEnd(new char[] { ':' }));
                        }

                        table.SetHeaders(headers.ToArray());
                    }

                    // The row has one slot for Name plus one per entry in propKeys, which matches
                    // the header count built above.
                    string[] itemRow = new string[headers.Count];
                    int index = 0;
                    itemRow[index++] = item.Name;
                    foreach (string key in propKeys)
                    {
                        string value;
                        if (properties.TryGetValue(key, out value))
                            itemRow[index++] = value;
                        else
                            itemRow[index++] = string.Empty;
                    }

                    table.AddRow(itemRow);
                }

                report.AddTable(table);
            }
        }

        private static void AddItemProperties_BulletCollection(IConfigurationReport report, Dictionary<Item, Item> parents)
        {
            BulletCollection bulletCollection = new BulletCollection();

            List<Item> parentValues = new List<Item>(parents.Values);
            parentValues.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));

            // Several children can share one parent Item. This map gives each distinct parent a
            // single top-level bullet.
            Dictionary<Item, Bullet> parentBullets = new Dictionary<Item, Bullet>();
            foreach (Item parent in parentValues)
            {
                if (!parentBullets.ContainsKey(parent))
                {
                    Bullet bullet = new Bullet(parent.Name);
                    bulletCollection.Add(bullet);
                    parentBullets.Add(parent, bullet);
                }
            }

            List<Item> parentKeys = new List<Item>(parents.Keys);
            parentKeys.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
            // Children are sorted by name before being attached, so each parent's sub-bullets come
            // out in alphanumeric order.
            foreach (Item child in parentKeys)
            {
                Item parent = parents[child];
                parentBullets[parent].Bullets.Add(new Bullet(child.Name));
            }

            report.AddBulletCollection(bulletCollection);
        }

        private static void AddItemProperties_BulletCollection(IConfigurationReport report, ICollection<Item> items)
        {
            BulletCollection bulletCollection = new BulletCollection();

            List<Item> itemsList = new List<Item>(items);
            itemsList.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
            foreach (Item item in itemsList)
                bulletCollection.Add(new Bullet(item.Name));

            report.AddBulletCollection(bulletCollection);
        }

        private static void GetItemProperties(ItemManager itemManager, List<Item> items, Dictionary<Item, Dictionary<string, string>> itemProperties, bool excludePersonalData)
        {
            if (itemManager != null && items != null)
            {
                foreach (Item item in items)
                {
                    // The personal-data flag is set on the shared manager before every call, so
                    // the manager sees the current report's setting when building each item's
                    // properties.
                    itemManager.ExcludePersonalDataFromConfigReport = excludePersonalData;
                    Dictionary<string, string> properties = itemManager.GetConfigurationReportProperties(item);

                    // Null property maps are skipped, and the first map collected for an item is
                    // kept if the same item appears again.
                    if (properties != null && !itemProperties.ContainsKey(item))
                        itemProperties.Add(item, properties);
                }
            }
        }

        private static bool HasConfigReportItemManager(List<ItemNode> itemNodes)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    // Only Default and DevicesDefaultItem nodes are examined. A node with any
                    // other placement hides its whole subtree from this check.
                    if (itemNode != null && (itemNode.PlacementHint == PlacementHint.Default || itemNode.PlacementHint == PlacementHint.DevicesDefaultItem))
                    {
                        if (itemNode.ItemManager != null)
                        {
                            Type type = itemNode.ItemManager.GetType();
                            if (type.GetMethod("GetConfigurationReportProperties").DeclaringType == type)
                                return true;
                        }

                        // The search stops at the first match, whether on the node itself or
                        // anywhere beneath it, and returns true right away.
                        if (HasConfigReportItemManager(itemNode.ItemNodes))
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
