using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Provides alarm configuration logic.
    /// </summary>
    public interface IAlarmConfigurationManager
    {
        /// <summary>
        /// Perform alarm definition enable action rule for client defined rule
        /// </summary>
        void PerformAlarmDefinitionEnableActions(Guid messageId, string sourceId, Guid sourceFqidKind);

        /// <summary>
        /// Checks if the given access control event triggers any alarms.
        /// </summary>
        /// <param name="serverGuid">The guid of the event server.</param>
        /// <param name="itemId">The id of the source item.</param>
        /// <param name="kind">The kind of the source item.</param>
        /// <param name="accessControlEvent">The access control event.</param>
        /// <returns>A list of the triggering alarms and if they are accepted or denied for this object.</returns>
        List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilterOnAccessControlEvent(Guid serverGuid, string itemId,
            Guid kind, AccessControlEvent accessControlEvent);

        /// <summary>
        /// Checks the if a certain event triggers any alarms.
        /// </summary>
        /// <param name="eventMessageId">The event message Id.</param>
        /// <param name="eventMessage">The event message.</param>
        /// <param name="serverGuid">The server guid.</param>
        /// <param name="itemId">The item Id.</param>
        /// <param name="kind">The item kind.</param>
        /// <param name="openingMsgId">The opening event message id.</param>
        /// <returns>A list of the alarm definitions triggered by the event and if the alarm is accepted or denied for this object.</returns>
        List<Tuple<ConfigAlarmDetail, bool>> CheckAlarmFilter(Guid eventMessageId, string eventMessage, Guid serverGuid, string itemId, Guid kind, Guid openingMsgId);

        /// <summary>
        /// Get all alarm definitions
        /// </summary>
        /// <returns></returns>
        ArrayList GetAlarmAll();

        /// <summary>
        /// Removes all alarm definitions referring to a basic user
        /// </summary>
        void RemoveBasicUserFromAlarmDefinition(string userWithDomain);

        /// <summary>
        /// Checks if an alarm definition conditions are met.
        /// </summary>
        /// <param name="cad">The alarm definition.</param>
        /// <param name="objectId">The Id of the object the alarm definition is called by.</param>
        /// <param name="serverGuid">The server Id.</param>
        /// <param name="kind">The kind of item the alarm definition is called by.</param>
        /// <returns>True if the alarm condition is met and can go through, else false.</returns>
        bool CheckAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid serverGuid, Guid kind);

        /// <summary>
        /// Checks if an alarm definition conditions are met, specialised for door related conditions.
        /// </summary>
        /// <param name="cad">The alarm definition.</param>
        /// <param name="objectId">The Id of the object the alarm definition is called by.</param>
        /// <param name="kind">The kind of item the alarm definition is called by.</param>
        /// <returns>True if the alarm condition is met and can go through, else false.</returns>
        bool CheckDoorAlarmDefinition(ConfigAlarmDetail cad, string objectId, Guid kind);
    }
}
