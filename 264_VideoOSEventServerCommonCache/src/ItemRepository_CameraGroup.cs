/*
 * Keeps a map from camera group id to that group's cameras, rebuilt from a server configuration.
 * The map shares the repository's lock: rebuilding clears and refills it under the write lock, and
 * lookups take the read lock.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using Integration::VideoOS.Shared.ServerAPI;

namespace VideoOS.EventServer.Common.Cache
{
    public partial class ItemRepository : IItemRepository, ICameraGroupRepository
    {
        private readonly Dictionary<Guid, List<Camera>> _cameraGroups = new Dictionary<Guid, List<Camera>>();

        public void UpdateCameraGroup(ServerConfiguration config)
        {
            _lock.EnterWriteLock();
            try
            {
                _cameraGroups.Clear();
                UpdateCameraGroup(config.CameraGroups);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Walks nested groups depth first, so a group's list holds only its own cameras, not its
        /// subgroups'. A repeated group id makes Dictionary.Add throw.
        /// </summary>
        private void UpdateCameraGroup(IEnumerable<Group> cameraGroups)
        {
            foreach (CameraGroup c in cameraGroups)
            {
                _cameraGroups.Add(c.GroupId, c.Cameras.ToList());
                UpdateCameraGroup(c.CameraGroups);
            }
        }

        public virtual IReadOnlyCollection<Guid> GetCameraIdsByGroupId(Guid groupId)
        {
            _lock.EnterReadLock();
            try
            {
                // An unknown group gives an empty collection, never null.
                if (_cameraGroups.TryGetValue(groupId, out var items))
                    return items.ConvertAll(x => x.DeviceId).AsReadOnly();

                return new List<Guid>().AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
    }
}
