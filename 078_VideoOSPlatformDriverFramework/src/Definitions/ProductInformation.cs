using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Information about a product, returned by the HardwareManager.Discover() function
    /// </summary>
    [Serializable]
    public sealed class ProductInformation
    {
        /// <summary>
        /// Id of the product, must be the same as one of the products returned in the <see cref="DriverInfo"/>
        /// </summary>
        public Guid HardwareId { get; internal set; }

        /// <summary>
        /// Id of the product, must be the same as one of the products returned in the <see cref="DriverInfo"/>
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Name of the product
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// The version of the product
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Mac address of the device
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// Firmware version of the product
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Firmware of the product
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// Hardware name of the product
        /// </summary>
        public string HardwareName { get; set; }

        /// <summary>
        /// Serial Number of the device
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Rewrite Tostring method, to avoid that product name is an object.
        /// </summary>
        /// <returns>ProductName</returns>
        public override string ToString() => "ProductInformation: " + (ProductName ?? "Unknown ProductName");
    }
}
