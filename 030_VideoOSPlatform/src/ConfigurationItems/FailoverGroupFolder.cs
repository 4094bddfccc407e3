using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Class representing a <see cref="ConfigurationItem"/> for a FailoverGroupFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FailoverGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroupFolder"/> class to represent an instance of a FailoverGroupFolder on the <see cref="VideoOS.Platform.Messaging.Message.ServerIdCurrent"/> (usually the Recording Server).
        /// </summary>
        /// <param name="serverId">The server id, ususally server id to a recording server.</param>
        /// <param name="failoverGroupFolder">A Configuration item representing a FailoverGroupFolder.</param>
        public FailoverGroupFolder(ServerId serverId, ConfigurationItem failoverGroupFolder) : base(serverId, failoverGroupFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroupFolder"/> class to represent an instance of a FailoverGroupFolder on the <see cref="VideoOS.Platform.Messaging.Message.ServerIdCurrent"/> (usually the Recording Server).
        /// </summary>
        /// <param name="serverId">The server id, ususally server id to a recording server.</param>
        /// <param name="path">The path property for desired FailoverGroupFolder(s).</param>
        public FailoverGroupFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroupFolder"/> class to represent a Configuration item for a FailoverGroupFolder.
        /// </summary>
        /// <param name="fqid">The FQID of the item.</param>
        public FailoverGroupFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroupFolder"/> class to represent an instance of a FailoverGroupFolder.
        /// </summary>
        public FailoverGroupFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, @"/FailoverGroupFolder")
        {
        }

        /// <summary>
        /// Gets the collection of FailoverGroup.
        /// </summary>
        /// <value>The collection of FailoverGroup.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<FailoverGroup> FailoverGroups
        {
            get
            {
                // The children are re-read on each access. The returned list is a new snapshot,
                // and changing it does not affect the server.
                ConfigurationItem[] items = Wrapper.Children();
                List<FailoverGroup> res = new List<FailoverGroup>();
                foreach (ConfigurationItem item in items)
                {
                    // Children of other types, such as failover recorders, are skipped here and
                    // exposed by FailoverRecorders. The type string must match exactly, including
                    // case.
                    if (item.ItemType == "FailoverGroup")
                    {
                        res.Add(new FailoverGroup(ServerId, item));
                    }
                }
                // This list is empty, not null, when the folder has no groups.
                return res;
            }
        }

        /// <summary>
        /// Gets the collection of FailoverRecorder.
        /// </summary>
        /// <value>The collection of FailoverRecorder.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<FailoverRecorder> FailoverRecorders
        {
            get
            {
                // This reads the same child list as FailoverGroups, filtered on a different type
                // string.
                ConfigurationItem[] items = Wrapper.Children();
                List<FailoverRecorder> res = new List<FailoverRecorder>();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "FailoverRecorder")
                    {
                        res.Add(new FailoverRecorder(ServerId, item));
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Adds a FailoverGroup to this FailoverGroupFolder, with the requested properties.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="description">Description.</param>
        /// <returns>The <see cref="ServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddFailoverGroup(string name, string description)
        {
            // Only ArgumentException is caught. Communication or other failures propagate to the
            // caller.
            try
            {
                // This is a two-step call. The first ExecuteMethod returns an argument item
                // describing the method's inputs. The second call on that item, after the
                // properties are set, performs the operation. Skipping the first step leaves no
                // item to set properties on.
                ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("AddFailoverGroup");
                arg.SetProperty("Name", name);
                arg.SetProperty("Description", description);
                // The returned task tracks the server-side operation. A non-null return does not
                // mean the group was already created.
                return new ServerTask(arg.ExecuteMethod("AddFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                // The failure is logged without writing to the console. The method then returns
                // null, so callers must null-check.
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'AddFailoverGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds a new FailoverGroup to this FailoverGroupFolder, allowing the properties to be set on the returned <see cref="AddFailoverGroupServerTask"/>.
        /// </summary>
        /// <returns>The <see cref="AddFailoverGroupServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddFailoverGroupServerTask AddFailoverGroup()
        {
            try
            {
                // Only the first step runs here. The caller sets the properties on the returned
                // task and executes it. Nothing is added until that happens.
                return new AddFailoverGroupServerTask(Wrapper.ExecuteMethod("AddFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'AddFailoverGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the FailoverGroup in the requested element selection.
        /// </summary>
        /// <param name="itemSelection">ItemSelection.</param>
        /// <returns>The <see cref="ServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveFailoverGroup(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("RemoveFailoverGroup");
                // The selection string is passed through unchanged. Any validation happens on the
                // server.
                arg.SetProperty("ItemSelection", itemSelection);
                // The return of a task does not confirm the removal. The task's outcome must be
                // checked.
                return new ServerTask(arg.ExecuteMethod("RemoveFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'RemoveFailoverGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the FailoverGroup allowing the property to be set on the returned <see cref="RemoveFailoverGroupServerTask"/>.
        /// </summary>
        /// <returns>The <see cref="RemoveFailoverGroupServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveFailoverGroupServerTask RemoveFailoverGroup()
        {
            try
            {
                // The caller supplies the ItemSelection on the returned task before it executes.
                // Nothing is removed before that.
                return new RemoveFailoverGroupServerTask(Wrapper.ExecuteMethod("RemoveFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'RemoveFailoverGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Moves a FailoverGroup in the requested location of FailoverGroups within this FailoverGroupFolder
        /// </summary>
        /// <param name="failoverServer">FailoverServer.</param>
        /// <param name="failoverGroup">FailoverGroup.</param>
        /// <param name="position">Position.</param>
        /// <returns>The <see cref="ServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MoveFailoverGroup(string failoverServer, string failoverGroup, int position)
        {
            try
            {
                ConfigurationApiItemWrapper arg = Wrapper.ExecuteMethod("MoveFailoverGroup");
                // The property names must match the server's method arguments exactly. A
                // misspelled name is expected to surface as the ArgumentException logged below.
                arg.SetProperty("FailoverServer", failoverServer);
                arg.SetProperty("FailoverGroup", failoverGroup);
                // The invariant culture keeps the number free of culture-specific formatting, so
                // 1234 is always sent as "1234", and -1 as "-1". The position is not range-checked
                // here.
                arg.SetProperty("Position", position.ToString(CultureInfo.InvariantCulture));
                // The move is executed only after all three properties are set on the argument
                // item.
                return new ServerTask(arg.ExecuteMethod("MoveFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'MoveFailoverGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Moves a FailoverGroup allowing the properties to be set on the returned <see cref="MoveFailoverGroupServerTask"/>.
        /// </summary>
        /// <returns>The <see cref="MoveFailoverGroupServerTask"/> if successful, otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MoveFailoverGroupServerTask MoveFailoverGroup()
        {
            try
            {
                // The caller sets FailoverServer, FailoverGroup and Position on the returned task
                // before executing it.
                return new MoveFailoverGroupServerTask(Wrapper.ExecuteMethod("MoveFailoverGroup"));
            }
            catch (ArgumentException ex)
            {
                // As in the other methods, only ArgumentException is logged and turned into a null
                // return.
                EnvironmentManager.Instance.Log(writeToConsole: false, "FailoverGroupFolder", "Unable to call method 'MoveFailoverGroup':" + ex.Message);
            }
            return null;
        }
    }
}
