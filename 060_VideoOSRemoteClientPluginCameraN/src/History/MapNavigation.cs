using System.Collections.Generic;
using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.History
{
    /// <summary>
    /// Class that contains all navigation of a map. Normal one map will only contain one camera. 
    /// However, in some cases one map can contain more than one camera, therefore more than one
    /// navigation history for a map.
    /// </summary>
    internal class MapNavigation : ICloneable
    {
        private string _mapId;
        /// <summary>
        /// Kept oldest first; NavigationHistory trims index 0 and reads or removes the last entry.
        /// </summary>
        private List<InternalNavigation> _navigations = new List<InternalNavigation>();

        internal MapNavigation(string mapId)
        {
            _mapId = mapId;
        }

        internal string MapId
        {
            get { return _mapId; }
            set { _mapId = value; }
        }

        internal List<InternalNavigation> Navigations
        {
            get { return _navigations; }
            private set { _navigations = value; }
        }

        /// <summary>
        /// Deep copy: each navigation is cloned into a new list, so changing the clone's list never
        /// alters this instance's history.
        /// </summary>
        public object Clone()
        {
            MapNavigation mapNavigationClone = new MapNavigation(_mapId);
            List<InternalNavigation> navigationsClone = new List<InternalNavigation>();
            foreach (InternalNavigation internalNavigation in _navigations)
            {
                navigationsClone.Add((InternalNavigation)internalNavigation.Clone());
            }
            // Navigations has a private setter, so only this class can swap in the copied list.
            mapNavigationClone.Navigations = navigationsClone;
            return mapNavigationClone;
        }
    }
}
