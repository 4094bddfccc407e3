namespace VideoOS.Transact.Server.Session
{
    /// <summary>
    /// Interface for any object capable of providing live transaction lines.
    /// </summary>
    internal interface ILiveTransactionLineProvider
    {
        /// <summary>
        /// An event to subscribe to in order to receive transactions as they hit the transaction source.
        /// </summary>
        event System.EventHandler<TransactionLineEventArgs> TransactionLineAdded;
    }
}
