/*
 * Declares alarm settings: a reason-code switch, list columns, and three level-ranked lists of
 * states, categories and priorities. Each list can be created into, looked up by Guid, by level,
 * or by level and name, paged, updated and deleted from. Reasons are read and replaced as a whole
 * set.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmSettingsRepository
    {
        bool ReasonCodeEnabled { get; set; }
        AlarmListColumn[] ListColumns { get; set; }
        AlarmPriority[] Priorities { get; }
        AlarmState[] States { get; }
        AlarmCategory[] Categories { get; }

        AlarmState CreateState(string name, int level);
        AlarmState LookupState(Guid id);
        AlarmState LookupState(int level);
        AlarmState LookupState(int level, string name);
        /// <summary>
        /// Try variants exist only for states, and the bool result reports whether a state was
        /// found.
        /// </summary>
        bool TryLookupState(Guid id, out AlarmState state);
        bool TryLookupState(int level, out AlarmState state);
        AlarmState[] GetStates(int page, int size);
        /// <summary>
        /// level is nullable here and in UpdateCategory, so a caller may pass no level, whereas
        /// UpdatePriority always requires one.
        /// </summary>
        AlarmState UpdateState(Guid id, string name, int? level);
        bool DeleteState(Guid id);

        AlarmCategory CreateCategory(string name, int level);
        AlarmCategory LookupCategory(Guid id);
        AlarmCategory LookupCategory(int level);
        AlarmCategory LookupCategory(int level, string name);
        AlarmCategory[] GetCategories(int page, int size);
        AlarmCategory UpdateCategory(Guid id, string name, int? level);
        bool DeleteCategory(Guid id);

        AlarmPriority CreatePriority(string name, int level, bool loopSoundNotification, bool showDesktopNotifications);
        AlarmPriority LookupPriority(Guid id);
        AlarmPriority LookupPriority(int level);
        AlarmPriority LookupPriority(int level, string name);
        AlarmPriority[] GetPriorities(int page, int size);
        AlarmPriority UpdatePriority(Guid id, string name, int level, bool loopSoundNotifications, bool showDesktopNotifications);
        bool DeletePriority(Guid id);

        AlarmReason[] GetReasons();
        void SetReasons(IEnumerable<AlarmReason> reasons);
        /// <summary>
        /// Takes plain strings rather than the AlarmReason objects used by SetReasons.
        /// </summary>
        void UpdateReasonCodesLegacy(IEnumerable<string> reasonCodes);
    }
}
