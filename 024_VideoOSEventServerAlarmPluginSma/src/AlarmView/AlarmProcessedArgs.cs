using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// When an alarm is processed by the server, the server will call back when done.
    /// This class holds the result of the processing.
    /// </summary>
    public class AlarmProcessedArgs : EventArgs
    {
        /// <summary>
        /// Immutable result of a server callback. Going by the constructor's parameter name,
        /// errorMessage probably reports a failure, but nothing here checks or interprets it.
        /// </summary>
        private Guid _alarmId;

        private Guid _updateId;

        private string _errorMessage;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alarmId"></param>
        /// <param name="updateId"></param>
        /// <param name="errorMessage"></param>
        public AlarmProcessedArgs(Guid alarmId, Guid updateId, string errorMessage)
        {
            _alarmId = alarmId;
            _errorMessage = errorMessage;
            _updateId = updateId;
        }

        /// <summary>
        /// The alarm id
        /// </summary>
        public Guid AlarmId => _alarmId;

        /// <summary>
        /// the update id
        /// </summary>
        public Guid UpdateId => _updateId;

        /// <summary>
        /// error message
        /// </summary>
        public string ErrorMessage => _errorMessage;
    }
}
