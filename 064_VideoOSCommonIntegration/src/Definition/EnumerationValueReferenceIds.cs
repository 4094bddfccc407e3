using System;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Container class for fixed enumeration value definition guids.
    /// </summary>
    public static class EnumerationValueReferenceIds
    {
        /// <summary>
        /// AAC audio codec.
        /// </summary>
        public static readonly Guid AacAudioCodec = new Guid("533E3B0E-E1A5-4CA6-ACBF-17DE9578A9E0");
    }
}
