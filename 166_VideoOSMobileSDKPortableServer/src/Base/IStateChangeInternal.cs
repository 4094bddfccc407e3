namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Read and change access to the connection state, using ConnectionStates values.
    /// </summary>
    public interface IStateChangeInternal
    {
        /// <summary>
        /// Server connection state
        /// </summary>
        ConnectionStates State { get; }

        /// <summary>
        /// Change server connection state
        /// </summary>
        /// <param name="state">Changing to this state</param>
        void ChangeState(ConnectionStates state);
    }
}
