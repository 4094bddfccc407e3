/*
 * Works out which alarm statistics a set of users may see and merges them. PruneStatistics walks
 * the per-device statistics and resolves each device id to an FQID through a cache. It checks read
 * permission on that object and adds the permitted values together by statistic type and number,
 * so the result has no per-device breakdown. StatisticsPerDevice is the input shape: one device id
 * with its list of statistics.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.AccessControl;

namespace VideoOS.Event.Server.Alarm
{
    public class AlarmStatisticsHelper
    {
        private PermissionManager _permissionManager;
        /// <summary>
        /// Caches id-to-FQID lookups across calls; it is concurrent so several threads can prune at
        /// once.
        /// </summary>
        private ConcurrentDictionary<Guid, FQID> _idToFQID = new ConcurrentDictionary<Guid, FQID>();

        public AlarmStatisticsHelper(PermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
        }

        public IEnumerable<Statistic> PruneStatistics(Dictionary<Guid, StatisticsPerDevice> fullStatistics, UserId[] userIds)
        {
            // Null statistics, null users or an empty user array all yield an empty list rather
            // than an error.
            if (fullStatistics != null && userIds != null && userIds.Length > 0)
            {
                List<Statistic> prunedStatistics = new List<Statistic>();
                foreach (var deviceStatistics in fullStatistics)
                {
                    // Ids that do not resolve to an FQID are skipped, so their numbers are not
                    // counted.
                    var fqid = LookupFQID(deviceStatistics.Key);
                    if (fqid != null)
                    {
                        AuthorizationType permission = _permissionManager.CheckReadPermission(userIds, fqid.Kind, fqid.ObjectId.ToString());

                        if (permission == AuthorizationType.Ok)
                        {
                            //Security on alarms and events is based on administating rights.
                            if (fqid.Kind == AccessControlKind.AccessControlServerKind || fqid.Kind == AccessControlKind.AccessControlUnitKind || fqid.Kind == AccessControlKind.AccessControlEventSourceKind)
                            {
                                // Access control sources also need general access control read
                                // access; without it the device is skipped entirely.
                                if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
                                    continue;
                            }

                            //Sum up numbers
                            foreach (var stat in deviceStatistics.Value.Statistics)
                            {
                                // Example: device A has State/1 = 3 and device B has State/1 = 2 →
                                // one entry State/1 = 5. A new Statistic is made for the first
                                // match, so the += never changes the caller's objects.
                                Statistic statistic = prunedStatistics.FirstOrDefault(s => s.Type == stat.Type && s.Number == stat.Number);
                                if (statistic != null)
                                {
                                    statistic.Value += stat.Value;
                                }
                                else
                                {
                                    prunedStatistics.Add(new Statistic(stat.Number, stat.Type, stat.Value));
                                }
                            }
                        }
                    }
                }

                return prunedStatistics;
            }
            else
            {
                return new List<Statistic>();
            }
        }

        private FQID LookupFQID(Guid id)
        {
            FQID fqid = null;
            if (!_idToFQID.TryGetValue(id, out fqid))
            {
                fqid = TypeConverter.GetFQID(id);
                if (fqid != null)
                {
                    // Only resolved ids are cached, so an unresolved id is looked up again on
                    // every call. TryAdd leaves in place an entry that another thread added first.
                    _idToFQID.TryAdd(id, fqid);
                }
            }

            return fqid;
        }
    }

    public class StatisticsPerDevice
    {
        private Guid _deviceId;
        private IEnumerable<Statistic> _statistics = new List<Statistic>();

        public StatisticsPerDevice(Guid deviceId, IEnumerable<Statistic> statistics)
        {
            _statistics = statistics;
            _deviceId = deviceId;
        }

        public Guid DeviceId
        {
            get => _deviceId;
        }

        public IEnumerable<Statistic> Statistics
        {
            get => _statistics;
            set => _statistics = value;
        }
    }
}
