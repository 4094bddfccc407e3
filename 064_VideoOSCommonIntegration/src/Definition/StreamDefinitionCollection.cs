namespace VideoOS.Common.Integration.Definition
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of stream definitions
    /// </summary>
    public class StreamDefinitionCollection : KeyedCollection<StreamHwid, StreamDefinition>
    {
        /// <summary>
        /// Initializes a new instance of the StreamDefinitionCollection class
        /// </summary>
        public StreamDefinitionCollection()
        {
        }

        /// <summary>
        /// Gets the name of the stream corresponding to the item.
        /// </summary>
        /// <param name="item">
        /// The stream definition
        /// </param>
        /// <returns>
        /// The stream id
        /// </returns>
        protected override StreamHwid GetKeyForItem(StreamDefinition item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // Keyed by the hwid of the stream's capabilities; streams with the same hwid cannot be
            // stored together.
            return item.Hwid;
        }

        /// <summary>
        /// Gets a stream definition from the collection, or null if no stream definition is found.
        /// </summary>
        /// <param name="referenceId">The reference id of the stream definition to find</param>
        /// <returns>The stream definition if found, otherwise null</returns>
        public StreamDefinition FindByReferenceId(Guid referenceId)
        {
            // A linear scan, since the collection is keyed by hwid rather than reference id.
            foreach (StreamDefinition streamDefinition in this)
            {
                if (streamDefinition.ReferenceId == referenceId)
                {
                    return streamDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a stream from the collection, or null if no stream is found.
        /// </summary>
        /// <param name="hwid">The hwid of the stream to find</param>
        /// <param name="value">The stream if found, otherwise null</param>
        /// <returns>True if stream is found, otherwise false</returns>
        public bool TryGetValue(StreamHwid hwid, out StreamDefinition value)
        {
            value = null;
            try
            {
                value = this[hwid];
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
