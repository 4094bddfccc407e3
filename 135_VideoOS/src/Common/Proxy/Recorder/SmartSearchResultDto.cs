using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed
    // When sending several hundred items in a search, then we do not want to
    // also send properties that values are null or zero.

    internal class SmartSearchResultDto : ISmartSearchResult
    {
        /// <summary>
        /// MotionMask and MotionAreas are interface-typed and may be left null when a result has
        /// nothing to send.
        /// </summary>
        public DateTime ImageTime { get; set; }
        public IImageMask MotionMask { get; set; }
        public IMotionAreaInfos MotionAreas { get; set; }
    }
}
