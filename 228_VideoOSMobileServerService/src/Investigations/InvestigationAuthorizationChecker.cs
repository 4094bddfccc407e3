using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Investigations
{
    /// <summary>
    /// An investigation may hold only cameras that the user sees (that the user's retriever finds).
    /// </summary>
    internal static class InvestigationAuthorizationChecker
    {
        public static ErrorCodes CheckAuthorization(IEnumerable<Guid> cameras, ItemRetriever cameraRetriever)
        {
            return cameras == null || cameras.All(cameraId => cameraRetriever(cameraId, Kind.Camera) != null)
                ? ErrorCodes.NoError
                : ErrorCodes.AccessDenied;
        }
    }
}
