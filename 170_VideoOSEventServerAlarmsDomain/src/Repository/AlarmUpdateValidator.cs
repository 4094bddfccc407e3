/*
 * Checks alarm updates before they are applied. IsCloseReasonValidationNeeded decides from the
 * state change and the global reason-code setting whether closing rules apply at all.
 * ValidateCloseReasonAndComment then enforces the per-definition requirements against the
 * configured reason codes. ValidateReasonComment checks a comment's characters and length on its
 * own. Errors come back as a pair of the offending parameter name and a message, with the message
 * texts taken from AlarmUpdateValidationErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public class AlarmUpdateValidator : IAlarmUpdateValidator
    {
        /// <summary>
        /// Upper bound on comment length in characters, used by ValidateReasonComment: 4096
        /// characters pass and 4097 fail.
        /// </summary>
        public const int MaxReasonCommentLength = 4096;

        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmDefinitionsRepository _alarmDefitionsRepository;

        public AlarmUpdateValidator(
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmDefinitionsRepository alarmDefitionsRepository)
        {
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmDefitionsRepository = alarmDefitionsRepository;
        }

        public bool IsCloseReasonValidationNeeded(bool stateChanged, AlarmState newState)
        {
            // Only a transition into the closed state needs checking; a save without a state
            // change, or a move to any other state, skips validation.
            if (!stateChanged || newState.Id != VideoOS.Central.Util.Constants.StateClosed)
            {
                return false;
            }

            // Even when an alarm is being closed, the rules apply only while reason codes are
            // enabled in the alarm settings.
            if (!_alarmSettingsRepository.ReasonCodeEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns valid whenever the rule cannot be applied: there is no definition id, the
        /// repository returns no definition, or the definition does not require a reason. Otherwise
        /// the checks run in a fixed order and only the first failure is returned.
        /// </summary>
        public (bool IsValid, KeyValuePair<string, string>? ValidationError) ValidateCloseReasonAndComment(
            Guid? definitionId, string reasonForClosing, string comment)
        {
            if (definitionId is null)
            {
                return (true, null);
            }

            var alarmDef = _alarmDefitionsRepository.GetAlarmDefinition(definitionId.Value);

            if (alarmDef is null)
            {
                return (true, null);
            }

            if (!alarmDef.RequireReasonOnClose)
            {
                return (true, null);
            }

            KeyValuePair<string, string> Error(string fieldName, string message) =>
                new KeyValuePair<string, string>(fieldName, message);

            if (string.IsNullOrEmpty(reasonForClosing))
            {
                return (false, Error(nameof(reasonForClosing), AlarmUpdateValidationErrors.ReasonForClosingFieldRequired));
            }

            var reasons = _alarmSettingsRepository.GetReasons();
            // The reason must match a configured code exactly, including case, so "theft" does not
            // match a code "THEFT".
            if (!reasons.Any(r => StringComparer.Ordinal.Equals(r.Code, reasonForClosing)))
            {
                return (false, Error(nameof(reasonForClosing), AlarmUpdateValidationErrors.UnknownReasonForClosing));
            }

            // The comment is checked only after a valid reason is found, so a missing reason is
            // reported ahead of a missing comment. A comment is required only when the definition
            // asks for one.
            if (alarmDef.RequireCommentOnClose && string.IsNullOrEmpty(comment))
            {
                return (false, Error(nameof(comment), AlarmUpdateValidationErrors.CommentOnClosingFieldRequired));
            }

            return (true, null);
        }

        /// <summary>
        /// A null comment counts as valid. Otherwise control characters are rejected before the
        /// length is checked, so a long comment that also contains a control character reports the
        /// control-character error.
        /// </summary>
        public bool ValidateReasonComment(string comment, string parameterName, out KeyValuePair<string, string> validationError)
        {
            if (comment is not null)
            {
                // inspired by .NET NameValidator implementation
                if (comment.Any(c => char.IsControl(c) && c != '\r' && c != '\n' && c != '\t'))
                {
                    validationError = new KeyValuePair<string, string>(parameterName, "Comment cannot contain control characters.");
                    return false;
                }

                if (comment.Length > MaxReasonCommentLength)
                {
                    validationError = new KeyValuePair<string, string>(parameterName, $"Comment cannot be longer than {MaxReasonCommentLength} characters.");
                    return false;
                }
            }

            // On success the out error is the default pair, whose key and value are both null.
            validationError = default;
            return true;
        }
    }

    /// <summary>
    /// Message texts used as the values of the error pairs returned by the validator.
    /// </summary>
    public static class AlarmUpdateValidationErrors
    {
        public static readonly string UnknownReasonForClosing = "Unknown reason for closing";
        public static readonly string ReasonForClosingFieldNotAllowed = "The Reasons for Closing feature is not allowed.";
        public static readonly string ReasonForClosingFieldRequired = "The Reasons for Closing feature is required when closing alarm.";
        public static readonly string CommentOnClosingFieldRequired = "A comment must be given when closing alarm.";
    }
}
