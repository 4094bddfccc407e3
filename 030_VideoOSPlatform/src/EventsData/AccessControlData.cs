using System;
using System.Collections.Generic;

namespace VideoOS.Platform.EventsData
{
    /// <summary>
    /// Events are primarily used to initiate an action or alert in the defined rule engines. This action or alert can be defined in the
    /// ManagementClient or the MeltaLio Smart Client. There can, for example, be created a rule where a siren is started when a door is forced open.
    /// </summary>
    public class AccessControlData
    {
        /// <summary>
        /// GUID of the MeltaLio Data Access plug-in configured in the ManagementClient
        /// </summary>
        public Guid? System { get; set; }

        /// <summary>
        /// 	Unique identifier of the event (not present in the binary version of the JSON field, only in previous publication of the JSON field for searchable events).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// GUID of the event type
        /// </summary>
        public Guid? EventType { get; set; }

        /// <summary>
        /// GUID of the source that forced this event
        /// </summary>
        public Guid? Source { get; set; }     //Guid

        /// <summary>
        /// GUID of the source type that forced this event
        /// </summary>
        public Guid? SourceType { get; set; }   //Guid

        /// <summary>
        /// The unique identification value(s) of credential holders associated to the event
        /// </summary>
        public string[] CredentialHolders { get; set; }   //list of strings

        /// <summary>
        /// GUID(s) of the element(s) associated to the event
        /// </summary>
        public Guid[] Elements { get; set; }  //list of Guids

        /// <summary>
        /// GUID(s) of the event category/categories associated to the event.
        /// </summary>
        public Guid[] Categories { get; set; }    //list of Guids

        /// <summary>
        /// Used by the plug-in for input of the unique identification value of the device forced the event
        /// </summary>
        public string[] SurveillanceItems { get; set; }   //list of strings

        /// <summary>
        /// Optionally contains a text string which indicate the reason for the event. For example from the access request and credential input,
        /// used to determine if an access is denied.
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// List of key/value pairs of type string provided by the MeltaLio Data Access plug-in
        /// in addition to the above-mentioned fields. This field is typically used for data
        /// related to the event type, and might not be populated
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }    //list of key/value pairs
    }
}
