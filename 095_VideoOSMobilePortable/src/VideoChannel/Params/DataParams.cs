using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Base class for data parameters; derived classes keep their present-bits in _paramMask.
    /// </summary>
    public class DataParams
    {
        /// <summary>
        /// bit field of valid parameters
        /// </summary>
        protected uint _paramMask;

        /// <summary>
        /// Video identifier.
        /// </summary>
        public virtual Guid StreamId { get; set; }

        public virtual StreamParamsHelper.ByteOrder ByteOrder { get; set; }
    }
}
