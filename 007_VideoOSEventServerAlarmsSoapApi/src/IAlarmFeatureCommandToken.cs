/*
 * Defines the SOAP contract for alarm commands: adding, reading and updating single alarms, bulk
 * updates by object, alarm line queries with or without a server-side session, and history and
 * message lookups. SessionMode.NotAllowed means WCF keeps no session between calls, so every
 * operation takes the token string as its first argument. The contract is published under the name
 * IAlarmCommandToken in its own XML namespace, and every operation declares AlarmServiceFault as
 * its typed fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Dto;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.SoapApi
{
    // REMEMBER to regenerate the client application whenever updating the operations/data contracts as
    // both client and server implementations of this contract must be equal

    [ServiceContract(Namespace = "http://videoos.net/2/CentralServerAlarmCommand", SessionMode = SessionMode.NotAllowed, Name = "IAlarmCommandToken")]
    public interface IAlarmFeatureCommandToken
        {
        #region manual methods

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void Add(string token, Alarm alarm);

        /// <summary>
        /// This remains an exposed operation on the contract; the Obsolete attribute only warns C#
        /// code that calls it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        [Obsolete("Do not use method. Use AddEvent instead")]
        void AddAsEvent(string token, Alarm alarm);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        Alarm Get(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        EventHeader GetHeader(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        SnapshotList GetSnapshots(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void AttachSnapshot(string token, Guid id, Snapshot snapshot);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void UpdateAlarmValues(string token, Guid id, KeyValuePair<string, string>[] updates);

        /// <summary>
        /// State and priority travel as plain ints, and the contract itself puts no range on either
        /// value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void UpdateAlarm(string token, Guid id, string text, int state, int priority, DateTime time, string assignedTo);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void Acknowledge(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void UpdateMultipleAlarms(string token, Guid objectId, int oldState, int newState, DateTime time, string assignedTo);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void AcknowledgeMultipleAlarms(string token, Guid objectId);

        #endregion

        #region alarm line methods

        /// <summary>
        /// Returns a Guid, and GetSessionAlarmLines and StopAlarmLineSession each take a session
        /// Guid, so the order of calls is start, then read lines with that Guid, then stop.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        Guid StartAlarmLineSession(string token, AlarmFilter filter);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        void StopAlarmLineSession(string token, Guid sessionId);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, Guid sessionId);

        /// <summary>
        /// Unlike the session calls, this takes the filter on every call and pages with from and
        /// maxCount, so nothing is held between requests.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        AlarmLine[] GetAlarmLines(string token, int from, int maxCount, AlarmFilter filter);


        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        AlarmLine[] GetAlarmsWithRelatedHardware(string token, int maxCount, AlarmSearchCriteria[] filter);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        Statistic[] GetStatistics(string token);
        #endregion

        #region Alarm History
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        AlarmHistory[] GetAlarmHistory(string token, Guid id);

        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        AlarmUpdate[] GetAlarmUpdateHistory(string token, Guid id);
        #endregion

        #region Alarm messages
        /// <summary>
        /// Takes only the token, so nothing narrows the returned strings to one alarm.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AlarmServiceFault))]
        string[] GetAlarmMessages(string token);
        #endregion
    }
}
