/*
 * Holds a map's zoom limits and its home and current views, and can be persisted through
 * IPersistable.
 */
using System;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map's settings (<see cref="Settings.MapSettings"/>): its zoom range, home location and current view.
    /// </summary>
    public interface IMapSettings : IPersistable
    {
        double ZoomMax { get; set; }

        double ZoomMin { get; set; }

        Guid HomeLocationId { get; set; }

        MapPoint HomeLocationPosition { get; set; }

        double HomeLocationScale { get; set; }

        /// <summary>
        /// The default location can only be read, unlike the settable home and current locations.
        /// </summary>
        MapPoint DefaultLocationPosition { get; }

        double DefaultLocationScale { get; }

        MapPoint CurrentLocation { get; set; }

        double CurrentScale { get; set; }

        Guid Id { get; }

        bool IsDirty { get; }

        /// <summary>
        /// Loading the home location is asynchronous, and HomeLocationChanged reports changes to
        /// it.
        /// </summary>
        Task LoadInitialHomeLocation();

        event EventHandler HomeLocationChanged;
    }
}
