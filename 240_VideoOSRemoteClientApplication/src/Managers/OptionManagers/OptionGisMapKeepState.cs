namespace VideoOS.RemoteClient.Application.Managers.OptionManagers
{
    /// <summary>
    /// Whether the map keeps its state between views.
    /// </summary>
    public enum OptionGisMapKeepState
    {
        AlwaysKeep,
        Disabled
    }
}
