using System;

namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Site Information
    /// </summary>
    public class SiteInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Is this an LPR site?
        /// </summary>
        public bool IsLPRSite { get; set; }
    }

    /// <summary>
    /// VideoSource Information
    /// </summary>
    public class VideoSourceInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// SiteID
        /// </summary>
        public Guid SiteId { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Source camera ID
        /// </summary>
        public Guid SourceCameraId { get; set; }
    }
}
