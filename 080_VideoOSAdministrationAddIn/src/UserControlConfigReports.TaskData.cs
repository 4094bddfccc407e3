/*
 * Holds the nested types the reports control uses to carry report jobs and read property values.
 * Each ReportTaskData subclass pairs a ConfigurationReport with a formatting culture and a UI
 * culture, plus one extra input: a target file name, an item node, or one named group of plugin
 * definitions. ReportPropertyBag turns a property's current value into text through the bag's
 * get-value event. OverallSecurity is a fixed list of twenty type-name strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Reflection.Emit;
using System.Runtime;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using VideoOS.Administration.Controls.PropertyGrid;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.License;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Control to export reports.
    /// </summary>
    public partial class UserControlConfigReports : VideoOS.Administration.Client.FrameworkUserControl
    {
        /// <summary>
        /// Task data for a report written to a file. The base name is left empty; the output target
        /// is carried only in FileName.
        /// </summary>
        private class SaveReportTaskData : ReportTaskData
        {
            public string FileName { get; private set; }

            public SaveReportTaskData(ConfigurationReport report, CultureInfo culture, CultureInfo uiCulture, string fileName)
                : base(report, culture, uiCulture, "")
            {
                FileName = fileName;
            }
        }

        /// <summary>
        /// Task data for a report built around one item node, with a caller-supplied name.
        /// </summary>
        private class DRARIVELNodeReportTaskData : ReportTaskData
        {
            public ItemNode ItemNode { get; private set; }

            public DRARIVELNodeReportTaskData(ConfigurationReport report, CultureInfo culture, CultureInfo uiCulture, string name, ItemNode itemNode)
                : base(report, culture, uiCulture, name)
            {
                ItemNode = itemNode;
            }
        }

        /// <summary>
        /// Task data for a report over a single plugin group: the key plus its collection, not a
        /// whole dictionary.
        /// </summary>
        private class DRARIVELPluginReportTaskData : ReportTaskData
        {
            public KeyValuePair<string, Collection<PluginDefinition>> PluginGroups { get; private set; }

            public DRARIVELPluginReportTaskData(ConfigurationReport report, CultureInfo culture, CultureInfo uiCulture, string name, KeyValuePair<string, Collection<PluginDefinition>> pluginGroups)
                : base(report, culture, uiCulture, name)
            {
                PluginGroups = pluginGroups;
            }
        }

        private class ReportPropertyBag : PropertyBag
        {
            /// <summary>
            /// Returns the value from a specified PropertySpecEventArgs object.
            /// </summary>
            /// <param name="ps"></param>
            /// <returns></returns>
            public string GetPropertyValue(PropertySpec ps)
            {
                //trigger GetValue
                PropertySpecEventArgs e = new PropertySpecEventArgs(ps, null);
                // The event args start with a null value, so e.Value is only set if a GetValue
                // handler fills it in.
                base.OnGetValue(e);
                // A null result is returned as an empty string, so callers never get null back.
                if (e.Value == null)
                    return string.Empty;

                return e.Value.ToString();
            }
        }

        /// <summary>
        /// Twenty type names, kept in this fixed order.
        /// </summary>
        private static readonly string[] OverallSecurity = { "ManagementServer", "RecordingServer", "FailoverServer", "Hardware", "Camera", "Microphone", "Speaker", "Metadata", "Input", "Output", "SmartWall", "Matrix", "ViewGroup", "UserDefinedEvent", "Rule", "Site", "SystemMonitor", "SaveSearch", "MetadataSearch", "LogServer" };
    }
}
