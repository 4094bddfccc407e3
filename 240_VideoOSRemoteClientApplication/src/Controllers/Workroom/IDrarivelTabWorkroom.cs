/*
 * A tab workroom that also exposes a WorkSpacePlugin, read-only.
 */
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

public interface IDrarivelTabWorkroom : ITabWorkroom
{
    WorkSpacePlugin WorkSpacePlugin { get; }
}
