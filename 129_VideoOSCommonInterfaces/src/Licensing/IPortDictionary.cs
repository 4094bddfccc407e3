using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// IPortDictionary
    /// </summary>
    public interface IPortDictionary : IDictionary<string, IPort>
    {
        /// <summary>
        /// Incrementing the count of an existing feed type. Does nothing if feed type does not exist.
        /// </summary>
        /// <param name="feedType">Type of the feed.</param>
        /// <param name="count">The count.</param>
        void IncrementCount(string feedType, int count);

        /// <summary>
        /// Incrementing the count of an existing feed type. Does nothing if feed type does not exist.
        /// </summary>
        /// <param name="feedType">Type of the feed.</param>
        void IncrementCount(string feedType);
    }
}
