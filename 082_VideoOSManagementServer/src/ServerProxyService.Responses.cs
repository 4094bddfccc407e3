using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Management.Server
{
    internal partial class ServerProxyService
    {
        /// <summary>
        /// The responses that the proxy hands back from the server service: a response of the
        /// evidence lock family is refused on this path, as the lock size query's is (the proxy does
        /// not send evidence lock commands); the others pass, as their siblings do.
        /// </summary>
        internal partial class GetResponsesSecurityVisitor
        {
            /// <summary>
            /// A response that this visitor does not accept is refused, as the command visitor
            /// refuses the commands that it does not support.
            /// </summary>
            public void NotSupported(ResponseBase response)
            {
                throw new NotSupportedException();
            }

            public void Visit(ResponseEvidenceLock response)
            {
                NotSupported(response);
            }

            public void Visit(ResponseEvidenceLock2 response)
            {
                NotSupported(response);
            }

            public void Visit(ResponseRestoreEvidenceLock response)
            {
                NotSupported(response);
            }

            public void Visit(AnalyzeUpdateSecurityManagerResponse response)
            {
            }

            public void Visit(AutomaticDiscoveryResponse response)
            {
            }

            public void Visit(DatabaseResponseCreateArchive response)
            {
            }

            public void Visit(DatabaseResponseCreateStorage response)
            {
            }

            public void Visit(DatabaseResponseDeviceIdsWithoutMediaOnRecorder response)
            {
            }

            public void Visit(DatabaseResponseVerifyNewArchivePath response)
            {
            }

            public void Visit(DatabaseResponseVerifyStoragePath response)
            {
            }

            public void Visit(FailoverStatusResponse response)
            {
            }

            public void Visit(RecorderStatusResponse response)
            {
            }

            public void Visit(UpdateConfigurationManagerResponse response)
            {
            }

            public void Visit(UpdateSecurityManagerResponse response)
            {
            }
        }
    }
}
