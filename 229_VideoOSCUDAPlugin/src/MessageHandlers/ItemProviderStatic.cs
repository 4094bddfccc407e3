/*
 * Looks up items in the platform's Configuration singleton. The parent lookups request the item
 * with the source's ParentId on the same ServerId, always as Kind.Server.
 */
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class ItemProviderStatic
    {
        public static Item GetItem(FQID fqid)
        {
            return VideoOS.Platform.Configuration.Instance.GetItem(fqid);
        }

        public static Item GetParent(FQID fqid)
        {
            return VideoOS.Platform.Configuration.Instance.GetItem(fqid.ServerId, fqid.ParentId, Kind.Server);
        }

        public static Item GetParent(Item source)
        {
            return VideoOS.Platform.Configuration.Instance.GetItem(source.FQID.ServerId, source.FQID.ParentId, Kind.Server);
        }
    }
}
