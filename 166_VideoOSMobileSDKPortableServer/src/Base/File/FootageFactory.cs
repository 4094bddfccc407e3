using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.File
{
    /// <summary>
    /// Builds uploaders that all share the connection given here. The connection supplies their
    /// server address and the investigation calls used to cancel.
    /// </summary>
    internal class FootageFactory : IFootageFactory
    {
        private readonly Connection.Connection _connection;

        public FootageFactory(Connection.Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Creates the uploader for a footage stream opened on the server.
        /// </summary>
        /// <param name="response">Response of the footage stream request.</param>
        public UploadData CreateUploadData(RequestFootageStreamResponse response)
        {
            return new UploadData(response, _connection);
        }
    }
}
