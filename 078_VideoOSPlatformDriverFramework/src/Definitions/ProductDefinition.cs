using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Specifies a certain Product that is supported by the driver
    /// </summary>
    public sealed class ProductDefinition
    {
        /// <summary>
        /// Product Id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Product name
        /// </summary>
        public string Name { get; set; }
    }
}
