using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// IAggregateFeedDictionary
    /// </summary>
    public interface IAggregateFeedDictionary : IDictionary<string, ILicenseFeed>
    {
        /// <summary>
        /// Gets the indexes of cameras that is enabled.
        /// </summary>
        /// <value>The enabled camera indexes.</value>
        int[] EnabledCameraIndexes { get; }
    }
}
