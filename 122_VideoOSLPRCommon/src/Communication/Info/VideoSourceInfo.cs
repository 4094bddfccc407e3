/*
 * Describes a video source by its id, name, owning site id and the id of its source camera.
 */
using System;

namespace VideoOS.LPR.Common.Communication.Info
{
    public class VideoSourceInfo
    {
        public Guid Id { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
        public Guid SourceCameraId { get; set; }
    }
}
