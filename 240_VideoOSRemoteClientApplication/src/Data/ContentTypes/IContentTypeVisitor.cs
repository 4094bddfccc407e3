/*
 * Visitor over content types, with one Visit overload per concrete type plus a ContentTypeBase
 * overload. Every overload returns object, so callers cast the result.
 */
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes;

public interface IContentTypeVisitor
{
    object Visit(ContentTypeBase unknownContentType);
    object Visit(AudioContentType.AudioContentType audioContentType);
    object Visit(CameraContentType.CameraContentType cameraContentType);
    object Visit(EmptyContentType.EmptyContentType emptyContentType);
    object Visit(ReportingType.ReportingContentType reportingContentType);
    object Visit(UnknownContentType.UnknownContentType unknownContentType);
    object Visit(PlatformContentType platformContentType);
}
