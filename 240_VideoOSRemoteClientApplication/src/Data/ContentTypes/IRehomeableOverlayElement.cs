/*
 * An overlay element that can be asked to refresh its overlay layout.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentTypes;

public interface IRehomeableOverlayElement
{
    void RefreshOverlayLayout();
}
