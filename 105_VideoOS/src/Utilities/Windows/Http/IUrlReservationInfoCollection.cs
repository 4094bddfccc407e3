using System.Collections.Generic;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Collection of url reservations
    /// </summary>
    public interface IUrlReservationInfoCollection : IEnumerable<UrlReservationAccessControlEntry>
    {
        /// <summary>
        /// The url reservation
        /// </summary>
        UrlPrefix UrlReservation { get; }

        /// <summary>
        /// The total number of access control entries
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns an access control entry by index
        /// </summary>
        UrlReservationAccessControlEntry this[int index] { get; }
    }
}
