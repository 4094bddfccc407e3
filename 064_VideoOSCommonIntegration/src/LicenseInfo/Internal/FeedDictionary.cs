using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Represents a dictionary that holds a port name and number of occurances. (e.g. Number of Cameras).
    /// Mostly used to describe what number of cameras a recorder has or would like to have based on license method.
    /// </summary>
    [Serializable]
    internal sealed class FeedDictionary : Dictionary<string, ILicenseFeed>, IFeedDictionary
    {
        public FeedDictionary(){}

        /// <summary>
        /// Required so the Serializable dictionary can be rebuilt on deserialization.
        /// </summary>
        private FeedDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Increment count of feed.
        /// </summary>
        /// <param name="feedType">Feed name</param>
        /// <param name="count">Number of times the feed is present</param>
        public void IncrementCount(string feedType, Int32 count)
        {
            // The first occurrence creates the feed with the given count; later calls add to it.
            // Keys are case-sensitive, so "Camera" and "camera" are counted separately.
            if (!ContainsKey(feedType))
                Add(feedType, new Feed(feedType, count));
            else
                this[feedType].Count += count;
        }

        /// <summary>
        /// Increment count of feed (normally one at the time).
        /// </summary>
        /// <param name="feedType">Feed name</param>
        public void IncrementCount(string feedType)
        {
            // Adds one.
            IncrementCount(feedType, 1);
        }
    }
}
