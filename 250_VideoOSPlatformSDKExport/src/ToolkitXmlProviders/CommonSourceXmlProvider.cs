/*
 * Wraps one toolkit source provider in a proxy, choosing it from the server identity in the given
 * FQID; the public constructor picks the inner provider through GetRelevantProvider and passes it
 * to the proxy base.
 */
namespace VideoOS.Platform.SDK.Export.ToolkitXmlProviders
{

    public class CommonSourceXmlProvider : VideoOS.Platform.Util.ToolkitXmlProviders.ProxyXmlProvider
    {
        public CommonSourceXmlProvider(FQID fqid, System.Guid streamId)
            : this(GetRelevantProvider(fqid, streamId))
        {
        }

        private CommonSourceXmlProvider(global::VideoOS.Platform.Util.ToolkitXmlProviders.BaseToolkitXmlProvider inner)
            : base(inner) 
        {
        }

        public static VideoOS.Platform.Util.ToolkitXmlProviders.BaseToolkitXmlProvider GetRelevantProvider(FQID fqid, System.Guid streamId)
        {
            string hostName = fqid.ServerId.ServerHostname;
            // Host-name suffixes are matched case-insensitively and checked before the server
            // type, so a matching host always gets the archive-file provider.
            if (hostName.EndsWith(".PQZ", System.StringComparison.OrdinalIgnoreCase) ||
                hostName.EndsWith(".INI", System.StringComparison.OrdinalIgnoreCase))
            {
                return new DbSourceXmlProvider { Fqid = fqid };
            }

            if ("BLK".Equals(fqid.ServerId.ServerType))
            {
                return new VideoOS.Platform.Util.ToolkitXmlProviders.XpcoDbSourceXmlProvider { Fqid = fqid };
            }

            // This fallback is the only provider that receives streamId; the other two ignore it.
            return new VideoOS.Platform.Util.ToolkitXmlProviders.IsSourceXmlProvider { Fqid = fqid, StreamId = streamId };
        }
    }
}
