/*
 * Query criteria handed to a reader when a session starts: time range, log type and optional
 * name-value filters.
 */
using System;
using System.Collections.Generic;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Readers.Data
{
    internal struct QueryFilters
    {
        public DateTime FromTime { get; set; }

        public DateTime ToTime { get; set; }

        public LogType LogType { get; set; }

        public IEnumerable<Filter> Filters { get; set; }
    }
}
