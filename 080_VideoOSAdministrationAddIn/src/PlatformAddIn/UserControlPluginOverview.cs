/*
 * Lists installed plugins in a three-column grid of name, version and manufacturer, and opens a
 * plugin's help when its row is double-clicked. SetHeaders defines the columns, and SetItems
 * clears the grid and refills it from the environment's plugin definitions, tagging each row with
 * its PluginDefinition. The double-click handler reads that tag back to find the plugin, so the
 * headers and the per-row values are kept in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Summary description for UserControlPluginOverview.
    /// </summary>
    internal partial class UserControlPluginOverview : UserControl
    {
        /// <summary>
        /// The constructor for the UserControlPluginOverview
        /// </summary>
        public UserControlPluginOverview()
        {
            InitializeComponent();
            // The handler is static; it finds the grid through the sender rather than through this
            // instance.
            PlatformGrid.DoubleClickEvent += PlatformGridDoubleClickHandler;
        }

        /// <summary>
        /// The Headdings of the UserControlPluginOverview
        /// </summary>
        internal void SetHeaders()
        {
            var headers = new List<object>
            {
                new GridHeader(DRARIVELResources.OverviewPluginName, typeof(string)),
                new GridHeader(DRARIVELResources.OverviewPluginVersion, typeof(string)),
                new GridHeader(DRARIVELResources.OverviewPluginCompany, typeof(string))
            };
            PlatformGrid.SetHeaders(headers);
        }

        /// <summary>
        /// The Method that fill the UserControlPluginOverview
        /// </summary>
        internal void SetItems()
        {
            try
            {
                SuspendLayout();

                PlatformGrid.Clear(false);

                foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    // A plugin gets a row only when it is not the event server plugin, is not
                    // hidden in the administration client, has at least one item node placed Top
                    // or Chart, and is not excluded from the about box.
                    if (pluginDefinition.Id != PlatformPluginLoad.EventServerId && pluginDefinition.AdminPlacementHint != AdminPlacementHint.Hidden)
                    {
                        if (pluginDefinition.ItemNodes != null && pluginDefinition.ItemNodes.Count > 0)
                        {
                            if (pluginDefinition.ItemNodes.Any(node => node.PlacementHint == PlacementHint.Top || node.PlacementHint == PlacementHint.Chart) && !pluginDefinition.ExcludeFromAboutBox)
                            {
                                object[] values = new object[3];
                                var name = pluginDefinition.Name;

                                // A plugin with a shared node lists its Top and Chart nodes after
                                // its name; for example, plugin P with such nodes A and B shows as
                                // "P - A, B".
                                if (pluginDefinition.SharedNodeId != Guid.Empty)
                                {
                                    name += " - " + string.Join(", ", pluginDefinition.ItemNodes
                                        .Where(n => n.PlacementHint == PlacementHint.Top || n.PlacementHint == PlacementHint.Chart)
                                        .Select(n => n.Name));
                                }

                                values[0] = new GridCell(name, true, false);
                                values[1] = new GridCell(pluginDefinition.VersionString, true, false);
                                values[2] = new GridCell(pluginDefinition.Manufacturer, true, false);
                                // The PluginDefinition is stored as the row tag, and
                                // PlatformGridDoubleClickHandler reads it back.
                                PlatformGrid.AddRow(values, pluginDefinition);
                            }
                        }
                    }
                }
                ResumeLayout();
            }
            catch (Exception ex)
            {
                // Errors go to the platform exception handler under the PluginOverviewPanel
                // context instead of reaching the caller.
                EnvironmentManager.Instance.ExceptionHandler("PluginOverviewPanel", ex);
            }
        }

        private static void PlatformGridDoubleClickHandler(object sender, RowColEventArgs rowColEventArgs)
        {
            try
            {
                // The as-cast turns a row whose tag is not a PluginDefinition into null, and
                // ShowHelp is then skipped.
                PluginDefinition pluginDefinition = ((UserControlSourceGrid)sender).GetTag(rowColEventArgs.Row) as PluginDefinition;
                pluginDefinition?.ShowHelp();
            }
            catch (Exception ex)
            {
                // Failures are only logged and are not shown to the user.
                EnvironmentManager.Instance.Log(true, "PlatformGridDoubleClickHandler", ex.Message, ex);
            }
        }
    }
}
