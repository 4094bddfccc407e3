/*
 * Creates the alarm subsystem's Windows performance counters once, from the
 * "PerformanceCounterSettings" configuration section, and exposes them through an interface. The
 * static constructor of AlarmsPerformanceCountersRepository runs before any of its fields is first
 * read, which happens on the first property access of an AlarmsPerformanceCounters instance. Every
 * counter starts as a shared no-op EmptyPerformanceCounter. It is replaced only when the
 * configuration lists its name and construction succeeds, so callers can use any counter without
 * null checks even when configuration is missing or broken.
 */
using System;
using System.Configuration;
using System.Globalization;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Alarms.Domain.Diagnostics;

namespace VideoOS.EventServer.Alarms.Infrastructure.Diagnostics
{
    internal class AlarmsPerformanceCountersRepository
    {
        private const string _category = "VideoOS Event Server";
        /// <summary>
        /// One shared instance backs every counter that is not configured or could not be created.
        /// </summary>
        private static readonly EmptyPerformanceCounter Empty = new EmptyPerformanceCounter();
        public static IPerformanceCounter AlarmRequestsPerSec = Empty;
        public static IPerformanceCounter AlarmsPerSec = Empty;
        public static IPerformanceCounter AlarmUpdatesPerSec = Empty;
        public static IPerformanceCounter AlarmQueueSize = Empty;
        public static IPerformanceCounter AlarmSessions = Empty;

        static AlarmsPerformanceCountersRepository()
        {
            PerformanceCounterConfigSection pcConfig;
            // Only a ConfigurationErrorsException from reading the section is caught here; it is
            // logged and setup stops, leaving all five counters as the placeholder.
            try
            {
                pcConfig = ConfigurationManager.GetSection("PerformanceCounterSettings") as PerformanceCounterConfigSection;
            }
            catch (ConfigurationErrorsException e)
            {
                Log.Error("PerformanceCounters", "Failed to load performance counter settings.", e);
                return;
            }

            // A missing section, or one of another type, gives null from the as-cast, and then no
            // counter is created.
            if (pcConfig != null)
            {
                foreach (PerformanceCounterConfigElement counter in pcConfig.PerformanceCounters)
                {
                    // Each counter is created in its own try block, so one failure does not stop
                    // the rest, and a failed counter keeps its previous value. Only the three
                    // exception types below are caught.
                    try
                    {
                        // Names are matched exactly and case-sensitively; names outside these five
                        // are ignored, and a name listed twice replaces the earlier counter with a
                        // new one.
                        switch (counter.Name)
                        {
                            case "Alarm Requests/sec":
                                AlarmRequestsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                            case "Alarms/sec":
                                AlarmsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                            case "Alarm Updates/sec":
                                AlarmUpdatesPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                            case "Alarm Queue Size":
                                AlarmQueueSize = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                            case "Alarm Sessions":
                                AlarmSessions = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                        }
                    }
                    catch (InvalidOperationException ioe)
                    {
                        Log.Error("PerformanceCounters",
                                    string.Format(CultureInfo.InvariantCulture,
                                                  "Failed to create performance counter '{0}'. The performance counter does not exist.",
                                                  counter.Name), ioe);
                    }
                    catch (System.ComponentModel.Win32Exception w32e)
                    {
                        Log.Error("PerformanceCounters",
                                    string.Format(CultureInfo.InvariantCulture,
                                                  "Failed to create performance counter '{0}'. An error occurred when accessing a system API.",
                                                  counter.Name), w32e);
                    }

                    catch (UnauthorizedAccessException uae)
                    {
                        Log.Error("PerformanceCounters",
                                string.Format(CultureInfo.InvariantCulture,
                                              "Failed to create performance counter '{0}'. Not authorized to access the performance counter.",
                                              counter.Name), uae);
                    }
                }
            }
        }
    }

    public class AlarmsPerformanceCounters : IAlarmsPerformanceCounters
    {
        /// <summary>
        /// Each property reads the static field at call time, so all instances share the same
        /// counters.
        /// </summary>
        public IPerformanceCounter AlarmRequestsPerSec => AlarmsPerformanceCountersRepository.AlarmRequestsPerSec;

        public IPerformanceCounter AlarmsPerSec => AlarmsPerformanceCountersRepository.AlarmsPerSec;

        public IPerformanceCounter AlarmUpdatesPerSec => AlarmsPerformanceCountersRepository.AlarmUpdatesPerSec;

        public IPerformanceCounter AlarmQueueSize => AlarmsPerformanceCountersRepository.AlarmQueueSize;

        public IPerformanceCounter AlarmSessions => AlarmsPerformanceCountersRepository.AlarmSessions;
    }
}
