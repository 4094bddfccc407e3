namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The server communication of one client: object handling, server functions and security,
    /// as each communicator implements them.
    /// </summary>
    internal interface IServer : IServerObjectHandling, IServerFunctions, ISecurity
    {
    }
}
