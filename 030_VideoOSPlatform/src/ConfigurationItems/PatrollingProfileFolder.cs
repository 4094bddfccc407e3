using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PatrollingProfileFolder configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PatrollingProfileFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfileFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="patrollingProfileFolder">The patrolling profile folder.</param>
        public PatrollingProfileFolder(ServerId serverId, ConfigurationItem patrollingProfileFolder) : base (serverId, patrollingProfileFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfileFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PatrollingProfileFolder (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingProfileFolder"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PatrollingProfileFolder (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets the patrolling profiles.
        /// </summary>
        /// <value>The patrolling profiles.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PatrollingProfile> PatrollingProfiles
        {
            get
            {
                // Read fresh from the server on each access.
                ConfigurationItem[] items = Wrapper.Children();

                List<PatrollingProfile> filteredItems = new List<PatrollingProfile>();
                foreach (ConfigurationItem item in items)
                {
                    // Only "PatrollingProfile" children are returned; an empty folder gives an
                    // empty list.
                    if (item.ItemType == "PatrollingProfile")
                    {
                        filteredItems.Add(new PatrollingProfile(ServerId, item));
                    }
                }
                return filteredItems;
            }
        }

        /// <summary>
        /// Adds the PatrollingProfile.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="customizeTransitions">if set to <c>true</c> [customize transitions].</param>
        /// <param name="initSpeed">The init speed.</param>
        /// <param name="initTransitionTime">The init transition time.</param>
        /// <param name="endPresetId">The end preset id.</param>
        /// <param name="endSpeed">The end speed.</param>
        /// <param name="endTransitionTime">The end transition time.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddPatrollingProfile(string name, string description, bool customizeTransitions, double initSpeed, double initTransitionTime, string endPresetId, double endSpeed, double endTransitionTime)
        {
            try
            {
                // First call gets the input wrapper; all eight inputs are set on it before the
                // second call runs the method.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddPatrollingProfile", null);
                wrapper.SetProperty("Name", name);
                wrapper.SetProperty("Description", description);
                // Booleans go as "True" or "False"; doubles below use the invariant culture so
                // "0.5" is never written "0,5".
                wrapper.SetProperty("CustomizeTransitions", customizeTransitions.ToString());
                wrapper.SetProperty("InitSpeed", initSpeed.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("InitTransitionTime", initTransitionTime.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("EndPresetId", endPresetId);
                wrapper.SetProperty("EndSpeed", endSpeed.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("EndTransitionTime", endTransitionTime.ToString(CultureInfo.InvariantCulture));
                return new ServerTask(wrapper.ExecuteMethod("AddPatrollingProfile", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfileFolder", "Unable to call method 'AddPatrollingProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds the PatrollingProfile.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddPatrollingProfileServerTask AddPatrollingProfile()
        {
            try
            {
                // Returns a typed task whose inputs the caller sets before running it.
                return new AddPatrollingProfileServerTask(Wrapper.ExecuteMethod("AddPatrollingProfile", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfileFolder", "Unable to call method 'AddPatrollingProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the PatrollingProfile.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemovePatrollingProfile(string itemSelection)
        {
            try
            {
                // Fetch the inputs, set the selection, then execute with a second call.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemovePatrollingProfile", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrapper.ExecuteMethod("RemovePatrollingProfile", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfileFolder", "Unable to call method 'RemovePatrollingProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the PatrollingProfile.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemovePatrollingProfileServerTask RemovePatrollingProfile()
        {
            try
            {
                // Returns a typed task whose inputs the caller sets before running it.
                return new RemovePatrollingProfileServerTask(Wrapper.ExecuteMethod("RemovePatrollingProfile", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PatrollingProfileFolder", "Unable to call method 'RemovePatrollingProfile':" + e.Message);
            }
            return null;
        }
    }
}
