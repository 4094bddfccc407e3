/*
 * Carries the outcome of processing an alarm update to event handlers: the alarm's id, the update
 * id and an error message, all fixed at construction and exposed read-only.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class AlarmProcessedArgs : EventArgs
    {
        #region Private fields

        Guid _alarmId;
        Guid _updateId;
        string _errorMessage;

        #endregion

        #region Constructor

        public AlarmProcessedArgs(Guid alarmId, Guid updateId, string errorMessage)
        {
            _alarmId = alarmId;
            // Stored as given; nothing here checks it for null.
            _errorMessage = errorMessage;
            _updateId = updateId;
        }
        #endregion

        #region public properties

        public Guid AlarmId
        {
            get { return _alarmId; }
        }

        public Guid UpdateId
        {
            get { return _updateId; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
        #endregion
    }
}
