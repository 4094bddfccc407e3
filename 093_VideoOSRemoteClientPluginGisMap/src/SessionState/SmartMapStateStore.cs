/*
 * Keeps the last map view for each key in an in-memory, thread-safe dictionary. A view is the
 * center point, scale, building and level selection, plus the UTC capture time. Save overwrites
 * any earlier snapshot for the same key, TryGet reads it back and Remove drops it.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.SessionState
{
    internal sealed class SmartMapTransientSnapshot
    {
        public SmartMapTransientSnapshot(MapPoint center, double scale, Guid? activeBuildingId, Guid? selectedLevelId)
        {
            Center = center;
            Scale = scale;
            ActiveBuildingId = activeBuildingId;
            SelectedLevelId = selectedLevelId;
            // Stamped in the constructor, so this records when the snapshot was built, not when it
            // was saved.
            CapturedAt = DateTime.UtcNow;
        }

        public MapPoint Center { get; }
        public double Scale { get; }
        public Guid? ActiveBuildingId { get; }
        public Guid? SelectedLevelId { get; }
        public DateTime CapturedAt { get; }
    }

    internal sealed class SmartMapTransientStateStore : ISmartMapTransientStateStore
    {
        private readonly ConcurrentDictionary<SmartMapStateKey, SmartMapTransientSnapshot> _snapshots =
            new ConcurrentDictionary<SmartMapStateKey, SmartMapTransientSnapshot>();

        public bool TryGet(SmartMapStateKey key, out SmartMapTransientSnapshot snapshot)
        {
            return _snapshots.TryGetValue(key, out snapshot);
        }

        public void Save(SmartMapStateKey key, SmartMapTransientSnapshot snapshot)
        {
            // A null snapshot or an empty key is ignored silently, so TryGet on an empty key never
            // finds anything.
            if (snapshot == null || key.IsEmpty)
            {
                return;
            }

            // The indexer inserts or replaces, so the last write for a key wins.
            _snapshots[key] = snapshot;
        }

        public void Remove(SmartMapStateKey key)
        {
            _snapshots.TryRemove(key, out _);
        }
    }
}
