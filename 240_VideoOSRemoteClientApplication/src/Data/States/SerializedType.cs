namespace VideoOS.RemoteClient.Application.Data.States
{
    /// <summary>
    /// Where a state is saved: on the server for the user, or on this machine (for all users, for the
    /// user, or for the user on the current server).
    /// </summary>
    public enum SerializedType
    {
        ServerGeneral,
        LocalMachineGeneral,
        LocalMachineUser,
        LocalMachineUserServer
    }
}
