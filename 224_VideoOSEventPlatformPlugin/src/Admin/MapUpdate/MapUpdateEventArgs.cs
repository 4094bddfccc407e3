/*
 * Passes a list of map update data and an error to event handlers; both are fixed in the
 * constructor and exposed through read-only properties.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Event.PlatformPlugin.Admin.MapUpdate
{
    public class MapUpdateEventArgs : EventArgs
    {
        private List<MapUpdateData> _maps;
        private Exception _error;

        /// <summary>
        /// Stores both references as given, with no null check or copy.
        /// </summary>
        public MapUpdateEventArgs(List<MapUpdateData> maps, Exception error)
        {
            _maps = maps;
            _error = error;
        }

        public List<MapUpdateData> Maps
        {
            get
            {
                return _maps;
            }
        }

        public Exception Error
        {
            get
            {
                return _error;
            }
        }
    }
}
