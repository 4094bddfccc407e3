using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Read-only description of a hardware driver.
    /// </summary>
    public interface IHardwareDriver
    {
        /// <value>The id.</value>
        Guid Id { get; }

        /// <value>The name.</value>
        string Name { get; }

        /// <value>The number.</value>
        int Number { get; }

        /// <value>Name of the group.</value>
        string GroupName { get; }

        /// <value>The use count.</value>
        int UseCount { get; }
    }
}
