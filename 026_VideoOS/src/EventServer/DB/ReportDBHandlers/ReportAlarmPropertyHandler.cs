/*
 * Builds per-item alarm count series for category, state, priority, reason code or site reports by
 * running one of ten stored procedures. The report type and the sample type, per minute or per
 * month, choose the procedure. Each result row is keyed by its number and name through SetKey. The
 * row's timestamp is mapped to a bucket index, and that bucket of the item's array is set to the
 * row's Count. The caller's predefined items dictionary is filled in place and returned, so items
 * the caller seeded appear even when no rows match them. Database failures are logged and turned
 * into an alarm service DB-read fault.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Reporting;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using Inf = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;

namespace VideoOS.EventServer.DB.ReportDBHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public static class ReportAlarmPropertyHandler
    {
        /// <summary>
        /// Gets the report of alarms.
        /// </summary>
        /// <param name="type">The type of report.</param>
        /// <param name="vmsSid">The VMS SID.</param>
        /// <param name="isAdmin">Indicator telling if a user is an administrator.</param>
        /// <param name="acUserSids">SID:s of AC users</param>
        /// <param name="from">The from date in UTC.</param>
        /// <param name="to">The to date in UTC.</param>
        /// <param name="sampleRate">The sample rate in seconds.</param>
        /// <param name="sampleType">Type bfor time-axes on report Minut or Month</param>
        /// <param name="sampleCount">The number of samples.</param>
        /// <param name="predefinedItems">Predefined items to be in the report</param>
        /// <returns>Report page</returns>
        public static Dictionary<string, int[]> Report(string type, string vmsSid, bool isAdmin, IEnumerable<string> acUserSids, DateTime from, DateTime to, 
            int sampleRate, SampleType sampleType,  int sampleCount, Dictionary<string, int[]> predefinedItems)
        {
            // Checked before the time range, so a null dictionary throws even when the range is
            // empty.
            if (predefinedItems == null)
            {
                throw new ArgumentNullException("predefinedItems");
            }
            // An empty or reversed range skips the database entirely and the method returns null.
            if (to.Subtract(from) > TimeSpan.Zero)
            {
                try
                {
                    return Inf.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        // This is the caller's own dictionary, not a copy: rows add new keys to it
                        // and write into its arrays.
                        var accumulatedItemUsages = predefinedItems;
                        string sproc = string.Empty;
                        // Each supported type chooses the per-minute procedure when sampleType is
                        // Minute and the monthly procedure for any other sample type.
                        switch (type)
                        {
                            // Category report
                            case "Category":
                                if (sampleType == SampleType.Minute)
                                {
                                    sproc = "[Central].[ReportAlarmCategory]";
                                }
                                else
                                {
                                    sproc = "[Central].[ReportAlarmCategoryMonth]";
                                }
                                break;

                            // State report
                            case "State":
                                if (sampleType == SampleType.Minute)
                                {
                                    sproc = "[Central].[ReportAlarmState]";
                                }
                                else
                                {
                                    sproc = "[Central].[ReportAlarmStateMonth]";
                                }
                                break;

                            // Priority report
                            case "Priority":
                                if (sampleType == SampleType.Minute)
                                {
                                    sproc = "[Central].[ReportAlarmPriority]";
                                }
                                else
                                {
                                    sproc = "[Central].[ReportAlarmPriorityMonth]";
                                }
                                break;

                            // ReasonCode report
                            case "ReasonCode":
                                if (sampleType == SampleType.Minute)
                                {
                                    sproc = "[Central].[ReportAlarmReasonCode]";
                                }
                                else
                                {
                                    sproc = "[Central].[ReportAlarmReasonCodeMonth]";
                                }
                                break;

                            case "Site":
                                if (sampleType == SampleType.Minute)
                                {
                                    sproc = "[Central].[ReportAlarmSite]";
                                }
                                else
                                {
                                    sproc = "[Central].[ReportAlarmSiteMonth]";
                                }
                                // Dictionary.Add throws if the caller already supplied a "1" key;
                                // the exception is caught below and turned into the DB-read fault.
                                accumulatedItemUsages.Add("1", new int[sampleCount]); // adding one element to maintain the number of elements!
                                break;

                            default:
                                // An unknown type returns null from the callback without running a
                                // query.
                                return null;
                        }

                        using (var c = connection.CreateCommand(sproc))
                        {
                            c.CommandType = CommandType.StoredProcedure;
                            c.CommandTimeout = 180;
                            // Unlike the operation time report, these parameters are all given
                            // values when they are created, so their order is not used afterwards.
                            c.AddParameters(new DatabaseParameter("@vmsSid", SqlDbType.NVarChar, 128) { Value = vmsSid },
                                new DatabaseParameter("@acUSerSids", SqlDbType.Xml) { Value = ToXmlConverters.SidsToXml(acUserSids)},
                                new DatabaseParameter("@timefrom", SqlDbType.DateTime) { Value = from },
                                new DatabaseParameter("@timeto", SqlDbType.DateTime) { Value = to },
                                new DatabaseParameter("@samplerate", SqlDbType.Int) { Value = sampleRate },
                                new DatabaseParameter("@IsAdmin", SqlDbType.Bit) { Value = isAdmin });

                            using (var r = c.ExecuteReader())
                            {
                                while (r.Read())
                                {
                                    string number = null;
                                    string name = null;
                                    int count = 0;
                                    DateTime timeStamp = DateTime.MinValue;

                                    // Site rows skip the Name column and ReasonCode rows skip
                                    // Number, so Site keys come from the number alone and
                                    // ReasonCode keys from the name alone.
                                    if (type != "Site" && !r.IsDBNull(r.GetOrdinal("Name")))
                                    {
                                        name = r.GetString(r.GetOrdinal("Name"));
                                    }
                                    if (type != "ReasonCode" && !r.IsDBNull(r.GetOrdinal("Number")))
                                    {
                                        // Number is read as a 16-bit integer and formatted with
                                        // the invariant culture, so for example 3 becomes "3".
                                        number = r.GetInt16(r.GetOrdinal("Number")).ToString(CultureInfo.InvariantCulture);
                                    }
                                    if (!r.IsDBNull(r.GetOrdinal("Count")))
                                    {
                                        count = r.GetInt32(r.GetOrdinal("Count"));
                                    }
                                    if (!r.IsDBNull(r.GetOrdinal("Time")))
                                    {
                                        timeStamp = r.GetDateTime(r.GetOrdinal("Time"));
                                    }


                                    // Find corresponding list in Dictionary. If not create new List and add it the the Dicrionary 
                                    string key = SetKey(number, name);
                                    int[] ArrayCount;
                                    // Every key a row produces gets an array of sampleCount zeros,
                                    // even when its count is 0, so the item still appears in the
                                    // result.
                                    if (!accumulatedItemUsages.TryGetValue(key, out ArrayCount))
                                    {
                                        ArrayCount = new int[sampleCount];
                                        accumulatedItemUsages[key] = ArrayCount;
                                    }

                                    // Add "Count" in corresponding Array
                                    if (!string.IsNullOrEmpty(key) && count > 0 && timeStamp.CompareTo(DateTime.MinValue) != 0)
                                    {
                                        if (sampleType == SampleType.Minute)
                                        {
                                            // The minutes elapsed since from are divided by
                                            // sampleRate and rounded down: from 10:00, a row at
                                            // 10:47 with rate 15 gives 47 / 15 = 3.13, so index 3.
                                            int indexToUpdate = (int)Math.Floor(timeStamp.Subtract(from).TotalMinutes / sampleRate);
                                            if (indexToUpdate >= 0 && indexToUpdate < sampleCount)
                                            {
                                                // The count is assigned, not added, so a later row
                                                // for the same key and bucket replaces the earlier
                                                // value.
                                                ArrayCount.SetValue(count, indexToUpdate);
                                            }
                                        }
                                        else
                                        {
                                            // The index is the number of calendar months between
                                            // the month of `from` and the month of the row. A row
                                            // dated 10 February for a January start gives index 1.
                                            int indexToUpdate = (timeStamp.Year - from.Year) * 12 + timeStamp.Month - from.Month;
                                            // Rows before from or past the last sample are dropped
                                            // without error.
                                            if (indexToUpdate >= 0 && indexToUpdate < sampleCount)
                                            {
                                                ArrayCount.SetValue(count, indexToUpdate);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The same dictionary that was passed in is returned, now holding the
                        // seeded items plus any new keys.
                        return accumulatedItemUsages;
                    });
                }
                catch (Exception e)
                {
                    Log.Error(nameof(ReportAlarmPropertyHandler), "Reading alarm property report from database failed. " + "Exception: " + e.Message);
                    throw new AlarmServiceFaultException("Reading alarm property report failed", AlarmFaultType.DbRead);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the dictionary key for a row. With both parts present the key is "number, name",
        /// for example "3, High". With only one part it is that part. With neither it is the string
        /// form of ReportUndefinedCount, so rows missing both columns share one bucket series.
        /// </summary>
        private static string SetKey(string value, string name)
        {
            if (value != null)
            {
                return name != null ? string.Format(CultureInfo.InvariantCulture, "{0}, {1}", value, name) : value;
            }
            return name ?? ReportConstants.ReportUndefinedCount.ToString();
        }
    }
}
