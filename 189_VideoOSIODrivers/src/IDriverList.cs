using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Describes a driver list.
    /// </summary>
    public interface IDriverList
    {
        /// <summary>
        /// Gets an IEnumerable for iteration of references to the drivers.
        /// </summary>
        /// <value>IEnumerable of drivers.</value>
        IEnumerable<IDriverReference> DriverReferences
        {
            // Read-only view; Refresh reloads the list.
            get;
        }

        /// <summary>
        /// Gets a value indicating which URI schemes the DeviceDriver are able to handle.
        /// </summary>
        /// <value>URI schemes as flags.</value>
        Schemes DriverSchemes
        {
            // Flags, so one value can hold several schemes.
            get;
        }

        /// <summary>
        /// Refresh this instance. 
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets a driver reference based on a product id.
        /// </summary>
        /// <param name="productId">The product id of the driver.</param>
        /// <returns>DriverReference.</returns>
        DriverReference GetByProductId(string productId);

        /// <summary>
        /// Gets a driver reference based on a driver id.
        /// </summary>
        /// <param name="driverId">The driver id.</param>
        /// <returns>DriverReference.</returns>
        IDriverReference GetByDriverId(Guid driverId);

        /// <summary>
        /// Gets a driver reference based on a driver number.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>DriverReference.</returns>
        IDriverReference GetByDriverNumber(int driverNumber);

        /// <summary>
        /// Gets driver activation information about the attachment decoder.
        /// </summary>
        /// <returns>Returns the driver activation information about the attachment decoder if availible, otherwise null.</returns>
        DriverActivationInformation GetAttachmentDecoderActivationInformation();
    }
}
