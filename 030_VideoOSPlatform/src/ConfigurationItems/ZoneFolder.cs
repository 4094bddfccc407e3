/*
 * Works with the folder that holds zone items, which by default is /ZoneFolder on the master site.
 * Zones lists its children of type Zone. Adding or removing a zone takes two steps: ExecuteMethod
 * on the folder returns a parameter wrapper, its properties are filled in, and ExecuteMethod on
 * that wrapper starts the server task. The overloads with arguments do both steps; the
 * parameterless ones return AddZoneServerTask or RemoveZoneServerTask so callers fill in the
 * parameters themselves. An ArgumentException is logged and turns into a null result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ZoneFolder.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ZoneFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructs a new instance of ZoneFolder.
        /// </summary>
        public ZoneFolder(ServerId serverId, ConfigurationItem zoneFolder) : base(serverId, zoneFolder)
        {
        }

        /// <summary>
        /// Constructs a new instance of ZoneFolder.
        /// </summary>
        public ZoneFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructs a new instance of ZoneFolder.
        /// </summary>
        public ZoneFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Constructs a new instance of ZoneFolder.
        /// </summary>
        public ZoneFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, @"/ZoneFolder")
        {
        }

        /// <summary>
        /// Get the Collection of child items.
        /// </summary>
        public ICollection<Zone> Zones
        {
            get
            {
                // Children are fetched on every read and any non-Zone child is skipped. The list
                // is a new snapshot, so changing it adds or removes nothing on the server.
                var fqidItems = Wrapper.Children();
                var items = new List<Zone>();
                foreach (var item in fqidItems)
                    if (item.ItemType == @"Zone")
                        items.Add(new Zone(ServerId, item));
                return items;
            }
        }

        /// <summary>
        /// Method to add a server task.
        /// </summary>
        /// <returns><see cref="ServerTask"/>.</returns>
        public ServerTask AddZone(string name, string location, string customData)
        {
            try
            {
                // This first call yields the parameter wrapper for AddZone rather than the final
                // result; the properties are set on it before the second call.
                var paramWrapper = Wrapper.ExecuteMethod(@"AddZone", null);
                paramWrapper.SetProperty(@"Name", name);
                paramWrapper.SetProperty(@"Location", location);
                paramWrapper.SetProperty(@"CustomData", customData);
                // Running the method on the filled parameter wrapper gives the value wrapped into
                // the returned ServerTask.
                var fqid = paramWrapper.ExecuteMethod(@"AddZone", null);
                return new ServerTask(fqid);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught here; it is logged and the method returns null,
                // so callers must check for null. Any other exception propagates.
                EnvironmentManager.Instance.Log(false, @"ZoneFolder", @"Unable to call method 'AddZone':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Method to add a server task.
        /// </summary>
        public AddZoneServerTask AddZone()
        {
            try
            {
                var wrapper = Wrapper.ExecuteMethod(@"AddZone", null);
                // The wrapper is returned without being run; the caller sets Name, Location and
                // CustomData and then calls Execute on the task.
                return new AddZoneServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, @"ZoneFolder", @"Unable to call method 'AddZone':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Method to add a server task.
        /// </summary>
        /// <returns><see cref="ServerTask"/>.</returns>
        public ServerTask RemoveZone(string itemSelection)
        {
            try
            {
                var paramWrapper = Wrapper.ExecuteMethod(@"RemoveZone", null);
                // RemoveZoneServerTask.ItemSelectionValues lists the choices the wrapper reports
                // for this property.
                paramWrapper.SetProperty(@"ItemSelection", itemSelection);
                var fqid = paramWrapper.ExecuteMethod(@"RemoveZone", null);
                return new ServerTask(fqid);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, @"ZoneFolder", @"Unable to call method 'RemoveZone':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Method to add a server task.
        /// </summary>
        public RemoveZoneServerTask RemoveZone()
        {
            try
            {
                var wrapper = Wrapper.ExecuteMethod(@"RemoveZone", null);
                // Returned without running the method; the caller sets ItemSelection and then
                // calls Execute.
                return new RemoveZoneServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, @"ZoneFolder", @"Unable to call method 'RemoveZone':" + ex.Message);
            }
            return null;
        }
    }
}
