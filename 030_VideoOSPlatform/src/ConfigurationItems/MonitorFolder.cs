/*
 * Wraps a configuration folder whose children include monitors. It lists those children as typed
 * objects and offers calls that add or remove a monitor through the inherited Wrapper. Each call
 * goes to Wrapper.ExecuteMethod by method name. The overloads with arguments take the wrapper that
 * first call returns, write each argument onto it as a string property, run the same method name
 * on it, and wrap the outcome in a ServerTask. The parameterless overloads stop after the first
 * call and hand that wrapper to a typed task object. In every call an ArgumentException is logged
 * and turns into a null return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class MonitorFolder : IConfigurationItem
    {
        public MonitorFolder(ServerId serverId, ConfigurationItem monitorFolder) : base(serverId, monitorFolder) {}

        public MonitorFolder(ServerId serverId, string path) : base(serverId, path) {}

        public MonitorFolder(FQID fqid) : base(fqid) {}

        /// <summary>
        /// The list is rebuilt on every read. Children() is queried afresh and a new Monitor is
        /// created for each child whose ItemType is exactly "Monitor". Other item types are
        /// skipped, and an empty folder gives an empty list rather than null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Monitor> Monitors
        {
            get
            {
                ConfigurationItem[] children = Wrapper.Children();
                List<Monitor> list = new List<Monitor>();
                foreach (ConfigurationItem item in children)
                {
                    if (item.ItemType == "Monitor")
                    {
                        list.Add(new Monitor(ServerId, item));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Needs two ExecuteMethod calls in this order. The first yields the wrapper that carries
        /// the arguments, and only the second, made on that wrapper after all nine properties are
        /// set, produces the ServerTask.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddMonitor(string name, string description, string aspectRatio, string emptyViewItems, string insertionMethod, double locationX, double locationY, double monitorSize, string noLayout)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddMonitor", null);

                wrapper.SetProperty("Name", name);

                wrapper.SetProperty("Description", description);

                wrapper.SetProperty("AspectRatio", aspectRatio);

                wrapper.SetProperty("EmptyViewItems", emptyViewItems);

                wrapper.SetProperty("InsertionMethod", insertionMethod);

                // Numbers are written with the invariant culture, so 1.5 becomes "1.5" and never
                // "1,5", whatever the local decimal separator is.
                wrapper.SetProperty("LocationX", locationX.ToString(CultureInfo.InvariantCulture));

                wrapper.SetProperty("LocationY", locationY.ToString(CultureInfo.InvariantCulture));

                wrapper.SetProperty("MonitorSize", monitorSize.ToString(CultureInfo.InvariantCulture));

                wrapper.SetProperty("NoLayout", noLayout);

                var result = wrapper.ExecuteMethod("AddMonitor", null);
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught, so any other exception from the wrapper
                // reaches the caller. This one is logged under "MonitorFolder" and the method
                // falls through to return null.
                EnvironmentManager.Instance.Log(false, "MonitorFolder", "Unable to call method 'AddMonitor':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Makes only the first ExecuteMethod call and returns its wrapper inside an
        /// AddMonitorServerTask. Unlike the overload above, it sets no arguments and makes no
        /// second call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddMonitorServerTask AddMonitor()
        {
            try
            {
                return new AddMonitorServerTask(Wrapper.ExecuteMethod("AddMonitor", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "MonitorFolder", "Unable to call method 'AddMonitor':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Same two-step pattern as the nine-argument AddMonitor, with a single "ItemSelection"
        /// argument passed through unchanged as a string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveMonitor(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveMonitor", null);

                wrapper.SetProperty("ItemSelection", itemSelection);

                var result = wrapper.ExecuteMethod("RemoveMonitor", null);
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "MonitorFolder", "Unable to call method 'RemoveMonitor':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the first-call wrapper as a RemoveMonitorServerTask without setting
        /// ItemSelection. An ArgumentException is logged and gives null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveMonitorServerTask RemoveMonitor()
        {
            try
            {
                return new RemoveMonitorServerTask(Wrapper.ExecuteMethod("RemoveMonitor", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "MonitorFolder", "Unable to call method 'RemoveMonitor':" + ex.Message);
            }
            return null;
        }
    }
}
