/*
 * Carries the map that a map change moved to, and rejects a null map at construction, so handlers
 * can read NewMap without checking it.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using VideoOS.RemoteClient.Application.Annotations;

using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal class MapChangedEventArgs : EventArgs
    {
        internal MapChangedEventArgs([NotNull] TypeForTree newMap)
        {
            if (newMap == null)
                throw new ArgumentNullException();

            NewMap = newMap;
        }

        [NotNull]
        internal TypeForTree NewMap { get; }
    }
}
