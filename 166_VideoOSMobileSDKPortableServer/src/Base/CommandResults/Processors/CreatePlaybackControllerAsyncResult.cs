namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors {
    using System;
    using Server.Interfaces;

    /// <summary>
    /// Adds nothing to the base, so OnCommand returns an untyped BaseCommandResponse.
    /// </summary>
    [Obsolete]
    internal class CreatePlaybackControllerAsyncResult : CommandAsyncResultBase {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CreatePlaybackControllerAsyncResult" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CreatePlaybackControllerAsyncResult(IConnection connection) : base(connection) {
        }
    }
}
