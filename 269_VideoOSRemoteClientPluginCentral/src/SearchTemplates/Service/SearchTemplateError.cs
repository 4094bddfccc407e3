/*
 * Error kinds a search-template service call can report, as an abstract base with one sealed
 * subclass per kind. The manager matches on the subclass to pick a localized message.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public abstract class SearchTemplateError
{
}

public sealed class UnknownSearchTemplateError : SearchTemplateError
{
    public string Message { get; private set; }

    /// <summary>
    /// Defaults Message to empty, so this constructor never hands the manager's error log a null
    /// message.
    /// </summary>
    public UnknownSearchTemplateError()
    {
        Message = string.Empty;
    }
    public UnknownSearchTemplateError(string message)
    {
        Message = message;
    }
}
public sealed class NotFoundSearchTemplateError : SearchTemplateError
{
}
public sealed class NotSupportedSearchTemplateError : SearchTemplateError
{
}
public sealed class CommunicationSearchTemplateError : SearchTemplateError
{
}
public sealed class NotAuthorizedSearchTemplateError : SearchTemplateError
{
}
public sealed class TimeoutSearchTemplateError : SearchTemplateError
{
}
