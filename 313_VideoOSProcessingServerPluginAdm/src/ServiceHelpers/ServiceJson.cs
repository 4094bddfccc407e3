/*
 * Plain data classes describe two nested documents: a health reply whose data holds an operational
 * flag, and ServiceJson, which lists a bridge, its apps with their event, metadata and video
 * topics, and licensors with their licences. LicensePlan pairs a bridge with licence requests, and
 * each request groups objects that carry a trial end time. Apart from License's computed flag, the
 * types hold no logic and only carry the values that callers set.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.ProcessingServer.Plugin.Admin.ServiceHelpers
{
    public class Data 
    {
        /// <summary>
        /// This is the only value in the health detail, and HealthDetailJson reaches it through
        /// data, which stays null until it is assigned.
        /// </summary>
        public bool operational { get; set; }
    }

    public class HealthDetailJson
    {
        public Data data { get; set; }
    }

    public class ObjectRequest
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// DateTime is a value type, so if this is never assigned it holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime allowTrialUntil { get; set; }
    }

    public class LicenseRequest
    {
        public string id { get; set; }
        public List<ObjectRequest> objects { get; set; }
    }

    public class LicensePlan
    {
        public Bridge bridge { get; set; }
        public List<LicenseRequest> licenses { get; set; }
    }

    public class MetadataTopic
    {
        public string name { get; set; }
        public string description { get; set; }
        public string metadataFormat { get; set; }
        public string url { get; set; }
    }

    public class EventTopic
    {
        public string name { get; set; }
        public string description { get; set; }
        public string eventFormat { get; set; }
        public string url { get; set; }
    }

    public class VideoTopic
    {
        public string name { get; set; }
        public string description { get; set; }
        public string videoCodec { get; set; }
        public string url { get; set; }
    }

    public class Manufacturer
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class License
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// This has no setter and is worked out from name each time it is read. It is true only
        /// when name equals the marker string exactly, using case-sensitive ==, so a null name or
        /// any other spelling gives false.
        /// </summary>
        public bool ExcludeFromLicenseRequest 
        { 
            get
            {
                return name == "<exclude-from-license-request>";
            } 
        }
    }

    public class Licensor
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<License> licenses { get; set; }
    }

    /// <summary>
    /// The processing server (bridge) that a service description or licence plan comes from.
    /// </summary>
    public class Bridge
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// An application of the processing server and the topics it offers.
    /// </summary>
    public class App
    {
        public string id { get; set; }
        public string name { get; set; }
        public Manufacturer manufacturer { get; set; }
        public List<EventTopic> eventTopics { get; set; }
        public List<MetadataTopic> metadataTopics { get; set; }
        public List<VideoTopic> videoTopics { get; set; }
    }

    public class ServiceJson
    {
        public Bridge bridge { get; set; }
        public List<App> apps { get; set; }
        public List<Licensor> licensors { get; set; }
    }
}
