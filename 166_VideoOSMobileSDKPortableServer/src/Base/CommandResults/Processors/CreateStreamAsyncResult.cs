namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors {
    using System;
    using Connection;
    using Server.Interfaces;

    /// <summary>
    /// Only stores the stream callback and alias. Replies are handled by the untyped base
    /// behaviour.
    /// </summary>
    [Obsolete]
    internal class CreateStreamAsyncResult : CommandAsyncResultBase {
        private readonly IOnVideoStream _onVideoStream;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CreateStreamAsyncResult" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="onVideoStream">Callback receiving video stream.</param>
        /// <param name="videoAlias">Optional video alias.</param>
        public CreateStreamAsyncResult(IConnection connection, IOnVideoStream onVideoStream,
            string videoAlias = "MeltaLioMobile/Video") : base(connection) {
            _onVideoStream = onVideoStream;
            VideoAlias = videoAlias;
        }

        /// <summary>
        ///     Gets the video alias.
        /// </summary>
        /// <value>The video alias.</value>
        public string VideoAlias { get; }
    }
}
