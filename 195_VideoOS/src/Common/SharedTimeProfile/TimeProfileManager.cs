using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Manages TimeProfiles
    /// </summary>
    public class TimeProfileManager : ITimeProfileEvaluation
    {
        /// <summary>
        /// Keyed by time profile id. Lookups, add, remove, clear and cache clearing lock on this
        /// instance.
        /// </summary>
        private Dictionary<Guid, TimeProfileEvaluator> timeProfileEvaluators;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfileManager"/> class.
        /// </summary>
        public TimeProfileManager()
            : this(new Dictionary<Guid, TimeProfileEvaluator>())
        {
        }

        /// <summary>
        /// The dictionary passed in is used directly rather than copied, so the caller and the
        /// manager share one store.
        /// </summary>
        internal TimeProfileManager(Dictionary<Guid, TimeProfileEvaluator> innerDictionary)
        {
            timeProfileEvaluators = innerDictionary;
        }

        #region ITimeProfileEvaluation Members

        /// <summary>
        /// Evaluates the time profile.
        /// </summary>
        /// <param name="id">The id of the timeprofile.</param>
        /// <param name="utcTime">The UTC time.</param>
        /// <returns><c>True</c> if time profile &amp; time is evaluated as "active", else <c>False</c></returns>
        public bool EvaluateTimeProfile(Guid id, DateTime utcTime)
        {
            TimeProfileEvaluator evaluator;
            // This lookup runs under the lock, so it cannot overlap a concurrent add or remove.
            bool found;
            lock (this)
            {
                found = timeProfileEvaluators.TryGetValue(id, out evaluator);
            }
            if (found)
            {
                return evaluator.EvaluateTime(utcTime);
            }

            // An unknown id evaluates as inactive rather than throwing.
            return false;
        }

        /// <summary>
        /// Get the duration of the ongoing appointment.
        /// </summary>
        /// <param name="id">The id of the calendar timeprofile.</param>
        /// <param name="utcTime">The UTC time.</param>
        /// <param name="searchInterval">How far should the timeprofile be searched</param>
        /// <returns>Duration of the appointment, if time interval for calendar time profile is evaluated as "active", else 0</returns>
        public TimeSpan GetAppointmentDuration(Guid id, DateTime utcTime, TimeSpan searchInterval)
        {
            TimeProfileEvaluator evaluator;
            bool found;
            lock (this)
            {
                found = timeProfileEvaluators.TryGetValue(id, out evaluator);
            }
            if (found)
            {
                return evaluator.GetAppointmentDuration(utcTime, searchInterval);
            }

            return new TimeSpan(0);
        }

        #endregion

        /// <summary>
        /// Adds the time profile to the TimeProfileManager and overrides the current timeprofile with the same id.
        /// </summary>
        /// <param name="id">Timeprofile id.</param>
        /// <param name="definitionXml">Timeprofile definition xml.</param>
        /// <param name="timeProfileType">Timeprofile type.</param>
        public void AddTimeProfile(Guid id, string definitionXml, TimeProfileType timeProfileType)
        {
            // The evaluator is built outside the lock, so a parse failure throws before the stored
            // set is changed.
            TimeProfileEvaluator timeProfileEvaluator = new TimeProfileEvaluator(id, definitionXml, timeProfileType);
            lock (this)
            {
                // A constructor never returns null, so this branch always runs; parse errors
                // surface as exceptions from the constructor above.
                if (timeProfileEvaluator != null)
                {
                    // An existing id is replaced, which drops the previous evaluator together with
                    // any state it held.
                    if (timeProfileEvaluators.ContainsKey(id))
                    {
                        timeProfileEvaluators[id] = timeProfileEvaluator;
                    }
                    else
                    {
                        timeProfileEvaluators.Add(id, timeProfileEvaluator);
                    }
                }
                else throw new ArgumentException("DefinitionXml can't be parsed to a timeprofile");
            }
        }

        /// <summary>
        /// Removes the time profile from the TimeProfileManager.
        /// </summary>
        /// <param name="id">The id of the timeprofile.</param>
        /// <returns><c>True</c> if a timeprofile was removed, else <c>False</c></returns>
        public bool RemoveTimeProfile(Guid id)
        {
            lock (this)
            {
                return timeProfileEvaluators.Remove(id);
            }
        }

        /// <summary>
        /// Clears all timeprofiles.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                timeProfileEvaluators.Clear();
            }
        }

        /// <summary>
        /// Clears the cache and thereby recalculates all calendar time profiles.
        /// </summary>
        public void ClearAppointmentCaches()
        {
            lock (this)
            {
                // This runs under the lock so that no add or remove changes the collection during
                // enumeration.
                foreach (TimeProfileEvaluator evaluator in timeProfileEvaluators.Values)
                {
                    evaluator.ClearAppointmentCache();
                }
            }
        }

        /// <summary>
        /// Evaluates the time profile.
        /// </summary>
        /// <param name="definitionXml">The definition xml.</param>
        /// <param name="timeProfileType">Type of the time profile.</param>
        /// <param name="utcTime">The UTC time.</param>
        /// <returns><c>True</c> if the definition can be parsed and is evaluated as "active" at the given time, else <c>False</c></returns>
        public static bool EvaluateTimeProfile(string definitionXml, TimeProfileType timeProfileType, DateTime utcTime)
        {
            TimeProfileEvaluator timeProfileEvaluator = null;
            try
            {
                // Guid.Empty is used because this evaluator is never stored.
                timeProfileEvaluator = new TimeProfileEvaluator(Guid.Empty, definitionXml, timeProfileType);
            }
            catch (ArgumentException)
            {
            }
            if (timeProfileEvaluator == null)
            {
                return false;
            }
            return timeProfileEvaluator.EvaluateTime(utcTime);
        }

        /// <summary>
        /// Get the duration of the ongoing appointment.
        /// </summary>
        /// <param name="definitionXml">The definition xml.</param>
        /// <param name="timeProfileType">Type of the time profile.</param>
        /// <param name="utcTime">The UTC time.</param>
        /// <param name="searchInterval">How far should the timeprofile be searched</param>
        /// <returns>Duration of the appointment, or 0 if the definition can't be parsed</returns>
        public static TimeSpan GetAppointmentDuration(string definitionXml, TimeProfileType timeProfileType, DateTime utcTime, TimeSpan searchInterval)
        {
            TimeProfileEvaluator timeProfileEvaluator = null;
            try
            {
                timeProfileEvaluator = new TimeProfileEvaluator(Guid.Empty, definitionXml, timeProfileType);
            }
            catch (ArgumentException)
            {
            }
            if (timeProfileEvaluator == null)
            {
                return new TimeSpan(0);
            }

            return timeProfileEvaluator.GetAppointmentDuration(utcTime, searchInterval);
        }

        /// <summary>
        /// Checks if the time profile type string is valid and sets the TimeProfileType.
        /// </summary>
        /// <param name="timeProfileType">Type of the time profile as string.</param>
        /// <param name="outValue">The enum representation of the correspondent string.</param>
        /// <returns><c>True</c> if <c>timeProfileType</c> string was found, else <c>False</c></returns>
        public static bool ConvertTimeProfileType(string timeProfileType, out TimeProfileType outValue)
        {
            if (timeProfileType == null)
                throw new ArgumentNullException("timeProfileType");
            // This placeholder is only meaningful when the method returns true.
            outValue = TimeProfileType.CalendarProfile; // Required to initialize outValue to something
            // Only spaces are trimmed; tabs and newlines are left in place and cause the match to
            // fail.
            string timeProfileTypeCleaned = timeProfileType.Trim(new char[] { ' ' });
            if (String.IsNullOrEmpty(timeProfileTypeCleaned))
            {
                return false;
            }

            Type timeProfileTypes = typeof(TimeProfileType);
            string[] enumNames = Enum.GetNames(timeProfileTypes);
            Array enumValues = Enum.GetValues(timeProfileTypes);
            for (int i = 0; i < enumNames.Length; i++)
            {
                TimeProfileType value = (TimeProfileType)enumValues.GetValue(i);
                // Names match case-insensitively. Numeric strings are not accepted, unlike
                // Enum.Parse.
                if (String.Equals(timeProfileTypeCleaned, enumNames[i], StringComparison.OrdinalIgnoreCase))
                {
                    outValue = value;
                    return true;
                }
            }

            return false;
        }
    }
}
