/*
 * Declares close-reason checks: first decide whether validation is needed for a state change, then
 * validate the reason and comment, yielding a flag plus an optional key-value error.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmUpdateValidator
    {
        bool IsCloseReasonValidationNeeded(bool stateChanged, AlarmState newState);
        (bool IsValid, KeyValuePair<string, string>? ValidationError) ValidateCloseReasonAndComment(
            Guid? definitionId, string reasonForClosing, string comment);
        /// <summary>
        /// Reports the error through an out parameter, unlike the tuple result of
        /// ValidateCloseReasonAndComment.
        /// </summary>
        bool ValidateReasonComment(string comment, string parameterName, out KeyValuePair<string, string> validationError);
    }
}
