using System;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector
{
    /// <summary>
    /// The class handling transaction data entry from a <see cref="VideoOS.Platform.Transact.Connector.ConnectorInstance"/>.
    /// The class maintains a queue of transaction lines, so the <see cref="VideoOS.Platform.Transact.Connector.ConnectorInstance"/>
    /// can add transaction lines regardless of whether they are successfully persisted.
    /// </summary>
    public interface ITransactionDataReceiver
    {
        /// <summary>
        /// Writes a transaction line to the data storage asynchronously.
        /// The timestamp attributed to the <paramref name="rawData"/> is the current time.
        /// </summary>
        /// <param name="rawData">The raw data received from an external data source.</param>
        void WriteRawData(byte[] rawData);

        /// <summary>
        /// Writes a transaction line to the data storage asynchronously, given the <paramref name="timestamp"/> when the <paramref name="rawData"/> was received.
        /// </summary>
        /// <param name="rawData">The raw data received from an external data source.</param>
        /// <param name="timestamp">The timestamp when the <paramref name="rawData"/> was received.</param>
        void WriteRawData(byte[] rawData, DateTime timestamp);

        /// <summary>
        /// The timestamp of the last remove operation against the database.
        /// All written raw data that has an earlier timestamp than this are
        /// removed and will not be accepted anymore.
        /// </summary>
        DateTime MinimalAcceptedTimestamp { get; }
    }
}
