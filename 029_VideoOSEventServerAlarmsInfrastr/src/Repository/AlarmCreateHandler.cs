#nullable enable
using Microsoft.Extensions.Logging;
using System;
using System.Runtime.Serialization;
using System.Xml;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    public sealed class AlarmCreateHandler : IAlarmCreateHandler
    {
        /// the sql connection that exposes the necessary method to insert an alarm.
        private readonly XPathSqlConnection _xPathSqlConnection;

        public AlarmCreateHandler(ILogger logger)
        {
            _xPathSqlConnection = new XPathSqlConnection(logger);
        }

        /// <summary>
        /// Persists the specified information in the resource data store.
        /// </summary>
        /// <param name="alarm">The alarm.</param>
        /// <param name="baseEvent">The base event. (Note that the properties in base event must always have matching component in the alarm. To fulfill this requirement this parameter is alway created before sending to this method and should therefore never be null)</param>
        /// <returns>
        /// The signed alarm line.
        /// </returns>
        /// <exception cref="AlarmServiceFaultException">
        /// The alarm is invalid.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Unable to insert alarm in database
        /// or
        /// No alarm id was returned.
        /// </exception>
        public UpdatedAlarmLine Write(Alarm alarm, BaseEvent baseEvent)
        {
            // A missing header or a default timestamp is rejected before serialization so that no
            // incomplete row reaches the database.
            if (alarm == null || alarm.EventHeader == null || alarm.EventHeader.Timestamp == DateTime.MinValue)
            {
                throw new AlarmServiceFaultException("Invalid alarm - valid timestamp not added", AlarmFaultType.AlarmContent);
            }
            // The limit of 30000 keeps priority, state and category below the smallint maximum of
            // 32767; a value of 30001 is rejected.
            if (alarm.EventHeader.Priority > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - priority must be less than 30001", AlarmFaultType.AlarmContent);
            }

            if (alarm.State > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - state must be less than 30001", AlarmFaultType.AlarmContent);
            }

            if (alarm.Category > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - category must be less than 30001", AlarmFaultType.AlarmContent);
            }

            // The alarm is serialized with its data contract into an XML document because the
            // import call takes XML rather than typed values.
            var xml = new XmlDocument();
            using (var writer = xml.CreateNavigator().AppendChild())
            {
                new DataContractSerializer(typeof(Alarm)).WriteObject(writer, alarm);
            }
            // A successful import can still return no line, so success and a null line are checked
            // separately, and each case throws a different ArgumentException.
            var (success, alarmLine) = _xPathSqlConnection.TryImportXml(xml, baseEvent);
            if (!success)
            {
                throw new ArgumentException("Unable to insert alarm in database.");
            }

            if (alarmLine is null)
            {
                throw new ArgumentException("No alarm id was returned.");
            }

            return alarmLine;
        }
    }
}
