/*
 * Data holder implementing IProductInfo with plain auto-properties and no logic of its own.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class ProductInfo : IProductInfo
    {
        #region Properties

        public string ProductName { get; set; } = null!;
        public Guid ProductLine { get; set; }
        public int ProductCode { get; set; }
        public Guid VendorId { get; set; }
        public Guid SubProduct { get; set; }
        /// <summary>
        /// The version parts are kept as separate strings, not a System.Version. Every string
        /// property starts null until assigned, and BuildDate defaults to DateTime.MinValue.
        /// </summary>
        public string MajorVersion { get; set; } = null!;
        public string MinorVersion { get; set; } = null!;
        public string ServiceVersion { get; set; } = null!;
        public string BuildConfiguration { get; set; } = null!;
        public string BuildNumber { get; set; } = null!;
        public DateTime BuildDate { get; set; }
        #endregion Properties
    }
}
