using System;

using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to license component
    /// </summary>
    public interface ILicenseComponent : IDisposable
    {
        /// <summary>
        /// Query the latest license modified time for licenses.
        /// </summary>
        /// <returns>The latest modified time.</returns>
        DateTime QueryLicenseModifiedTime();

        /// <summary>
        /// Query the license document.
        /// </summary>
        /// <returns></returns>
        ILicenseDocument QueryLicenseDocument();

        /// <summary>
        /// Query license item by id
        /// </summary>
        /// <param name="id">the license id</param>
        /// <returns>the license item</returns>
        ILicenseInfo QueryLicenseItemById(Guid id);

        /// <summary>
        /// Add or update license item safely. If item has been updated by another instance last modified time will be incorrect.
        /// </summary>
        /// <param name="id">Id of license to modify.</param>
        /// <param name="previousLastModified">Previous last modified.</param>
        /// <param name="data">Raw license data.</param>
        void SafelyAddOrUpdateLicenseItem(Guid id, DateTime previousLastModified, byte[] data);
    }

    /// <summary>
    /// Intefeace to license info.
    /// </summary>
    public interface ILicenseInfo
    {
        /// <summary>
        /// LastModified property
        /// </summary>
        DateTime LastModified { get; set; }

        /// <summary>
        /// Data property
        /// </summary>
        byte[] Data { get; set; }

        /// <summary>
        /// DataAsString property
        /// </summary>
        string DataAsString { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        Guid Id { get; set; }
    }
}
