using System;
using VideoOS.Platform.Primitives;


namespace VideoOS.Common.Integration.Media
{
    public class NullKeyframe : GenericFrame
    {
        /// <summary>
        /// Empty frame that GenericFrame.IsNullKeyframe recognizes by its type.
        /// </summary>
        public NullKeyframe() : base(null, DateTime.MinValue, 0)
        { }
    }
}
