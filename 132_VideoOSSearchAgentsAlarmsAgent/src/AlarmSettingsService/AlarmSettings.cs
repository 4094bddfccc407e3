using System;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService
{
    /// <summary>
    /// Holds the priorities, states and messages that one event server offers as alarm filter
    /// values. All three arrays are required, but an empty array is accepted. The arrays are stored
    /// as passed in, so later changes by the caller show through here.
    /// </summary>
    public class AlarmSettings
    {
        /// <summary>
        /// The alarm messages.
        /// </summary>
        public string[] AlarmMessages { get; }

        /// <summary>
        /// The alarm priorities settings.
        /// </summary>
        public AlarmPriority[] AlarmPriorities { get; }

        /// <summary>
        /// The alarm state settings.
        /// </summary>
        public AlarmState[] AlarmStates { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSettings"/> class.
        /// </summary>
        /// <param name="alarmPriorities">The alarm priority settings.</param>
        /// <param name="alarmStates">The alarm state settings.</param>
        /// <param name="alarmMessages">The alarm messages.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="alarmStates"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="alarmPriorities"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="alarmMessages"/> is <c>null</c>.</exception>
        public AlarmSettings(AlarmPriority[] alarmPriorities, AlarmState[] alarmStates, string[] alarmMessages)
        {
            // States are checked first, so when several arguments are null, the exception names
            // alarmStates.
            if (alarmStates == null)
            {
                throw new ArgumentNullException(nameof(alarmStates));
            }

            AlarmStates = alarmStates;

            if (alarmPriorities == null)
            {
                throw new ArgumentNullException(nameof(alarmPriorities));
            }

            AlarmPriorities = alarmPriorities;

            if (alarmMessages == null)
            {
                throw new ArgumentNullException(nameof(alarmMessages));
            }

            AlarmMessages = alarmMessages;
        }
    }
}
