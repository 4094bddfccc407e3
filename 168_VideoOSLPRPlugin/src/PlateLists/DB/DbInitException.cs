/*
 * An exception that carries a Retry flag, which DatabaseManager.Init reads to decide between
 * waiting and trying again or logging and returning false. InitDatabase, ExecuteSQL and
 * CreateUnregistredPlateList all raise it through the three-argument constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Subclass for DB init exception
    /// </summary>
    [Serializable]
    public class DbInitException : Exception
    {
        /// <summary>
        /// Set only by the three-argument constructor. Every other constructor leaves it false,
        /// which Init treats as a failure it should not retry.
        /// </summary>
        public bool Retry { get; private set; }

        public DbInitException(bool retry, string message, Exception innerException)
            : base(message, innerException)
        {
            Retry = retry;
        }

        #region Copy from subclass
        public DbInitException()
        {
        }

        public DbInitException(string message) : base(message)
        {
        }

        public DbInitException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DbInitException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Pass through
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
