namespace VideoOS.Management.Server
{
    using System;
    using VideoOS
    .Utilities;

    /// <summary>
    /// A HardwareBlock blocks a hardware Id for a period of time.
    /// </summary>
    public sealed class HardwareBlock
    {
        /// <summary>
        /// Id of block.
        /// </summary>
        public Int32 Id { get; set; }

        /// <summary>
        /// Id of hardware being blocked.
        /// </summary>
        public String HardwareId { get; set; }

        /// <summary>
        /// Time when block expires.
        /// </summary>
        public DateTime Expires { get; set; }

        /// <summary>
        /// Optional information identifying owner.
        /// </summary>
        public String Owner { get; set; }

        /// <summary>
        /// Optional data.
        /// </summary>
        public String Data { get; set; }
    }
}
