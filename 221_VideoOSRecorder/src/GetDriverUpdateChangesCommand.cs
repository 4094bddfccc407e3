using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Request the list of updated hardware.
    /// </summary>
    internal sealed class GetDriverUpdateChangesCommand : CommandBase, ICommandWithSource
    {
        /// <inheritdoc cref="CommandBase" />
        public override string ToString()
        {
            // Returns only the type name, so log output does not tell apart commands for different
            // hardware.
            return GetType().Name;
        }
        /// <summary>
        /// Id of the hardware being updated.
        /// </summary>
        public Guid HardwareId { get; private set; }
        /// <summary>
        /// Name of the hardware being updated.
        /// </summary>
        public string HardwareName { get; private set; }
        /// <summary>
        /// Hardware unique ProductId. (DeviceTemplate)
        /// </summary>
        public string ProductId { get; private set; }
        /// <summary>
        /// The number of times it was attempting to fetch the driver updated list, and failed to generate one.
        /// </summary>
        public int Retries { get; set; }

        /// <summary>
        /// Constructor for the driver update list.
        /// </summary>
        /// <param name="hardwareId">Id of the hardware.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="productId">Hardware product id.</param>
        public GetDriverUpdateChangesCommand(Guid hardwareId, string hardwareName, string productId)
        {
            HardwareId = hardwareId;
            HardwareName = hardwareName;
            ProductId = productId;
            // Retries starts at zero and stays publicly settable so the same command can be
            // re-queued with its attempt count raised.
            Retries = 0;
        }
        #region ICommandWithSource Members

        /// <summary>
        /// Implemented explicitly, so SourceId is reached only through the interface and always
        /// equals HardwareId.
        /// </summary>
        Guid ICommandWithSource.SourceId => HardwareId;

        #endregion
    }
}
