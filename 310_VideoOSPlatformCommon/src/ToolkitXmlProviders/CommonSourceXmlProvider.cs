/*
 * Chooses the toolkit XML provider that describes a device's media source and wraps it in the
 * proxy base, so callers use one type whatever the server kind. The public constructor resolves
 * the inner provider through GetRelevantProvider.
 */
using VideoOS.Platform.Util.ToolkitXmlProviders;
using System;


namespace VideoOS.Platform.Common.ToolkitXmlProviders
{
    /// <summary>
    /// Dependent on server type, select XML provider. 
    /// </summary>
    internal class CommonSourceXmlProvider : ProxyXmlProvider
    {
        public CommonSourceXmlProvider(FQID fqid, Guid streamId) 
            : this(GetRelevantProvider(fqid, streamId))
        {
            
        }

        private CommonSourceXmlProvider(BaseToolkitXmlProvider inner) 
            : base(inner)
        {
           
        }

        public static BaseToolkitXmlProvider GetRelevantProvider(FQID fqid, Guid streamId)
        {
            //Dependent on server type, return either xpco/toolkit or IPI stack sources
            if (fqid.ServerId.ServerType == "BLK")
                return new XpcoDbSourceXmlProvider {Fqid = fqid};

            // Every server type other than BLK uses this provider, which also needs the stream id.
            // The BLK branch ignores streamId.
            return  new IsSourceXmlProvider
            {
                Fqid = fqid,
                StreamId = streamId
            };
        }
    }
}
