namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors {
    using System;
    using Connection;

    /// <summary>
    /// Adds nothing to the base, so OnCommand returns an untyped BaseCommandResponse.
    /// </summary>
    [Obsolete]
    internal class CreateFootageStreamAsyncResult : CommandAsyncResultBase {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CreateFootageStreamAsyncResult" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public CreateFootageStreamAsyncResult(Connection connection) : base(connection) {
        }
    }
}
