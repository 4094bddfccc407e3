/*
 * Holds status data for map elements that take their state from another element.
 * StatusElementForeign asks a VisualElementStatusCacheManager for the status of a parent id and
 * parent owner id on behalf of a set of users, then mirrors that status's state and alarm counts.
 * VisualElementStatus is the value carried for one element. StatusCacheData groups such values by
 * string key and keeps a queue count and a last-update time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map.Data
{
    public class StatusCacheData
    {
        /// <summary>
        /// LastUpdated changes only when Updated is called, not when entries in this dictionary are
        /// added or changed.
        /// </summary>
        private Dictionary<string, VisualElementStatus> _sidData;
        private int _queueCount;
        private DateTime _lastUpdated;

        public StatusCacheData()
        {
            _sidData = new Dictionary<string, VisualElementStatus>();
            QueueCount = 0;
            Updated();
        }

        public Dictionary<string, VisualElementStatus> SidData
        {
            get
            {
                return _sidData;
            }
        }

        public int QueueCount
        {
            get
            {
                return _queueCount;
            }
            set
            {
                // The guard tests the stored count, not the new value. Starting from 0 any value
                // is accepted, but once a negative value is stored every later assignment is
                // ignored.
                if (_queueCount >= 0)
                {
                    _queueCount = value;
                }
            }
        }

        public DateTime LastUpdated
        {
            get
            {
                return _lastUpdated;
            }
        }

        public void Updated()
        {
            // Uses local time, not UTC.
            _lastUpdated = DateTime.Now;
        }

    }

    public class StatusElementForeign : StatusElement
    {
        private readonly string _parentID;
        private readonly string _parentOwnerID;
        private UserId[] _userIds;
        private VisualElementStatusCacheManager _visualElementStatusCacheManager;

        public StatusElementForeign(string id, string ownerId, Guid type, Guid serverId, string parentId, string parentOwnerId, UserId[] userIds, VisualElementStatusCacheManager visualElementStatusCacheManager) : base(id, ownerId, type, serverId)
        {
            _parentID = parentId;
            _parentOwnerID = parentOwnerId;
            _userIds = userIds;
            _visualElementStatusCacheManager = visualElementStatusCacheManager;
        }

        public StatusElementForeign(IVisualElementStorage visualElementStorage, string parentId, string parentOwnerId, UserId[] userIds, VisualElementStatusCacheManager visualElementStatusCacheManager) : base(visualElementStorage)
        {
            _parentID = parentId;
            _parentOwnerID = parentOwnerId;
            _userIds = userIds;
            _visualElementStatusCacheManager = visualElementStatusCacheManager;
        }

        public override void UpdateState(HashSet<string> rights)
        {
            // Unknown stays when the cache has no status for the parent; the alarm counts are then
            // not touched here.
            State = VisualElementStateTypes.Unknown;

            // The parent's status is looked up by user ids, parent id and parent owner id, not by
            // this element's own Id.
            VisualElementStatus visualElementStatus = _visualElementStatusCacheManager.GetStatus(_userIds, _parentID, _parentOwnerID);
            if (visualElementStatus != null)
            {
                State = visualElementStatus.State;

                // rights is read only here, after a status was found.
                if (rights.Contains("AlarmReadRights"))
                {
                    NewAlarms = visualElementStatus.NewAlarms;
                    InProgressAlarms = visualElementStatus.InProgressAlarms;
                }
            }
        }
    }

    public class VisualElementStatus
    {
        private Guid _state;
        private int _newAlarms;
        private int _inProgressAlarms;

        public VisualElementStatus()
        {
            // A new status starts as Unknown with zero alarms. The three-argument constructor runs
            // this first and then overwrites all three fields.
            _state = VisualElementStateTypes.Unknown;
            _newAlarms = 0;
            _inProgressAlarms = 0;
        }

        public VisualElementStatus(Guid state, int newAlarms, int inProgressAlarms) : this()
        {
            _state = state;
            _newAlarms = newAlarms;
            _inProgressAlarms = inProgressAlarms;
        }

        public virtual Guid State
        {
            get { return _state;  }
            set { _state = value;  }
        }

        public virtual int NewAlarms
        {
            get { return _newAlarms; }
            set { _newAlarms = value; }
        }
        public virtual int InProgressAlarms
        {
            get { return _inProgressAlarms; }
            set { _inProgressAlarms = value; }
        }
    }
}
