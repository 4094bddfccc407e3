namespace VideoOS.Platform.SDK.Facades
{
    /// <summary>
    /// The environment's client control (ClientControl.Instance) behind an interface.
    /// </summary>
    internal interface IClientControlFacade
    {
        void Close();
    }

    internal class ClientControlFacade : IClientControlFacade
    {
        public void Close()
        {
            ClientControl.Instance?.Close();
        }
    }
}
