namespace VideoOS.RemoteClient.Application.Managers.SearchManagers
{
    /// <summary>
    /// Whether search results mark the found objects on their images (the search plug-in keeps the choice in its state).
    /// </summary>
    public enum SearchObjectIndicationsEnum
    {
        Show,
        Hide,
        On
    }
}
