using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Represents a line in a transaction.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class TransactionLine : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the id of the transaction the line belongs to.
        /// </summary>
        [DataMember]
        public long TransactionId { get; set; }

        /// <summary>
        /// Gets or sets the id of the line.
        /// </summary>
        [DataMember]
        public long LineId { get; set; }

        /// <summary>
        /// Gets or sets timestamp for when the line occurred.
        /// </summary>
        /// <value>The line time stamp.</value>
        [DataMember]
        public DateTime LineTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the content of the line.
        /// </summary>
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this line is the first in the transaction.
        /// </summary>
        [DataMember]
        public bool IsFirstLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this line is the last in the transaction.
        /// </summary>
        [DataMember]
        public bool IsLastLine { get; set; }

        /// <summary>
        /// Gets or sets the extension data, not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Compares transaction lines by their line id.
    /// </summary>
    public class TransactionLineComparer : IEqualityComparer<TransactionLine>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first transaction line.</param>
        /// <param name="y">The second transaction line.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(TransactionLine x, TransactionLine y)
        {
            // Covers the case where both are null, so two null lines count as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Equality uses only LineId, so lines with equal ids but different content or
            // transactions count as duplicates. For example, Distinct keeps only the first line
            // with LineId 7.
            if (x != null && y != null)
            {
                return x.LineId.Equals(y.LineId);
            }

            // One side is null and the other is not.
            return false;
        }

        /// <summary>
        /// Gets the hash code of the specified object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A hash code for the specified object, or 0 if it is null.
        /// </returns>
        public int GetHashCode(TransactionLine obj)
        {
            // Null hashes to 0, which agrees with Equals treating two nulls as equal.
            if (obj == null)
            {
                return 0;
            }

            // Must hash the same field that Equals compares, or hashed collections will miss
            // matches.
            return obj.LineId.GetHashCode();
        }
    }
}
