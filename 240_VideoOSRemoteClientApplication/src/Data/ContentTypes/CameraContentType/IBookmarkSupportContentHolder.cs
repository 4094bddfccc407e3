namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

/// <summary>
/// The bookmark end point is the current position plus the configured duration plus the lead time.
/// With quickBookmark set, no grace period is used.
/// </summary>
public interface IBookmarkSupportContentHolder
{
    // Returns true if the user has configured, in the view, that the bookmark button shall be visible, false otherwise.
    bool BookmarkSupportEnabled { get; }

    /// <summary>
    /// Creates a bookmark with start and endpoint, 
    /// the endpoint is the current location plus the time (in seconds) defined in settings plus lead time in settings
    /// </summary>
    /// <param name="quickBookmark"> This controlls wheter the creation process shall use a grace period or not. If true, it shall not use grace period and the endpoint of the bookmark shall be as narrow as possible.
    /// If false, a grace period of x seconds shall be requested before the endpoint of the bookmark is calculated. In the current implementation the time during this period is included in the endpoint.
    /// When the creation is done, a dialog box shall be shown which indicates that the creation succeeded or failed respectively.
    /// If false is passed, a user interface shall be shown and the bookmark is stored when the user confirm that he/she wants to create the bookmark. 
    /// </param>
    void CreateBookmark(bool quickBookmark);
}
