using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Holds a type of streams available on specific hardware device
    /// </summary>
    public class StreamType
    {
        /// <summary>
        /// Id of the stream type
        /// </summary>
        public Guid Id;

        /// <summary>
        /// Name of the stream type
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets information about type properties
        /// </summary>
        public Dictionary<string, string> Properties;
    }
}
