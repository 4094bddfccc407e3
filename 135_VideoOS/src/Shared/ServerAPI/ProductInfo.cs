/*
 * Exposes a product's identity and version parts read-only, forwarding each property to the
 * wrapped IProductInfo on every access. Version parts are kept as strings, and nothing here
 * combines them into one version string or compares them numerically.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// The parts of a product version
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Wrapped product description; the class holds no other state.
        /// </summary>
        private IProductInfo _productInfo;
        /// <summary>
        /// The full name of the server or client application
        /// </summary>
        public string ProductName
        {
            get { return _productInfo.ProductName; }
        }
        /// <summary>
        /// The server or core application ID.
        /// </summary>
        public Guid ProductLine
        {
            get { return _productInfo.ProductLine; }
        }

        /// <summary>
        /// The product code
        /// </summary>
        public int ProductCode
        {
            get { return _productInfo.ProductCode; }
        }

        /// <summary>
        /// The Vendor Id
        /// </summary>
        public Guid VendorId
        {
            get { return _productInfo.VendorId; }
        }

        /// <summary>
        /// The sub product identifier
        /// </summary>
        public Guid SubProduct
        {
            get { return _productInfo.SubProduct; }
        }

        /// <summary>
        /// The major version number
        /// </summary>
        public string MajorVersion
        {
            // Returned exactly as the source holds it. No parsing or validation happens here, so
            // non-numeric text passes through, as it does for the other version parts.
            get { return _productInfo.MajorVersion; }
        }

        /// <summary>
        /// The minor version number
        /// </summary>
        public string MinorVersion
        {
            get { return _productInfo.MinorVersion; }
        }

        /// <summary>
        /// The service release number
        /// </summary>
        public string ServiceVersion
        {
            get { return _productInfo.ServiceVersion; }
        }

        /// <summary>
        /// The build code reflecting how the applcation was built
        /// </summary>
        public string BuildConfiguration
        {
            get { return _productInfo.BuildConfiguration; }
        }

        /// <summary>
        /// The build number
        /// </summary>
        public string BuildNumber
        {
            get { return _productInfo.BuildNumber; }
        }
        /// <summary>
        /// The time of the build
        /// </summary>
        public DateTime BuildDate
        {
            get { return _productInfo.BuildDate; }
        }

        /// <summary>
        /// Stores the reference without copying or a null check. A null argument only fails when a
        /// property is first read, and later changes to the source show through.
        /// </summary>
        public ProductInfo(IProductInfo productInfo)
        {
            _productInfo = productInfo;
        }
    }
}
