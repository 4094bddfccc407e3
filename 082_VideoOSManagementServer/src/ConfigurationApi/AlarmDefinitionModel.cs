/*
 * Implements IAlarmDefinitionModel as a thin pass-through. Each method forwards its arguments to
 * the AlarmDefinitionConfigurationManager singleton, DRARIVELFactory or Integration and returns
 * their result unchanged. Because the folder API depends only on the interface, it can be given a
 * different model implementation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.EventServer.Communication.ServerCommunicator;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A class for getting and updating all "AlarmDefinitions".
    /// Written mostly to make it easier/possible to verify the implementation.
    /// </summary>
    internal class AlarmDefinitionModel : IAlarmDefinitionModel
    {
        public void CheckAndInitializeDRARIVELFactory(IGeminiRequestContext requestContext)
        {
            // Forwards to the static factory check. The folder API calls this before reading
            // definitions or adding one.
            DRARIVELFactory.CheckAndInitialize(requestContext);
        }

        public AlarmDataSettings GetAlarmDataSettings(IGeminiRequestContext requestContext)
        {
            return AlarmDefinitionConfigurationManager.Instance.GetAlarmDataSettings(requestContext);
        }

        public List<EventTypeGroup> GetEventTypeGroups(IGeminiRequestContext requestContext)
        {
            // The extra arguments, null and false, are passed exactly as shown, so callers of this
            // interface cannot change them.
            return AlarmDefinitionConfigurationManager.Instance.GetEventTypeGroups(requestContext, null, false);
        }

        public List<EventType> GetEventTypes(IGeminiRequestContext requestContext, CultureInfo culture)
        {
            // The culture is forwarded as given. The folder API always passes the invariant
            // culture.
            return AlarmDefinitionConfigurationManager.Instance.GetEventTypes(requestContext, culture);
        }

        public Dictionary<string, MapUpdateData> GetMapList(IGeminiRequestContext requestContext)
        {
            return AlarmDefinitionConfigurationManager.Instance.GetMapList(requestContext);
        }

        public AlarmDefinition[] GetAlarmDefinitions(IGeminiRequestContext requestContext)
        {
            return AlarmDefinitionConfigurationManager.Instance.GetAlarmDefinitions(requestContext);
        }

        public AlarmDefinition GetAlarmDefinition(IGeminiRequestContext requestContext, Guid guid)
        {
            return AlarmDefinitionConfigurationManager.Instance.GetAlarmDefinition(requestContext, guid);
        }

        public AlarmDefinition CreateAlarmDefinition(IGeminiRequestContext requestContext, string name)
        {
            return AlarmDefinitionConfigurationManager.Instance.CreateAlarmDefinition(requestContext, name);
        }

        public void SaveAlarmDefinition(IGeminiRequestContext requestContext, AlarmDefinition alarmDefinition)
        {
            AlarmDefinitionConfigurationManager.Instance.SaveAlarmDefinition(requestContext, alarmDefinition);
        }

        /// <summary>
        /// Returns the manager's boolean result unchanged.
        /// </summary>
        public bool DeleteAlarmDefinition(IGeminiRequestContext requestContext, Guid guid)
        {
            return AlarmDefinitionConfigurationManager.Instance.DeleteAlarmDefinition(requestContext, guid);
        }

        /// <summary>
        /// Change notifications go through Integration rather than the configuration manager. The
        /// itemType, id, action and display name are forwarded exactly as given.
        /// </summary>
        public void FireConfigurationChanged(IGeminiRequestContext requestContext, string itemType, string id, EventAction action, string objectDisplayName)
        {
            Integration.FireConfigurationChanged(requestContext, itemType, id, action, objectDisplayName);
        }
    }
}
