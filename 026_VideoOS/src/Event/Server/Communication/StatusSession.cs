using System;
using System.Collections.Generic;
using VideoOS.Common.CommandApi;
using VideoOS.Event.Server.Communication.Corporate;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Status session onject used to serve as the communication object to each recoding server (or failover recorder).
    /// </summary>
    public interface IStatusSession
    {
        /// <summary>
        /// Connect 
        /// </summary>
        /// <param name="ch">Recorder configuration object to connect</param>
        /// <param name="packetQueue">Communication queue to collect data from the recorder</param>
        /// <param name="commandService">Common message tranmission object used in the DRARIVEL side components.</param>
        /// <param name="statusSessionServer">Back reference to the Status session server creating the connection.</param>
        /// <returns></returns>
        bool Connect(ConfigHost ch, XQueue packetQueue, CommandService commandService, StatusSessionServer statusSessionServer);
        /// <summary>
        /// The Queue the status sesion will use to store informaiton in for the recorders. This queue is shared among all recorders, 
        /// but only one producer with several consumers are allowed.
        /// </summary>
        XQueue Queue { get;}
        /// <summary>
        /// Activates IO event 'eventId' on device 'deviceId'.
        /// not all events can be activate or all event can be activated on all type of devices.
        /// </summary>
        /// <param name="eventId">Event Id</param>
        /// <param name="deviceId">Device Id</param>
        void ActivateEvent(Guid eventId, Guid deviceId);
        /// <summary>
        /// Activates IO event 'eventId' on devices in list 'devices'
        /// </summary>
        /// <param name="eventId">Event Id</param>
        /// <param name="deviceIds">Guids of the devices</param>
        void ActivateEvent(Guid eventId, List<Guid> deviceIds);
        /// <summary>
        /// status session connector to the recorder
        /// </summary>
        /// <param name="eventId"></param>
        void OutputTrigger(Guid eventId);
        /// <summary>
        /// activate a non-protected output. Output will be enabled for 5 sec.. based on a recorder setting.
        /// </summary>
        /// <param name="outputId">Output identifier</param>
        void OutputActivate(Guid outputId);
        /// <summary>
        /// deactivate output that was enabled in the output activate.
        /// </summary>
        /// <param name="outputId">output identifier</param>
        void OutputDeactivate(Guid outputId);
        /// <summary>
        /// Return's if the current status session has a valid and active connection to the corresponding recorder.
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// Get the command service object.
        /// </summary>
        /// <returns></returns>
        CommandService GetCommandService();
    }

    /// <summary>
    /// Enum type describing if an aux or all should be activated or disabled.
    /// </summary>
    public enum OnOffState
    {
        /// <summary>
        /// On state.
        /// </summary>
        On,
        /// <summary>
        /// Off state.
        /// </summary>
        Off
    }
}
