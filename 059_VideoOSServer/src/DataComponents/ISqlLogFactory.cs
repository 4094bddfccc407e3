using VideoOS.Common.Integration;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Interface for MessagingManager SQL based factories (each version of the database should have a dedicated factory implementation)
    /// </summary>
    public interface ISqlLogFactory
    {
        #region Methods

        /// <summary>
        /// Creates a SQL log processor.
        /// </summary>
        /// <returns>The new instance.</returns>
        ISqlLogProcessor CreateSqlLogProcessor();

        #endregion
    }
}
