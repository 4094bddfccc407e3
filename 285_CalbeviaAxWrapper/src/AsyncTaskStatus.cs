using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Calbevia Enterprise API Asynchrnous Task Status Values
    /// </summary>
    [DataContract]
    [ComVisible(true)]
    [Guid("ba8f78e1-b7f7-4c24-bdfd-4ccb4dd9c097")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AsyncTaskStatus
    {
        /// <summary>
        /// Task Created
        /// </summary>
        [EnumMember(Value = "Created")]
        Created = 0x0,

        /// <summary>
        /// Task is Waiting For Activation
        /// </summary>
        [EnumMember(Value = "WaitingForActivation")]
        WaitingForActivation = 0x1,

        /// <summary>
        /// Task Is Waiting to Run
        /// </summary>
        [EnumMember(Value = "WaitingToRun")]
        WaitingToRun = 0x2,

        /// <summary>
        /// Task Is Running
        /// </summary>
        [EnumMember(Value = "Running")]
        Running = 0x3,

        /// <summary>
        /// Task Is Waiting for Children to Complete
        /// </summary>
        [EnumMember(Value = "WaitingForChildrenToComplete")]
        WaitingForChildrenToComplete = 0x4,

        /// <summary>
        /// Task Ran to Completion
        /// </summary>
        [EnumMember(Value = "RanToCompletion")]
        RanToCompletion = 0x5,

        /// <summary>
        /// Task Has Cancelled
        /// </summary>
        [EnumMember(Value = "Canceled")]
        Canceled = 0x6,

        /// <summary>
        /// Task Has Faulted
        /// </summary>
        [EnumMember(Value = "Faulted")]
        Faulted = 0x7
    }
}
