/*
 * Groups the statistics of one device under one rule. The device and rule ids are fixed after
 * construction, while the statistics sequence can be replaced.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain
{
    public class StatisticsPerDevice
    {
        private Guid _deviceId;
        private readonly Guid _ruleId;
        /// <summary>
        /// The constructor overwrites this initializer, so Statistics holds whatever was passed in,
        /// null included.
        /// </summary>
        private IEnumerable<Statistic> _statistics = new List<Statistic>();

        public StatisticsPerDevice(Guid deviceId, IEnumerable<Statistic> statistics, Guid ruleId)
        {
            _statistics = statistics;
            _deviceId = deviceId;
            _ruleId = ruleId;
        }

        public Guid DeviceId
        {
            get { return this._deviceId; }
        }

        public IEnumerable<Statistic> Statistics
        {
            get { return this._statistics; }
            set { this._statistics = value; }
        }

        public Guid RuleId
        {
            get { return this._ruleId; }
        }
    }
}
