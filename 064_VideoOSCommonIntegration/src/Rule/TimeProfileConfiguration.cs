using System;
using System.Data;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Provides a time profile implementation using a <see cref="ITimeProfileEvaluation"/> 
    /// supplied by the platform.  
    /// </summary>
    public sealed class TimeProfileConfiguration : ITimeProfileEvaluation
    {
        TimeProfileManager timeProfileManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfileConfiguration"/> class.
        /// </summary>
        public TimeProfileConfiguration()
        {
            this.timeProfileManager = new TimeProfileManager();
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="dataset">The dataset.</param>
        public void SetConfiguration(ConfigurationDataSet dataset)
        {
            if (dataset == null)
            {
                throw new ArgumentNullException(nameof(dataset));
            }

            // The new profiles are built in a separate manager so that readers keep using the
            // previous set until the whole table has loaded. A failure in the loop leaves the old
            // manager in place.
            TimeProfileManager newTimeProfileManager = new TimeProfileManager();
            TimeProfileType timeProfileType = default(TimeProfileType);

            // An empty TimeProfile table gives an empty manager. After the swap, no earlier
            // profile id is known any more.
            foreach (ConfigurationDataSet.TimeProfileRow row in dataset.TimeProfile.Rows)
            {
                // One variable is reused for every row. ConvertTimeProfileType writes the
                // converted type into it (out) before each AddTimeProfile.
                TimeProfileManager.ConvertTimeProfileType(row.type, out timeProfileType);
                newTimeProfileManager.AddTimeProfile(new Guid(row.pkid), row.xml_data, timeProfileType);
                // The caches are cleared after each added profile so that no appointment result
                // computed from the earlier state survives.
                newTimeProfileManager.ClearAppointmentCaches();
            }

            // atomic replace
            lock (this)
            {
                // Only this assignment is locked. The same lock guards UpdateConfiguration, so an
                // update never runs against a half-swapped manager.
                this.timeProfileManager = newTimeProfileManager;
            }
        }

        /// <summary>
        /// Updates the configuration.
        /// </summary>
        /// <param name="rulesInfo">The configure rules info.</param>
        /// <returns></returns>
        public bool UpdateConfiguration(ConfigureRulesInfo rulesInfo)
        {
            if (rulesInfo == null)
            {
                throw new ArgumentNullException(nameof(rulesInfo));
            }

            bool result = false;
            TimeProfileType timeProfileType = default(TimeProfileType);

            // Unlike SetConfiguration, changes are applied in place on the live manager. The lock
            // keeps them from interleaving with a full replace.
            lock (this)
            {
                // A null change set returns false and leaves every profile untouched. A non-null
                // set returns true even if it has no rows.
                if (rulesInfo.TimeProfileChanges != null)
                {
                    result = true;
                    // Rows in any other state, such as Unchanged, are passed over without effect.
                    foreach (ConfigurationDataSet.TimeProfileRow row in rulesInfo.TimeProfileChanges.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                            case DataRowState.Modified:
                                // Added and Modified are handled alike, so AddTimeProfile must
                                // also accept an id that is already present.
                                TimeProfileManager.ConvertTimeProfileType(row.type, out timeProfileType);
                                this.timeProfileManager.AddTimeProfile(new Guid(row.pkid), row.xml_data, timeProfileType);
                                this.timeProfileManager.ClearAppointmentCaches();
                                break;

                            case DataRowState.Deleted:
                                // A deleted row's current values cannot be read, so its id is
                                // taken from the Original version.
                                this.timeProfileManager.RemoveTimeProfile(new Guid(row.GetPkid(DataRowVersion.Original)));
                                this.timeProfileManager.ClearAppointmentCaches();
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Evaluates the specified time against the time profile.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="utcTime">The time in coordinated universal time (UTC) to evaluate</param>
        /// <returns>
        /// 	<c>true</c> if time is positive for this time profile; otherwise, <c>false</c>.
        /// </returns>
        public bool EvaluateTimeProfile(Guid id, DateTime utcTime)
        {
            // The field is read without taking the lock. A call sees whichever manager was
            // assigned last, either the old one or the new one.
            return this.timeProfileManager.EvaluateTimeProfile(id, utcTime);
        }

        /// <summary>
        /// Gets the appointment duration.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="utcTime">The UTC time.</param>
        /// <param name="searchInterval">The search interval.</param>
        /// <returns></returns>
        public TimeSpan GetAppointmentDuration(Guid id, DateTime utcTime, TimeSpan searchInterval)
        {
            return timeProfileManager.GetAppointmentDuration(id, utcTime, searchInterval);
        }
    }
}
