/*
 * Holds the server's named performance counters as static fields that start as one shared
 * EmptyPerformanceCounter and are swapped for real counters by the static constructor. Only names
 * listed in the PerformanceCounterSettings configuration section get a real counter, so callers
 * can use any field without a null check, whether or not it was configured. The constructor runs
 * once, on first use of the class, and the fields are writable, so later assignments replace them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.Diagnostics
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    static class PerformanceCounters
    {
        /// <summary>
        /// Every counter created here, including the " Base" companion, lives in this category.
        /// </summary>
        private const string _category = "VideoOS Event Server";

        /// <summary>
        /// A single instance backs every unconfigured field.
        /// </summary>
        private static readonly EmptyPerformanceCounter Empty = new EmptyPerformanceCounter();

        public static IPerformanceCounter EventRequestsPerSec = Empty;
        public static IPerformanceCounter MapRequestsPerSec = Empty;
        public static IPerformanceCounter AccessControlRequestsPerSec = Empty;
        public static IPerformanceCounter EventsPerSec = Empty;
        public static IPerformanceCounter MessagesPerSec = Empty;
        public static IPerformanceCounter EventsAvgProcessDelay = Empty;
        public static IPerformanceCounter EventsAvgProcessDelayBase = Empty;
        public static IPerformanceCounter EventQueueSize = Empty;
        public static IPerformanceCounter EventSessions = Empty;
        public static IPerformanceCounter MapCacheHitsPerSec = Empty;
        public static IPerformanceCounter MapCacheMissPerSec = Empty;
        public static IPerformanceCounter MapCacheOverflowPerSec = Empty;

        static PerformanceCounters()
        {
            PerformanceCounterConfigSection settings;

            try
            {
                // An unreadable section is logged and leaves every field as Empty; the as-cast
                // yields null when the section is missing or of another type, which the null check
                // below also treats as nothing configured.
                settings = ConfigurationManager.GetSection("PerformanceCounterSettings") as PerformanceCounterConfigSection;
            }
            catch (ConfigurationErrorsException ex)
            {
                Log.Error("PerformanceCounters", "Failed to load performance counter settings.", ex);
                return;
            }

            if (settings != null)
            {
                // Entries are handled in configuration order; a name that appears twice is created
                // twice, and the later counter replaces the earlier one in the field.
                foreach (PerformanceCounterConfigElement counter in settings.PerformanceCounters)
                {
                    try
                    {
                        // Names must match these strings exactly; any other name falls through the
                        // switch and is ignored without a log.
                        switch (counter.Name)
                        {
                            case "Event Requests/sec":
                                EventRequestsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Map Requests/sec":
                                MapRequestsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Access Control Requests/sec":
                                AccessControlRequestsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Events/sec":
                                EventsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Messages/sec":
                                MessagesPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Events Process Delay":
                                EventsAvgProcessDelay = new StandardPerformanceCounter(_category, counter.Name);
                                // This name creates two counters, the second named with a " Base"
                                // suffix; if the second throws, the delay counter stays set while
                                // the base field remains Empty.
                                EventsAvgProcessDelayBase = new StandardPerformanceCounter(_category, counter.Name + " Base");
                                break;

                            case "Event Queue Size":
                                EventQueueSize = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Event Sessions":
                                EventSessions = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Map Cache Hits/sec":
                                MapCacheHitsPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Map Cache Miss/sec":
                                MapCacheMissPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;

                            case "Map Cache Overflow/sec":
                                MapCacheOverflowPerSec = new StandardPerformanceCounter(_category, counter.Name);
                                break;
                        }
                    }
                    catch (InvalidOperationException ex)
                    {
                        // A failure affects only this entry: the field keeps its previous value
                        // and the loop moves to the next name. Exception types other than the
                        // three caught here escape the static constructor, which the runtime
                        // reports as a TypeInitializationException on use of the class.
                        Log.Error("PerformanceCounters", string.Format(CultureInfo.InvariantCulture, "Failed to create performance counter '{0}'. The performance counter does not exist.", counter.Name), ex);
                    }
                    catch (Win32Exception ex)
                    {
                        Log.Error("PerformanceCounters", string.Format(CultureInfo.InvariantCulture, "Failed to create performance counter '{0}'. An error occurred when accessing a system API.", counter.Name), ex);
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        Log.Error("PerformanceCounters", string.Format(CultureInfo.InvariantCulture, "Failed to create performance counter '{0}'. Not authorized to access the performance counter.", counter.Name), ex);
                    }
                }
            }
        }
    }
}
