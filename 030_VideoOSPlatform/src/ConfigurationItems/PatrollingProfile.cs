using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PatrollingProfile configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PatrollingProfile : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfile"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="patrollingProfile">The patrolling profile.</param>
        public PatrollingProfile(ServerId serverId, ConfigurationItem patrollingProfile) : base (serverId, patrollingProfile)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfile"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PatrollingProfile (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfile"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PatrollingProfile (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets the patrolling entry child items.
        /// </summary>
        /// <value>The patrolling entry child items.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PatrollingEntryChildItem> PatrollingEntryChildItems
        {
            get
            {
                // Get all sub items
                ConfigurationItem[] items = Wrapper.Children();

                List<PatrollingEntryChildItem> filteredItems = new List<PatrollingEntryChildItem>();
                foreach (ConfigurationItem item in items)
                {
                    // Only "PatrollingEntry" children are returned, in the order the server lists
                    // them, not sorted by Order.
                    if (item.ItemType == "PatrollingEntry")
                    {
                        // The parent wrapper is passed so the entry is tied to this profile when
                        // saved.
                        filteredItems.Add(new PatrollingEntryChildItem(ServerId, item, Wrapper));
                    }
                }
                return filteredItems;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [customize transitions].
        /// </summary>
        /// <value><c>true</c> if [customize transitions]; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool CustomizeTransitions
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("CustomizeTransitions");
                bool outValue = false;
                // Only text that bool.TryParse accepts (such as "True" or "false") counts;
                // anything else reads as false.
                if (bool.TryParse(propertyValue, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Stored as "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("CustomizeTransitions", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the init speed.
        /// </summary>
        /// <value>The init speed.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double InitSpeed
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("InitSpeed");
                double outValue = 0;
                // Invalid or missing speed reads as 0, the same as a real zero.
                if (double.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Invariant culture so the decimal separator is always a dot.
                Wrapper.SetPropertyValue("InitSpeed", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the init transition time.
        /// </summary>
        /// <value>The init transition time.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double InitTransitionTime
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("InitTransitionTime");
                double outValue = 0;
                // Unparsable values read as 0.
                if (double.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                Wrapper.SetPropertyValue("InitTransitionTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the end preset id values.
        /// </summary>
        /// <value>The end preset id values.</value>
        public Dictionary<string, string> EndPresetIdValues
        {
            get
            {
                // Allowed EndPresetId values as supplied by the server.
                return Wrapper.GetEnumValues("EndPresetId");
            }
        }

        /// <summary>
        /// Gets or sets the end preset id.
        /// </summary>
        /// <value>The end preset id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EndPresetId
        {
            get
            {
                return Wrapper.GetPropertyValue("EndPresetId");
            }
            set
            {
                // Stored as given; no check against EndPresetIdValues is made here.
                Wrapper.SetPropertyValue("EndPresetId", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the end speed.
        /// </summary>
        /// <value>The end speed.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double EndSpeed
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("EndSpeed");
                double outValue = 0;
                // Unparsable values read as 0.
                if (double.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                Wrapper.SetPropertyValue("EndSpeed", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the end transition time.
        /// </summary>
        /// <value>The end transition time.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double EndTransitionTime
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("EndTransitionTime");
                double outValue = 0;
                // Unparsable values read as 0.
                if (double.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                Wrapper.SetPropertyValue("EndTransitionTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Adds the PatrollingEntry.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="presetId">The preset id.</param>
        /// <param name="waitTime">The wait time.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddPatrollingEntry(int order, string presetId, double waitTime)
        {
            try
            {
                // First call gets the input wrapper; the second call below runs the method with
                // the values set on it.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddPatrollingEntry", null);
                // Numbers use the invariant culture so the server parses them the same on any
                // client locale.
                wrapper.SetProperty("Order", order.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("PresetId", presetId);
                wrapper.SetProperty("WaitTime", waitTime.ToString(CultureInfo.InvariantCulture));
                return new ServerTask(wrapper.ExecuteMethod("AddPatrollingEntry", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfile", "Unable to call method 'AddPatrollingEntry':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds the PatrollingEntry.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddPatrollingEntryServerTask AddPatrollingEntry()
        {
            try
            {
                // Returns a typed task whose inputs the caller sets before running it.
                return new AddPatrollingEntryServerTask(Wrapper.ExecuteMethod("AddPatrollingEntry", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfile", "Unable to call method 'AddPatrollingEntry':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the PatrollingEntry.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemovePatrollingEntry(string itemSelection)
        {
            try
            {
                // Fetch the inputs, set the selection, then execute with a second call.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemovePatrollingEntry", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrapper.ExecuteMethod("RemovePatrollingEntry", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfile", "Unable to call method 'RemovePatrollingEntry':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the PatrollingEntry.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemovePatrollingEntryServerTask RemovePatrollingEntry()
        {
            try
            {
                // Returns a typed task whose inputs the caller sets before running it.
                return new RemovePatrollingEntryServerTask(Wrapper.ExecuteMethod("RemovePatrollingEntry", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfile", "Unable to call method 'RemovePatrollingEntry':" + e.Message);
            }
            return null;
        }
    }
}
