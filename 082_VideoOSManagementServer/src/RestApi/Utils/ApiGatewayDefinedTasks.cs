/*
 * Declares, as static data, which extra actions are listed for each configuration item type and
 * what each action takes and returns. AdditionalTasksForItemTypes maps a base type name (Camera,
 * PtzPreset, Output, InputEvent, Microphone, Speaker, Metadata) to its ActionDefinition list. Each
 * definition carries a name, request and response property descriptions, extra error codes and an
 * optional per-item filter. Several private definitions are built once and placed in more than one
 * list, so those lists share them by reference. C# runs static field initializers in textual
 * order, so those private fields must stay above the dictionary, or it would capture nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Microsoft.Owin;
using Microsoft.Owin.Infrastructure;
using Newtonsoft.Json;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.RestApi;
using VideoOS.Management.Server.RestApi.DataAccess;

namespace VideoOS.Management.Server.RestApi.Utils
{
    /// <summary>
    /// This class is used to define which actions can be performed on certain items in a model compliant ConfigurationItem structure
    /// The KeyValuePair KEY (lvl1) is the name of the BASE model.
    /// The child item (lvl2) is the name of this actions
    /// </summary>

    internal static class ApiGatewayDefinedTasks
    {
        /// <summary>
        /// Describes one action: its name and display name, the properties of its request body and
        /// response, and any additional status codes. The getters are read-only, but the lists
        /// themselves can be changed. Because several item types share one instance, a change to
        /// those lists shows up everywhere that instance is listed.
        /// </summary>
        public class ActionDefinition
        {
            /// <summary>
            /// Returns whether the action is offered for a given item. Only the two
            /// absolute-position actions in the Camera list supply one. Both look up the
            /// "PtzEnabled" property and accept the item when its value, lower-cased, is "true", so
            /// a camera without that property gets false. Every other definition leaves
            /// AppliesToItem null.
            /// </summary>
            public delegate bool AppliesToItemDelegate(ConfigurationItem item);


            /// <summary>
            /// Describes one named field of a request or response by Name, Tooltip and a Type
            /// string. The Type strings used in this class are String, Int, Double, DateTime, Time,
            /// Tick, Enum, Path and Dictionary.
            /// </summary>
            public class PropertyDefinition
            {
                public string Name { get; set; }
                public string Tooltip { get; set; }
                public string Type { get; set; }
                /// <summary>
                /// Holds extra type details. With "Enum" it lists the allowed values, as in
                /// GetSequences' three sequence types, where each Name equals its Value. With
                /// "Path" it holds one PathItemType entry naming the item kind the path must point
                /// to, here PatrollingProfile. It is null when not given.
                /// </summary>
                public ValueTypeInfo[] ValueTypeInfos { get; set; }
                /// <summary>
                /// Gives the field layout of each element of a collection-valued property. Only the
                /// "sequences" response of GetSequences uses it, giving timeBegin, timeTrigger and
                /// timeEnd per sequence; elsewhere it is null.
                /// </summary>
                public PropertyDefinition[] ArrayItemProperties { get; set; }

                public PropertyDefinition(string name, string tooltip, string type
                    , ValueTypeInfo[] valueTypeInfos = null, PropertyDefinition[] arrayItemProperties = null)
                {
                    Name = name;
                    Tooltip = tooltip;
                    Type = type;
                    ValueTypeInfos = valueTypeInfos;
                    ArrayItemProperties = arrayItemProperties;
                }
            }

            /// <summary>
            /// Name is the identifier listed for the item and can differ from the C# field that
            /// holds the definition, as with PTZStartPatrolling; DisplayName is the readable label.
            /// </summary>
            public string Name { get; }
            public string DisplayName { get; }

            /// <summary>
            /// Request properties describe what is sent and response properties what comes back.
            /// Camera's ReservePTZ, ReleasePTZ and ExtendPTZ, PtzPreset's Goto, and Output's
            /// Trigger, Activate, Deactivate and GetState declare neither, so both lists are empty
            /// for them.
            /// </summary>
            public List<PropertyDefinition> RequestBodyProperties { get; }
            public List<PropertyDefinition> RequestResponseProperties { get; }

            /// <summary>
            /// Lists status codes declared on top of the usual ones. SendDriverCommand lists 502
            /// and 504, the two JPEG actions list 504, and every other definition leaves this list
            /// empty.
            /// </summary>
            public List<int> AdditionalErrorCodes { get; }

            public AppliesToItemDelegate AppliesToItem { get; }

            /// <summary>
            /// Only name and displayName are required. Null property and error-code lists become
            /// empty lists, so readers can enumerate them without null checks. appliesToItem is
            /// stored as given and may stay null. For example, AuxOn passes only a body, so its
            /// response list and error codes are empty.
            /// </summary>
            public ActionDefinition(string name, string displayName, AppliesToItemDelegate appliesToItem = null
                , List<PropertyDefinition> requestBodyProperties = null
                , List<PropertyDefinition> requestResponseProperties = null
                , List<int> additionalErrorCodes = null)
            {
                Name = name;
                DisplayName = displayName;
                AppliesToItem = appliesToItem;
                RequestBodyProperties = requestBodyProperties ?? new List<PropertyDefinition>();
                RequestResponseProperties = requestResponseProperties ?? new List<PropertyDefinition>();
                AdditionalErrorCodes = additionalErrorCodes ?? new List<int>();
            }
        }

        /// <summary>
        /// Passes a relative URI plus a query string or POST data through to the device and returns
        /// the device's text reply. Per its tooltip, a timeOut of 0 returns at once without
        /// waiting. 502 and 504, the HTTP Bad Gateway and Gateway Timeout codes, are declared as
        /// extra errors. The same instance appears in the Camera, Output, InputEvent, Microphone,
        /// Speaker and Metadata lists.
        /// </summary>
        private static ActionDefinition SendDriverCommandActionDefinition = new ActionDefinition(
            name: "SendDriverCommand",
            displayName: "Send driver command to device",
            requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "command",
                    tooltip : "The command to be send by the driver to the device, as a relative URI",
                    type : "String"),
                new ActionDefinition.PropertyDefinition(
                    name : "parameter",
                    tooltip : "The GET query string or POST data. Do not prepend the query string with ?",
                    type : "String"),
                new ActionDefinition.PropertyDefinition(
                    name : "timeOut",
                    tooltip : "Timeout in milliseconds. If 0 this is a fire and forget and the call will just return right away without waiting for a response",
                    type : "Int")
            },
            requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "response",
                    tooltip : "The response from the device, or null if no response or error",
                    type : "String"),
            },
            additionalErrorCodes: new List<int> { 502, 504 });


        /// <summary>
        /// Listed for Camera only. width and height are upper bounds, not an exact size. The
        /// response carries the frame time, the JPEG as Base64 and a state string, with 504 as the
        /// one extra code.
        /// </summary>
        private static ActionDefinition JpegGetLiveDefinition = new ActionDefinition(
            name: "JpegGetLive",
            displayName: "Get a single JPEG from live stream",
            requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "width",
                    tooltip : "The maximum width of the image",
                    type : "Int"),
                new ActionDefinition.PropertyDefinition(
                    name : "height",
                    tooltip : "The maximun height of the image",
                    type : "Int"),
             },
            requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "frameDateTime",
                    tooltip : "The timestamp for the returned image",
                    type : "DateTime"),
                new ActionDefinition.PropertyDefinition(
                    name : "jpegDataAsBase64",
                    tooltip : "Base64 encoded JPEG frame",
                    type : "String"),
                new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains success",
                    type : "String"),
            },
            additionalErrorCodes: new List<int> { 504 });

        /// <summary>
        /// Listed for Camera only. It works like JpegGetLive, but a timeStamp picks a frame at that
        /// point in time instead of the live one. It returns the same three response fields and
        /// declares the same extra 504.
        /// </summary>
        private static ActionDefinition JpegGetDefinition = new ActionDefinition(
            name: "JpegGet",
            displayName: "Get a single JPEG from requested time",
            requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "timeStamp",
                    tooltip : "Get frame from this point in time",
                    type : "DateTime")
             },
            requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "frameDateTime",
                    tooltip : "The timestamp for the returned image",
                    type : "DateTime"),
                new ActionDefinition.PropertyDefinition(
                    name : "jpegDataAsBase64",
                    tooltip : "Base64 encoded JPEG frame",
                    type : "String"),
                new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains success",
                    type : "String"),
            },
            additionalErrorCodes: new List<int> { 504 });

        /// <summary>
        /// Takes no body, so RequestBodyProperties is the empty list from the constructor. This
        /// instance is shared, together with StopRecording and GetSequences, by the Camera,
        /// Microphone, Speaker and Metadata lists.
        /// </summary>
        private static ActionDefinition StartRecording = new ActionDefinition(
                 name: "StartRecording",
                 displayName: "Start recording",
                 requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains 'Success'",
                    type : "String")
                 });

        /// <summary>
        /// Mirrors StartRecording, with the same empty body and a single "state" response field,
        /// and is listed for the same four item types.
        /// </summary>
        private static ActionDefinition StopRecording = new ActionDefinition(
                name: "StopRecording",
                displayName: "Stop recording",
                requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains 'Success'",
                    type : "String")
                 });

        /// <summary>
        /// Listed for Camera only, with response fields and no body. Its field names start with a
        /// capital letter, unlike most others here, so they must be kept as written. The tooltips
        /// describe the Tick-typed fields, such as Reserved and IsPatrolling, as true/false flags.
        /// </summary>
        private static ActionDefinition GetPTZSessionInfo = new ActionDefinition(
                name: "GetPTZSessionInfo",
                displayName: "Get PTZ session information",
                requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                    name : "Priority",
                    tooltip : "Priority of the user using the PTZ now",
                    type : "Int"),
                    new ActionDefinition.PropertyDefinition(
                    name : "Reserved",
                    tooltip : "True if PTZ is reserved",
                    type : "Tick"),
                    new ActionDefinition.PropertyDefinition(
                    name : "TimeoutSec",
                    tooltip : "Timeout in seconds for current reservation",
                    type : "Int"),
                    new ActionDefinition.PropertyDefinition(
                    name : "TimeoutLeftSec",
                    tooltip : "Number of seconds until PTZ is no longer reserved",
                    type : "Int"),
                    new ActionDefinition.PropertyDefinition(
                    name : "IsPaused",
                    tooltip : "True if patrolling is paused",
                    type : "Tick"),
                    new ActionDefinition.PropertyDefinition(
                    name : "IsAnonymous",
                    tooltip : "If reserved, but user is anonymous",
                    type : "Tick"),
                    new ActionDefinition.PropertyDefinition(
                    name : "IsLicensed",
                    tooltip : "If camera is licenced",
                    type : "Tick"),
                    new ActionDefinition.PropertyDefinition(
                    name : "PatrollingProfileId",
                    tooltip : "Id of current running patrolling profile",
                    type : "String"),
                    new ActionDefinition.PropertyDefinition(
                    name : "ManualPatrollingProfileId",
                    tooltip : "If patrolling is manual started, this contains that profile id",
                    type : "String"),
                    new ActionDefinition.PropertyDefinition(
                    name : "IsPatrolling",
                    tooltip : "True if camera is running a patrolling profile",
                    type : "Tick"),
                    new ActionDefinition.PropertyDefinition(
                    name : "Sid",
                    tooltip : "Id of the user that reserved the PTZ",
                    type : "String"),
                    new ActionDefinition.PropertyDefinition(
                    name : "DisplayName",
                    tooltip : "Name of the user that reserved the PTZ",
                    type : "String"),
                 });

        /// <summary>
        /// Looks up recorded sequences around a center time. timeBefore and timeAfter bound the
        /// span on each side in the 'ddd.HH:mm:ss' form, so "000.01:00:00" reaches one hour back or
        /// forward. maxCountBefore and maxCountAfter cap how many sequences each side returns.
        /// sequenceType must be one of the three enum values. Each returned sequence carries its
        /// begin, trigger and end times.
        /// </summary>
        private static ActionDefinition GetSequences = new ActionDefinition(
            name: "GetSequences",
            displayName: "Get information about recorded media in the media database",
            requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "time",
                    tooltip : "Center time of the look up",
                    type : "DateTime"),
                new ActionDefinition.PropertyDefinition(
                    name : "timeBefore",
                    tooltip : "The time span to look up before center time, format is like: 'ddd.HH:mm:ss'",
                    type : "Time"),
                new ActionDefinition.PropertyDefinition(
                    name : "maxCountBefore",
                    tooltip : "Maximum number of sequences before center time",
                    type : "Int"),
                new ActionDefinition.PropertyDefinition(
                    name : "timeAfter",
                    tooltip : "The time span to look up after center time, format is like: 'ddd.HH:mm:ss'",
                    type : "Time"),
                new ActionDefinition.PropertyDefinition(
                    name : "maxCountAfter",
                    tooltip : "Maximum number of sequences after center time",
                    type : "Int"),
                new ActionDefinition.PropertyDefinition(
                    name : "sequenceType",
                    tooltip : "Type of sequence to look for",
                    type : "Enum",
                    valueTypeInfos : new ValueTypeInfo[] { new ValueTypeInfo() { Name = "RecordingSequence", Value = "RecordingSequence" }
                            , new ValueTypeInfo() { Name = "MotionSequence", Value = "MotionSequence" }
                            , new ValueTypeInfo() { Name = "RecordingWithTriggerSequence", Value = "RecordingWithTriggerSequence" } })
             },
            requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
            {
                new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains 'Success'",
                    type : "String"),
                new ActionDefinition.PropertyDefinition(
                    name : "sequences",
                    tooltip : "An array of recorded sequences",
                    type : "Dictionary",
                    arrayItemProperties : new ActionDefinition.PropertyDefinition[] {
                        new ActionDefinition.PropertyDefinition(
                            name : "timeBegin",
                            tooltip : "Start time of the sequence",
                            type : "DateTime"),
                        new ActionDefinition.PropertyDefinition(
                            name : "timeTrigger",
                            tooltip : "Trigger time of the sequence",
                            type : "DateTime"),
                        new ActionDefinition.PropertyDefinition(
                            name : "timeEnd",
                            tooltip : "End time of the sequence",
                            type : "DateTime")
                    })
             });

        /// <summary>
        /// The action name is "PTZStartPatrolling", not the field name, so that string is what gets
        /// listed. The PatrollingPath body property is a Path whose ValueTypeInfos restricts it to
        /// PatrollingProfile items. Listed for Camera only.
        /// </summary>
        private static ActionDefinition StartPatrolling = new ActionDefinition(
                name: "PTZStartPatrolling",
                displayName: "Start patrolling using a specific patrolling profile",
                requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
                {
                    new ActionDefinition.PropertyDefinition(
                        name : "PatrollingPath",
                        tooltip : "Defining the path of the patrolling profile to start",
                        type : "Path",
                        valueTypeInfos : new ValueTypeInfo[] { new ValueTypeInfo() { Name = "PathItemType", Value = "PatrollingProfile" } })
                 },
                 requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains 'Success'",
                    type : "String")
                 });

        /// <summary>
        /// Has the same body shape as StartPatrolling but is named "PTZStopPatrolling"; the path
        /// names the profile whose ongoing patrol should stop. Listed for Camera only.
        /// </summary>
        private static ActionDefinition StopPatrolling = new ActionDefinition(
                name: "PTZStopPatrolling",
                displayName: "Stop patrolling done by the specific patrolling profile",
                requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
                {
                    new ActionDefinition.PropertyDefinition(
                        name : "PatrollingPath",
                        tooltip : "Defining the path of the ongoing patrolling profile that is to be stopped",
                        type : "Path",
                        valueTypeInfos : new ValueTypeInfo[] { new ValueTypeInfo() { Name = "PathItemType", Value = "PatrollingProfile" } })
                 },
                requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                    name : "state",
                    tooltip : "Contains 'Success'",
                    type : "String")
                 });

        /// <summary>
        /// AuxNr selects the AUX port. No response properties or extra codes are given, so both of
        /// those lists stay empty. Listed for Camera only.
        /// </summary>
        private static ActionDefinition AuxOn = new ActionDefinition(
                 name: "AuxOn",
                 displayName: "Turn the specified AUX on",
                 requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                        name : "AuxNr",
                        tooltip : "Define the AUX port to turn on",
                        type : "Int")
                 });

        /// <summary>
        /// Counterpart of AuxOn, with the same single AuxNr body field, and likewise listed only
        /// for Camera.
        /// </summary>
        private static ActionDefinition AuxOff = new ActionDefinition(
                 name: "AuxOff",
                 displayName: "Turn the specified AUX off",
                 requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
                 {
                    new ActionDefinition.PropertyDefinition(
                        name : "AuxNr",
                        tooltip : "Define the AUX port to turn off",
                        type : "Int")
                 });

        /// <summary>
        /// This class is used to define which actions can be performed on certain items in a model compliant ConfigurationItem structure
        /// The KeyValuePair KEY (lvl1) is the name of the BASE model.
        /// The child item (lvl2) is the name of this actions
        /// </summary>
        public static Dictionary<string, List<ActionDefinition>> AdditionalTasksForItemTypes = new Dictionary<string, List<ActionDefinition>>()
        {
            {
                "Camera",
                new List<ActionDefinition>()
                {
                    new ActionDefinition(
                        name: "GetPtzAbsolutePosition",
                        displayName: "Get absolute position",
                        appliesToItem: (ConfigurationItem item) => item.Properties.FirstOrDefault(p=>p.Key=="PtzEnabled")?.Value.ToLower()=="true",
                        requestResponseProperties: new List<ActionDefinition.PropertyDefinition>()
                        {
                            new ActionDefinition.PropertyDefinition(
                                name : "pan",
                                tooltip : "Pan value",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "tilt",
                                tooltip : "Tilt value",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "zoom",
                                tooltip : "Zoom value",
                                type : "Double")
                        }),
                    new ActionDefinition(
                        name: "SetPtzAbsolutePosition",
                        displayName: "Set absolute position",
                        appliesToItem: (ConfigurationItem item) => item.Properties.FirstOrDefault(p=>p.Key=="PtzEnabled")?.Value.ToLower()=="true",
                        requestBodyProperties: new List<ActionDefinition.PropertyDefinition>()
                        {
                            new ActionDefinition.PropertyDefinition(
                                name : "pan",
                                tooltip : "Pan value (between -1.0 and 1.0)",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "tilt",
                                tooltip : "Tilt value (between -1.0 and 1.0)",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "zoom",
                                tooltip : "Zoom value (between 0.0 and 1.0)",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "speed",
                                tooltip : "Speed to use during movement (between 0.0 and 1.0)",
                                type : "Double"),
                            new ActionDefinition.PropertyDefinition(
                                name : "allowRepeats",
                                tooltip : "If false repeated requests with identical values will be ignored",
                                type : "Tick")
                        }),
                    JpegGetLiveDefinition,
                    JpegGetDefinition,
                    SendDriverCommandActionDefinition,
                    new ActionDefinition(
                        name: "ReservePTZ",
                        displayName: "Reserve PTZ operations"),
                    new ActionDefinition(
                        name: "ReleasePTZ",
                        displayName: "Release PTZ operations"),
                    new ActionDefinition(
                        name: "ExtendPTZ",
                        displayName: "Extend PTZ reservation"),
                    GetPTZSessionInfo,

                    StartRecording,
                    StopRecording,

                    StartPatrolling,
                    StopPatrolling,

                    AuxOn,
                    AuxOff,

                    GetSequences
                }
            },
            {
                "PtzPreset",
                new List<ActionDefinition>()
                {
                    new ActionDefinition(
                        name: "Goto",
                        displayName: "Goto preset")
                }
            },
            {
                "Output",
                new List<ActionDefinition>()
                {
                    new ActionDefinition(
                        name: "Trigger",
                        displayName: "Trigger output"),
                    new ActionDefinition(
                        name: "Activate",
                        displayName: "Activate output"),
                    new ActionDefinition(
                        name: "Deactivate",
                        displayName: "Deactivate output"),
                    new ActionDefinition(
                        name: "GetState",
                        displayName: "Get current state"),
                    SendDriverCommandActionDefinition
                }
            },
            {
                "InputEvent",
                new List<ActionDefinition>()
                {
                    SendDriverCommandActionDefinition
                }
            },
            {
                "Microphone",
                new List<ActionDefinition>()
                {
                    SendDriverCommandActionDefinition,
                    StartRecording,
                    StopRecording,
                    GetSequences
                }
            },
            {
                "Speaker",
                new List<ActionDefinition>()
                {
                    SendDriverCommandActionDefinition,
                    StartRecording,
                    StopRecording,
                    GetSequences
                }
            },
            {
                "Metadata",
                new List<ActionDefinition>()
                {
                    SendDriverCommandActionDefinition,
                    StartRecording,
                    StopRecording,
                    GetSequences
                }
            }
        };
    }
}
