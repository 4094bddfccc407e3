/*
 * Maps each of four trace categories to its own TraceSwitch. The constructor matches every
 * switch's display name to a TraceType value, and GetTraceCategory hands back the stored switch so
 * callers can read its level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    internal class GeminiTraceSettings
    {
        internal GeminiTraceSettings(List<TraceSwitch> traceSwitches)
        {
            foreach (TraceSwitch traceSwitch in traceSwitches)
            {
                try
                {
                    // The display name is parsed case-insensitively, so "database" maps to
                    // TraceType.Database. A name that is not a TraceType member makes Enum.Parse
                    // throw ArgumentException, which the catch below turns into the same
                    // resource-formatted message the default case uses.
                    TraceType traceType = (TraceType)Enum.Parse(typeof(TraceType), traceSwitch.DisplayName, true);
                    switch (traceType)
                    {
                        case TraceType.General:
                            _traceGeneral = traceSwitch;
                            break;
                        case TraceType.Database:
                            _traceDatabase = traceSwitch;
                            break;
                        case TraceType.Security:
                            _traceSecurity = traceSwitch;
                            break;
                        case TraceType.Configuration:
                            _traceConfiguration = traceSwitch;
                            break;
                        // A name that parses to a TraceType member other than these four ends up
                        // here.
                        default:
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63007, traceSwitch.DisplayName));
                    }
                }
                catch (ArgumentException)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63007, traceSwitch.DisplayName));
                }
            }
        }

        /// <summary>
        /// Returns null for a category whose switch was not in the constructor's list, since the
        /// field keeps its default; a value outside the four categories throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal TraceSwitch GetTraceCategory(TraceType traceCategory)
        {
            switch (traceCategory)
            {
                case TraceType.General:
                    return _traceGeneral;
                case TraceType.Database:
                    return _traceDatabase;
                case TraceType.Security:
                    return _traceSecurity;
                case TraceType.Configuration:
                    return _traceConfiguration;
                default:
                    throw new ArgumentOutOfRangeException(nameof(traceCategory));
            }
        }

        #region Private data

        private TraceSwitch _traceGeneral;
        private TraceSwitch _traceDatabase;
        private TraceSwitch _traceSecurity;
        private TraceSwitch _traceConfiguration;

        #endregion
    }
}
