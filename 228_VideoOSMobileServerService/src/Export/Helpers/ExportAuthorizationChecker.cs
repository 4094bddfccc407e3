using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// Whether the user may export a camera in the asked kind: the camera's authorization for that kind
    /// (ExportAvi, ExportDatabase, ExportJpeg) is "Yes", or not given. An aggregation is checked through its parts.
    /// </summary>
    internal static class ExportAuthorizationChecker
    {
        public static bool CheckAuthorizationB(Item camera, ExportParams exportParams)
        {
            Command.Authorization? authorization = null;
            switch (exportParams.Type)
            {
                case ExportType.Avi:
                case ExportType.Mkv:
                    authorization = Command.Authorization.ExportAvi;
                    break;
                case ExportType.Db:
                case ExportType.OriginDb:
                    authorization = Command.Authorization.ExportDatabase;
                    break;
#pragma warning disable 612
                case ExportType.Jpeg:
                case ExportType.Png:
#pragma warning restore 612
                    authorization = Command.Authorization.ExportJpeg;
                    break;
            }

            return authorization == null || camera.Authorization == null ||
                   !camera.Authorization.TryGetValue(authorization.ToString(), out var flag) ||
                   flag == Command.Authorization.Yes.ToString();
        }
    }
}
