/*
 * Holds fixed Guid identifiers for camera filter kinds, which the report viewer compares against
 * tile filter types and the dashboard extensions wrapper exposes.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.UI.Common.WPF.Dashboard.Types;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    public static class CameraGroupings
    {
        public static readonly Guid SingleCameraGroup = new Guid("5AE874DE-2E4E-469E-B55C-8D2EF5F7D844");
        public static readonly Guid SingleCamera = new Guid("D6502C98-1DF0-4503-952E-BAC4DC0536F4");
        public static readonly Guid AllCameras = new Guid("0E1B0AD3-F67C-4D5F-B792-4BD6C3CF52F8");
    }
}
