namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service
{
    /// <summary>
    /// Indicates that a search template operation was canceled
    /// </summary>
    public sealed class CanceledSearchTemplateError : SearchTemplateError
    {
    }
}
