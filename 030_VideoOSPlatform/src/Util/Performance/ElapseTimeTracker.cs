/*
 * Accumulates timing statistics per named code point. StoreElapseTime folds each duration, given
 * in ticks, into a TimeInfoClass record kept in a dictionary keyed by point name; the record
 * tracks count, total, min, max and five duration buckets. PrintTable writes every record to a
 * timestamped text file and then empties the dictionary. ToStringBuilder formats the same records
 * into a caller's StringBuilder without resetting them. Each of these methods locks the
 * dictionary, so recording and reporting from several threads do not interleave.
 */
namespace VideoOS.Platform.Util.Performance
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Holds count and execution time for different ponts in the code
    /// Used to measure and track where the application is using time
    /// This class is meant to be used consider Performance impact when changed
    /// </summary>
    public class ElapseTimeTracker
    {
        /// <summary>
        /// Keyed by the where name passed to StoreElapseTime; this dictionary instance is also the
        /// lock object for every method.
        /// </summary>
        public Dictionary<string, TimeInfoClass> ElapseTime = new Dictionary<string, TimeInfoClass>();

        /// <summary>
        /// Used only in the header line written by ToStringBuilder.
        /// </summary>
        public string Area { get; set; } = string.Empty;

        public ElapseTimeTracker()
        {
        }

        public ElapseTimeTracker(string area)
        {
            Area = area;
        }

        /// <summary>
        /// elapseTime is in ticks, since every report divides it by TimeSpan.TicksPerMillisecond.
        /// The first call for a name creates a record with count 1 and min, max and total all equal
        /// to that value; later calls update that record in place.
        /// </summary>
        public void StoreElapseTime(string where, long elapseTime)
        {
            lock (ElapseTime)
            {
                TimeInfoClass rgOutput;
                if (!ElapseTime.ContainsKey(where))
                {
                    rgOutput = new TimeInfoClass()
                    {
                        Where = where,
                        Total = elapseTime,
                        Min = elapseTime,
                        Max = elapseTime,
                        cnt = 1
                    };
                    ElapseTime.Add(where, rgOutput);
                }
                else
                {
                    rgOutput = ElapseTime[where];
                    rgOutput.cnt++;
                    rgOutput.Total += elapseTime;
                    if (elapseTime < rgOutput.Min)
                    {
                        rgOutput.Min = elapseTime;
                    }

                    if (elapseTime > rgOutput.Max)
                    {
                        rgOutput.Max = elapseTime;
                    }
                }

                // Despite its name this holds whole milliseconds, truncated; e.g. 1,234,567 ticks
                // gives 123 ms, which lands in the under-250 bucket.
                long cnInTicks = elapseTime / TimeSpan.TicksPerMillisecond;
                // Buckets are exclusive: under 50, 50 to 99, 100 to 249, 250 to 499, and 500 ms or
                // more, so each call increments exactly one counter.
                if (cnInTicks < 50)
                {
                    rgOutput.Cnt50++;
                }
                else

                if (cnInTicks < 100)
                {
                    rgOutput.Cnt100++;
                }
                else

                if (cnInTicks < 250)
                {
                    rgOutput.Cnt250++;
                }
                else

                if (cnInTicks < 500)
                {
                    rgOutput.Cnt500++;
                }
                else
                {
                    rgOutput.CntOver500++;
                }

                // The same thresholds pick which bucket total receives the raw tick value, so each
                // bucket total stays paired with its counter.
                if (cnInTicks < 50)
                {
                    rgOutput.Total50 += elapseTime;
                }
                else

                if (cnInTicks < 100)
                {
                    rgOutput.Total100 += elapseTime;
                }
                else

                if (cnInTicks < 250)
                {
                    rgOutput.Total250 += elapseTime;
                }
                else

                if (cnInTicks < 500)
                {
                    rgOutput.Total500 += elapseTime;
                }
                else
                {
                    rgOutput.TotalOver500 += elapseTime;
                }
            }
        }

        /// <summary>
        /// Print Data in table
        /// </summary>
        public void PrintTable()
        {
            lock (ElapseTime)
            {
                // When nothing has been recorded, no file is created and nothing is cleared.
                if (ElapseTime != null && ElapseTime.Any())
                {
                    // The file name carries the time only to the minute, so a second print within
                    // the same minute replaces the earlier file, as this StreamWriter constructor
                    // overwrites an existing file.
                    TextWriter output =
                        new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Contoso\\ToolkitSdk\\ElaptimeCounters" + DateTime.Now.ToString("yyyy-MM-dd_HH_mm", CultureInfo.InvariantCulture) + ".txt"));
                    List<TimeInfoClass> collection = ElapseTime.Values.ToList();
                    // Sort.LongValueCompare receives the Max values in the opposite order from
                    // ToStringBuilder, so the two reports list records in reverse order of each
                    // other.
                    collection.Sort(delegate(TimeInfoClass i1, TimeInfoClass i2)
                                           { return Sort.LongValueCompare(i1.Max, i2.Max); });
                    foreach (TimeInfoClass tc in collection)
                    {
                        output.WriteLine("------ Data for :" + tc.Where);
                        output.WriteLine("--- Total=" + (tc.Total / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + "ms");
                        output.WriteLine("--- Min=" + (tc.Min / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + "ms");
                        output.WriteLine("--- Max=" + (tc.Max / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + "ms");
                        output.WriteLine("--- Cnt Total=" + tc.cnt.ToString(CultureInfo.InvariantCulture));
                        output.WriteLine("--- Cnt under  50ms=" + tc.Cnt50.ToString(CultureInfo.InvariantCulture) + " (" + (tc.Total50 / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + ")");
                        output.WriteLine("--- Cnt under 100ms=" + tc.Cnt100.ToString(CultureInfo.InvariantCulture) + " (" + (tc.Total100 / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + ")");
                        output.WriteLine("--- Cnt under 250ms=" + tc.Cnt250.ToString(CultureInfo.InvariantCulture) + " (" + (tc.Total250 / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + ")");
                        output.WriteLine("--- Cnt under 500ms=" + tc.Cnt500.ToString(CultureInfo.InvariantCulture) + " (" + (tc.Total500 / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + ")");
                        output.WriteLine("--- Cnt over  500ms=" + tc.CntOver500.ToString(CultureInfo.InvariantCulture) + " (" + (tc.TotalOver500 / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + ")");
                        // Integer division throughout; e.g. Total 3,000,000 ticks over cnt 4 is
                        // 750,000 ticks, reported as 75ms. cnt is at least 1 for any stored
                        // record.
                        output.WriteLine("--- Avg=" + (tc.Total / tc.cnt / TimeSpan.TicksPerMillisecond).ToString(CultureInfo.InvariantCulture) + "ms");
                    }
                    output.Flush();
                    output.Close();
                    // Clearing after the write makes each file cover only the calls since the
                    // previous print.
                    ElapseTime.Clear();
                }
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sb")]
        public void ToStringBuilder(StringBuilder sb)
        {
            if (sb == null)
            {
                throw new ArgumentNullException(nameof(sb));
            }

            lock (ElapseTime)
            {
                sb.AppendLine("Elapse times for: " + Area + "--- Sorted with highest Max execution sorted at the top");
                List<TimeInfoClass> collection = ElapseTime.Values.ToList();
                collection.Sort(delegate(TimeInfoClass i1, TimeInfoClass i2)
                                       { return Sort.LongValueCompare(i2.Max, i1.Max); });
                foreach (TimeInfoClass tc in collection)
                {
                    sb.AppendLine("--- Data for :" + tc.Where);
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "...... Execution Time     : Total = {0}ms, Min={1}ms,   Max={2}ms, Avg={3}ms", tc.Total / TimeSpan.TicksPerMillisecond, tc.Min / TimeSpan.TicksPerMillisecond, tc.Max / TimeSpan.TicksPerMillisecond,
                                                       tc.Total / tc.cnt / TimeSpan.TicksPerMillisecond));
                    // Only the over-500 ms bucket total appears here; the other bucket totals are
                    // reported only in PrintTable's file.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "...... Exceution Counters : Total={0},   0..50ms={1},   50..100ms={2},   100..250ms={3},   250..500ms={4},   over 500ms={5} ( total execution time for these {6})", tc.cnt, tc.Cnt50,
                                                       tc.Cnt100, tc.Cnt250, tc.Cnt500, tc.CntOver500, tc.TotalOver500 / TimeSpan.TicksPerMillisecond));
                }
            }

            // Appended outside the lock and even when no records exist, separating this tracker's
            // block from whatever the caller appends next.
            sb.AppendLine(string.Empty);
        }

        public void Close()
        {
            // Writing and clearing both happen here, so anything recorded after Close starts a
            // fresh set of statistics.
            PrintTable();
        }
    }

    /// <summary>
    /// One record per code point; every long field except the counters is a tick duration, and only
    /// StoreElapseTime fills them.
    /// </summary>
    public class TimeInfoClass
    {
        public long Total;

        public long CntOver500;

        public long Cnt500;

        public long Cnt250;

        public long Cnt100;

        public long Cnt50;

        public long TotalOver500;

        public long Total500;

        public long Total250;

        public long Total100;

        public long Total50;

        /// <summary>
        /// Min and Max start at the first recorded value, not at zero or long.MaxValue.
        /// </summary>
        public long Min;

        public long Max;

        /// <summary>
        /// Number of recorded calls; equals the sum of the five bucket counters.
        /// </summary>
        public long cnt;

        public string Where;
    }

    /// <summary>
    /// Process-wide static list of trackers; nothing in this class locks or fills it.
    /// </summary>
    public static class PerformanceInformation
    {
        /// <summary>
        /// Global Static information
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")] public static List<ElapseTimeTracker> ElapseTimeTrackers = new List<ElapseTimeTracker>();
    }
}
