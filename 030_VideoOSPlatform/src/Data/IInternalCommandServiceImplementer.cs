using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Functions that implement the requests of a data source.
    /// </summary>
    /// <typeparam name="TDataType">Type of the data returned.</typeparam>
    public interface IInternalCommandServiceImplementer<TDataType>
    {
        /// <summary>
        /// Get the data nearest to a time.
        /// </summary>
        Func<object, FQID, DateTime, TDataType> GetNearest { get; }

        /// <summary>
        /// Get the data at a time.
        /// </summary>
        Func<object, FQID, DateTime, TDataType> GetAt { get; }

        /// <summary>
        /// Get the data at or before a time.
        /// </summary>
        Func<object, FQID, DateTime, TDataType> GetAtOrBefore { get; }

        /// <summary>
        /// Get the data after a time.
        /// </summary>
        Func<object, FQID, DateTime, TDataType> GetAfter { get; }

        /// <summary>
        /// Get the data before a time.
        /// </summary>
        Func<object, FQID, DateTime, TDataType> GetBefore { get; }

        /// <summary>
        /// Execute a command.
        /// </summary>
        Func<object, string, TDataType> Command { get; }

        /// <summary>
        /// Called when data is available.
        /// </summary>
        Action<TDataType> OnData { get; }

        /// <summary>
        /// Converts the data to source data.
        /// </summary>
        Func<TDataType, ISourceData> Convertor { get; }
    }
}
