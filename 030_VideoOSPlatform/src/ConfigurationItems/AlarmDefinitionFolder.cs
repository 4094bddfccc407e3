/*
 * Exposes a configuration server's alarm definition folder: it lists the folder's AlarmDefinition
 * children and starts the server-side AddAlarmDefinition and RemoveAlarmDefinition methods. Every
 * operation goes through the inherited Wrapper, and the method calls keep one order:
 * Wrapper.ExecuteMethod(name) returns an input wrapper, SetProperty is called once per argument,
 * then ExecuteMethod(name) runs on that input wrapper and its result is wrapped in a task object.
 * The parameterless constructor binds the folder to the master site's server and the path
 * "/AlarmDefinitionFolder". An ArgumentException from any of these calls is logged and becomes a
 * null return, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an AlarmDefinitionFolder Configuration Item Folder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AlarmDefinitionFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of an AlarmDefinitionFolder Configuration Item Folder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="alarmDefinitionFolder"></param>
        public AlarmDefinitionFolder(ServerId serverId, ConfigurationItem alarmDefinitionFolder) : base(serverId, alarmDefinitionFolder)
        { }
        /// <summary>
        /// Creates an instance of an AlarmDefinitionFolder Configuration Item Folder.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">Path to the ConfigurationItem</param>
        public AlarmDefinitionFolder(ServerId serverId, string path)
            : base(serverId, path)
        { }
        /// <summary>
        /// Creates an instance of an AlarmDefinitionFolder Configuration Item Folder.
        /// </summary>
        /// <param name="fqid">The FQID object representing this AlarmDefinitionFolder Configuration Item Folder</param>
        public AlarmDefinitionFolder(FQID fqid)
            : base(fqid)
        { }

        /// <summary>
        /// Creates an instance of an AlarmDefinitionFolder Configuration Item Folder.
        /// </summary>
        /// <remarks>
        /// Contains Configuration Items for  AlarmDefinition
        /// show Folders for Server setup  and Managementclient
        /// allow Find / Filter
        /// allows New Configuration Items
        /// </remarks>
        public AlarmDefinitionFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/AlarmDefinitionFolder")
        { }

        /// <summary>
        /// The Alarm Definitions
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<AlarmDefinition> AlarmDefinitions
        {
            // The getter rebuilds the list from the server's children on every access, so the
            // returned collection is a snapshot: adding to or removing from it changes nothing on
            // the server, and a later read may differ.
            get
            {
                // Children may hold items of other types besides alarm definitions, which is why
                // the loop below filters them.
                ConfigurationItem[] children = Wrapper.Children();

                List<AlarmDefinition> retList = new List<AlarmDefinition>();
                // If the folder has no children the loop does nothing and an empty list is
                // returned, not null.
                foreach (ConfigurationItem item in children)
                {
                    // The == comparison is ordinal and case-sensitive, so only an exact
                    // "AlarmDefinition" match is kept; a child typed "alarmdefinition" would be
                    // skipped.
                    if (item.ItemType == "AlarmDefinition")
                    {
                        // Each child is wrapped with this folder's ServerId, so every returned
                        // definition talks to the same server as the folder.
                        retList.Add(new AlarmDefinition(ServerId, item));
                    }
                }
                return retList;
            }
        }
        
        /// <summary>
        /// Call Method AddAlarmDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="eventTypeGroup"></param>
        /// <param name="eventType"></param>
        /// <param name="sourceList"></param>
        /// <param name="enableRule"></param>
        /// <param name="timeProfile"></param>
        /// <param name="enableEventList"></param>
        /// <param name="disableEventList"></param>
        /// <param name="managementTimeoutTime"></param>
        /// <param name="managementTimeoutEventList"></param>
        /// <param name="relatedCameraList"></param>
        /// <param name="mapType"></param>
        /// <param name="relatedMap"></param>
        /// <param name="owner"></param>
        /// <param name="priority"></param>
        /// <param name="category"></param>
        /// <param name="triggerEventlist"></param>
        /// <param name="assignableToAdmins"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAlarmDefinition(string name, string description, string eventTypeGroup, string eventType, string sourceList, string enableRule, string timeProfile, string enableEventList, string disableEventList, string managementTimeoutTime, string managementTimeoutEventList, string relatedCameraList, string mapType, string relatedMap, string owner, string priority, string category, string triggerEventlist, bool assignableToAdmins)
        {
            // Only ArgumentException is caught here; any other exception from the wrapper calls
            // reaches the caller.
            try
            {
                // The first ExecuteMethod call returns an input wrapper; the arguments are written
                // into it, not into the folder's own Wrapper.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("AddAlarmDefinition");
                // Properties are set by name, one per parameter, so each string here must match
                // the property name the server expects for AddAlarmDefinition.
                inputWrapper.SetProperty("Name", name);
                inputWrapper.SetProperty("Description", description);
                inputWrapper.SetProperty("EventTypeGroup", eventTypeGroup);
                inputWrapper.SetProperty("EventType", eventType);
                inputWrapper.SetProperty("SourceList", sourceList);
                inputWrapper.SetProperty("EnableRule", enableRule);
                inputWrapper.SetProperty("TimeProfile", timeProfile);
                inputWrapper.SetProperty("EnableEventList", enableEventList);
                inputWrapper.SetProperty("DisableEventList", disableEventList);
                inputWrapper.SetProperty("ManagementTimeoutTime", managementTimeoutTime);
                inputWrapper.SetProperty("ManagementTimeoutEventList", managementTimeoutEventList);
                inputWrapper.SetProperty("RelatedCameraList", relatedCameraList);
                inputWrapper.SetProperty("MapType", mapType);
                inputWrapper.SetProperty("RelatedMap", relatedMap);
                inputWrapper.SetProperty("Owner", owner);
                inputWrapper.SetProperty("Priority", priority);
                inputWrapper.SetProperty("Category", category);
                inputWrapper.SetProperty("TriggerEventlist", triggerEventlist);
                // The bool is sent as text through bool.ToString(), giving "True" or "False";
                // AlarmDefinition.AssignableToAdmins reads it back with Boolean.TryParse, which
                // accepts that form.
                inputWrapper.SetProperty("AssignableToAdmins", assignableToAdmins.ToString());

                // The second ExecuteMethod runs on the filled input wrapper under the same method
                // name; its result becomes the returned ServerTask.
                return new ServerTask(inputWrapper.ExecuteMethod("AddAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // The exception text is appended to a fixed prefix, so the log line names the
                // method that failed plus the message from the wrapper.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'AddAlarmDefinition':" + ex.Message);
            }
            // Reached only after the catch above; a null result means the call failed and was
            // logged.
            return null;
        }
        /// <summary>
        /// Call Method AddAlarmDefinition
        /// </summary>
        /// <returns>A AddAlarmDefinitionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddAlarmDefinitionServerTask AddAlarmDefinition()
        {
            // The try block guards only the ExecuteMethod call below; an ArgumentException there
            // yields null.
            try
            {
                // Unlike the parameterized overloads, this one stops after the first ExecuteMethod
                // call: no properties are set and the second call is not made, so the returned
                // AddAlarmDefinitionServerTask wraps that first wrapper as it stands.
                return new AddAlarmDefinitionServerTask(Wrapper.ExecuteMethod("AddAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // Same log format as the parameterized overload, so failures from either form
                // produce identical messages.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'AddAlarmDefinition':" + ex.Message);
            }
            // Null signals that the ArgumentException path was taken.
            return null;
        }
        /// <summary>
        /// Call Method RemoveAlarmDefinition
        /// </summary>
        /// <param name="itemSelection"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveAlarmDefinition(string itemSelection)
        {
            // Removal follows the same two-step pattern as adding, with a single input property.
            try
            {
                // The input wrapper for RemoveAlarmDefinition comes from the folder's Wrapper,
                // just as for adding.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("RemoveAlarmDefinition");
                // itemSelection is passed through unchanged; the code does not check it for null
                // or empty before sending it.
                inputWrapper.SetProperty("ItemSelection", itemSelection);

                // Executing on the filled input wrapper performs the removal request and wraps the
                // result in a ServerTask.
                return new ServerTask(inputWrapper.ExecuteMethod("RemoveAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // The log prefix names RemoveAlarmDefinition so it can be told apart from add
                // failures.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'RemoveAlarmDefinition':" + ex.Message);
            }
            // Null is returned only when an ArgumentException was caught.
            return null;
        }
        /// <summary>
        /// Call Method RemoveAlarmDefinition
        /// </summary>
        /// <returns>A RemoveAlarmDefinitionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveAlarmDefinitionServerTask RemoveAlarmDefinition()
        {
            // The parameterless remove overload mirrors the parameterless add: one ExecuteMethod
            // call and no inputs set.
            try
            {
                // The returned RemoveAlarmDefinitionServerTask wraps the wrapper from the first
                // call; the second ExecuteMethod step is not made here.
                return new RemoveAlarmDefinitionServerTask(Wrapper.ExecuteMethod("RemoveAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // Failures are logged under the folder's name with the exception message appended.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'RemoveAlarmDefinition':" + ex.Message);
            }
            // Null means the method could not be started.
            return null;
        }

        /// <summary>
        /// Call Method AddAlarmDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="eventTypeGroup"></param>
        /// <param name="eventType"></param>
        /// <param name="sourceList"></param>
        /// <param name="enableRule"></param>
        /// <param name="timeProfile"></param>
        /// <param name="enableEventList"></param>
        /// <param name="disableEventList"></param>
        /// <param name="managementTimeoutTime"></param>
        /// <param name="managementTimeoutEventList"></param>
        /// <param name="relatedCameraList"></param>
        /// <param name="relatedMap"></param>
        /// <param name="owner"></param>
        /// <param name="priority"></param>
        /// <param name="category"></param>
        /// <param name="triggerEventlist"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAlarmDefinition(string name, string description, string eventTypeGroup, string eventType, string sourceList, string enableRule, string timeProfile, string enableEventList, string disableEventList, string managementTimeoutTime, string managementTimeoutEventList, string relatedCameraList, string relatedMap, string owner, string priority, string category, string triggerEventlist)
        {
            // This overload takes 17 strings and sends neither MapType nor AssignableToAdmins;
            // those properties are left as the input wrapper provides them.
            try
            {
                // The input wrapper is obtained the same way as in the other add overloads.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("AddAlarmDefinition");
                inputWrapper.SetProperty("Name", name);
                inputWrapper.SetProperty("Description", description);
                inputWrapper.SetProperty("EventTypeGroup", eventTypeGroup);
                inputWrapper.SetProperty("EventType", eventType);
                inputWrapper.SetProperty("SourceList", sourceList);
                inputWrapper.SetProperty("EnableRule", enableRule);
                inputWrapper.SetProperty("TimeProfile", timeProfile);
                inputWrapper.SetProperty("EnableEventList", enableEventList);
                inputWrapper.SetProperty("DisableEventList", disableEventList);
                inputWrapper.SetProperty("ManagementTimeoutTime", managementTimeoutTime);
                inputWrapper.SetProperty("ManagementTimeoutEventList", managementTimeoutEventList);
                inputWrapper.SetProperty("RelatedCameraList", relatedCameraList);
                // RelatedMap follows RelatedCameraList directly here because there is no mapType
                // parameter in this overload.
                inputWrapper.SetProperty("RelatedMap", relatedMap);
                inputWrapper.SetProperty("Owner", owner);
                inputWrapper.SetProperty("Priority", priority);
                inputWrapper.SetProperty("Category", category);
                inputWrapper.SetProperty("TriggerEventlist", triggerEventlist);

                // The second ExecuteMethod on the input wrapper starts the add; the result is
                // wrapped in a ServerTask.
                return new ServerTask(inputWrapper.ExecuteMethod("AddAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // Logs with the same prefix as the other add overloads, so the log line alone does
                // not show which overload failed.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'AddAlarmDefinition':" + ex.Message);
            }
            // Null is returned when an ArgumentException was caught.
            return null;
        }
        /// <summary>
        /// Call Method AddAlarmDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="eventTypeGroup"></param>
        /// <param name="eventType"></param>
        /// <param name="sourceList"></param>
        /// <param name="enableRule"></param>
        /// <param name="timeProfile"></param>
        /// <param name="enableEventList"></param>
        /// <param name="disableEventList"></param>
        /// <param name="managementTimeoutTime"></param>
        /// <param name="managementTimeoutEventList"></param>
        /// <param name="relatedCameraList"></param>
        /// <param name="mapType"></param>
        /// <param name="relatedMap"></param>
        /// <param name="owner"></param>
        /// <param name="priority"></param>
        /// <param name="category"></param>
        /// <param name="triggerEventlist"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAlarmDefinition(string name, string description, string eventTypeGroup, string eventType, string sourceList, string enableRule, string timeProfile, string enableEventList, string disableEventList, string managementTimeoutTime, string managementTimeoutEventList, string relatedCameraList, string mapType, string relatedMap, string owner, string priority, string category, string triggerEventlist)
        {
            // This 18-string overload sets MapType but not AssignableToAdmins, sitting between the
            // 17-string and 19-argument forms.
            try
            {
                // The input wrapper is obtained from the folder's Wrapper as in the other add
                // overloads.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("AddAlarmDefinition");
                inputWrapper.SetProperty("Name", name);
                inputWrapper.SetProperty("Description", description);
                inputWrapper.SetProperty("EventTypeGroup", eventTypeGroup);
                inputWrapper.SetProperty("EventType", eventType);
                inputWrapper.SetProperty("SourceList", sourceList);
                inputWrapper.SetProperty("EnableRule", enableRule);
                inputWrapper.SetProperty("TimeProfile", timeProfile);
                inputWrapper.SetProperty("EnableEventList", enableEventList);
                inputWrapper.SetProperty("DisableEventList", disableEventList);
                inputWrapper.SetProperty("ManagementTimeoutTime", managementTimeoutTime);
                inputWrapper.SetProperty("ManagementTimeoutEventList", managementTimeoutEventList);
                inputWrapper.SetProperty("RelatedCameraList", relatedCameraList);
                // MapType is the one property this overload sends that the 17-string overload does
                // not.
                inputWrapper.SetProperty("MapType", mapType);
                inputWrapper.SetProperty("RelatedMap", relatedMap);
                inputWrapper.SetProperty("Owner", owner);
                inputWrapper.SetProperty("Priority", priority);
                inputWrapper.SetProperty("Category", category);
                // TriggerEventlist is the last property set here; AssignableToAdmins is not
                // written, unlike in the 19-argument overload.
                inputWrapper.SetProperty("TriggerEventlist", triggerEventlist);

                // The second ExecuteMethod call under the same name starts the add, and its result
                // becomes the ServerTask.
                return new ServerTask(inputWrapper.ExecuteMethod("AddAlarmDefinition"));
            }
            catch (System.ArgumentException ex)
            {
                // Only ArgumentException is logged; other exception types propagate to the caller.
                EnvironmentManager.Instance.Log(false, "AlarmDefinitionFolder", "Unable to call method 'AddAlarmDefinition':" + ex.Message);
            }
            // Null marks a failed call that was logged.
            return null;
        }
    }
}
