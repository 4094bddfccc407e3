/*
 * Plain data holders for sites, video sources and key and value properties, which the message
 * classes serialize. Their public read and write properties become XML elements.
 */
using System;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    public class SiteInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsLPRSite { get; set; }
    }

    public class VideoSourceInfo
    {
        public Guid Id { get; set; }
        public Guid SiteId { get; set; }
        public string Name { get; set; }
        public Guid SourceCameraId { get; set; }
    }

    public class PropertyInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
