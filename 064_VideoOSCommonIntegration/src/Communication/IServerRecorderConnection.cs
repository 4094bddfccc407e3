using System;

using VideoOS.Common.Client.Server.Config;
using System.ServiceModel;
using System.Runtime.Remoting.Messaging;


namespace VideoOS.Common.Integration.Communication
{ 
    /// <summary>
    /// Interface for Administration server methods used by Recorder to provide authorization and configuration information.
    /// (Administration server acts as .NET remoting server - configured over file based on port 8223)
    /// </summary>
    public interface IServerRecorderConnection15
    {
        /// <summary>
        /// Provides Recorder configuration object to corresponding Recorder with id. Server object stays configured with Recorder object
        /// until DetachRecorder method gets called or .NET remoting detects client lost (ping interval and other parameters still under decision)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <returns></returns>
        MarshalByRefObject AttachRecorder(Guid recorderId);
        /// <summary>
        /// One way async method (no response provided). Breaks connection between Administration server and Recorder with id.
        /// (e.g. done when Recorder application is closing)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        [OneWay]
        void DetachRecorder(Guid recorderId);
        /// <summary>
        /// Sets .NET remoting object on server for communication with Recorder - separates .NET stream for server to recorder calls. Here for instance live start stop
        /// PTZ control commands. Can change on recorder side and Administration server just redirects calls.
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="recorderComm">Interface of remoting object providing response on Recorder client side</param>
        void SetRecorderCommObject(Guid recorderId, MarshalByRefObject recorderComm);
        /// <summary>
        /// Sets information about recorder from the Recorder&apos;s perspective. Can be used in different situation (at first startup).
        /// Used internally during installation / naming of recorder to have the correct name and address immediately.
        /// Writes main configuration to Management Server (no need to wait for configuration refresh).
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="displayName">Display name that should be used (and configured in Management Server)</param>
        /// <param name="hostName">Hostname that should be used - usually Environment.MachineName (and configured in Management Server)</param>
        /// <param name="webServerUri">Web server Uri for web requests (and configured in Management Server)</param>
        /// <param name="scanRanges">Scan ranges valid on this Recorder (and configured in Management Server)</param>
        /// <param name="timeZone">Time Zone name, from TimeZoneInfo.Local.StandardName</param>
        /// <param name="additionalInformation">Additional information, replaces DevicePackInfo and FailoverServerPort for v1.5 and higher</param>
        void SetRecorderInfomation(Guid recorderId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, KeyValueDto[] additionalInformation);
    }

    /// <summary>
    /// Interface for Administration server methods used by Recorder to provide authorization and configuration information.
    /// (Administration server acts as .NET remoting server - configured over file based on port 8223)
    /// </summary>
    public interface IServerRecorderConnection20
    {
        /// <summary>
        /// Provides Recorder configuration object to corresponding Recorder with id. Server object stays configured with Recorder object
        /// until DetachRecorder method gets called or .NET remoting detects client lost (ping interval and other parameters still under decision)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <returns></returns>
        MarshalByRefObject AttachRecorder(Guid recorderId);
        /// <summary>
        /// One way async method (no response provided). Breaks connection between Administration server and Recorder with id.
        /// (e.g. done when Recorder application is closing)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        [OneWay]
        void DetachRecorder(Guid recorderId);
        /// <summary>
        /// Sets .NET remoting object on server for communication with Recorder - separates .NET stream for server to recorder calls. Here for instance live start stop
        /// PTZ control commands. Can change on recorder side and Administration server just redirects calls.
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="recorderComm">Interface of remoting object providing response on Recorder client side</param>
        void SetRecorderCommObject(Guid recorderId, MarshalByRefObject recorderComm);
        /// <summary>
        /// Sets information about recorder from the Recorder's perspective. Can be used in different situation (at first startup).
        /// Used internally during installation / naming of recorder to have the correct name and address immediately.
        /// Writes main configuration to Management Server (no need to wait for configuration refresh).
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="displayName">Display name that should be used (and configured in Management Server)</param>
        /// <param name="hostName">Hostname that should be used - usually Environment.MachineName (and configured in Management Server)</param>
        /// <param name="webServerUri">Web server Uri for web requests (and configured in Management Server)</param>
        /// <param name="scanRanges">Scan ranges valid on this Recorder (and configured in Management Server)</param>
        /// <param name="timeZone">Time Zone name, from TimeZoneInfo.Local.StandardName</param>
        /// <param name="devicePackInfo">Device Pack information (and configured in Management Server)</param>
        /// <param name="additionalConfiguration">Additional configurations (and configured in Management Server)</param>
        void SetRecorderInfomation(Guid recorderId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, KeyValueDto[] additionalConfiguration);
    }

    /// <summary>
    /// Interface for Administration server methods used by Recorder to provide authorization and configuration information.
    /// (Administration server acts as .NET remoting server - configured over file based on port 8223)
    /// </summary>
    public interface IServerRecorderConnection21
    {
        /// <summary>
        /// Provides Recorder configuration object to corresponding Recorder with id. Server object stays configured with Recorder object
        /// until DetachRecorder method gets called or .NET remoting detects client lost (ping interval and other parameters still under decision)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <returns></returns>
        MarshalByRefObject AttachRecorder(Guid recorderId);
        /// <summary>
        /// One way async method (no response provided). Breaks connection between Administration server and Recorder with id.
        /// (e.g. done when Recorder application is closing)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        [OneWay]
        void DetachRecorder(Guid recorderId);
        /// <summary>
        /// Sets .NET remoting object on server for communication with Recorder - separates .NET stream for server to recorder calls. Here for instance live start stop
        /// PTZ control commands. Can change on recorder side and Administration server just redirects calls.
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="recorderComm">Interface of remoting object providing response on Recorder client side</param>
        void SetRecorderCommObject(Guid recorderId, MarshalByRefObject recorderComm);
        /// <summary>
        /// Sets information about recorder from the Recorder's perspective. Can be used in different situation (at first startup).
        /// Used internally during installation / naming of recorder to have the correct name and address immediately.
        /// Writes main configuration to Management Server (no need to wait for configuration refresh).
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="displayName">Display name that should be used (and configured in Management Server)</param>
        /// <param name="hostName">Hostname that should be used - usually Environment.MachineName (and configured in Management Server)</param>
        /// <param name="webServerUri">Web server Uri for web requests (and configured in Management Server)</param>
        /// <param name="scanRanges">Scan ranges valid on this Recorder (and configured in Management Server)</param>
        /// <param name="timeZone">Time Zone name, from TimeZoneInfo.Local.StandardName</param>
        /// <param name="devicePackInfo">Device Pack information (and configured in Management Server)</param>
        /// <param name="failoverServerPort">Failover Server port</param>
        /// <param name="additionalConfiguration">Additional configurations (and configured in Management Server)</param>
        void SetRecorderInfomation(Guid recorderId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, KeyValueDto[] additionalConfiguration);
    }

    /// <summary>
    /// Interface for Management server methods used by Recorder to provide authorization and configuration information.
    /// (Management server acts as .NET remoting server - configured over file based on port 8223)
    /// </summary>
    public interface IServerRecorderConnection50
    {
        /// <summary>
        /// Provides Recorder configuration object to corresponding Recorder with id. Server object stays configured with Recorder object
        /// until DetachRecorder method gets called or .NET remoting detects client lost (ping interval and other parameters still under decision)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <returns></returns>
        MarshalByRefObject AttachRecorder(Guid recorderId);
        /// <summary>
        /// One way async method (no response provided). Breaks connection between Management server and Recorder with id.
        /// (e.g. done when Recorder application is closing)
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        [OneWay]
        void DetachRecorder(Guid recorderId);
        /// <summary>
        /// Sets .NET remoting object on server for communication with Recorder - separates .NET stream for server to recorder calls. Here for instance live start stop
        /// PTZ control commands. Can change on recorder side and Management server just redirects calls.
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="recorderComm">Interface of remoting object providing response on Recorder client side</param>
        void SetRecorderCommObject(Guid recorderId, MarshalByRefObject recorderComm);
        /// <summary>
        /// Sets information about recorder from the Recorder's perspective. Can be used in different situation (at first startup).
        /// Used internally during installation / naming of recorder to have the correct name and address immediately.
        /// Writes main configuration to Management Server (no need to wait for configuration refresh).
        /// </summary>
        /// <param name="recorderId">id of Recorder - existing in server configuration</param>
        /// <param name="displayName">Display name that should be used (and configured in Management Server)</param>
        /// <param name="hostName">Hostname that should be used - usually Environment.MachineName (and configured in Management Server)</param>
        /// <param name="webServerUri">Web server Uri for web requests (and configured in Management Server)</param>
        /// <param name="scanRanges">Scan ranges valid on this Recorder (and configured in Management Server)</param>
        /// <param name="timeZone">Time Zone name, from TimeZoneInfo.Local.StandardName</param>
        /// <param name="devicePackInfo">Device Pack information (and configured in Management Server)</param>
        /// <param name="failoverServerPort">Failover Server port</param>
        /// <param name="x64">True if Recorder is running 64bit mode</param>
        /// <param name="failoverId">Failover Id</param>
        void SetRecorderInformation(Guid recorderId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, bool x64, Guid failoverId);
    }

    /// <summary>
    /// Interface for Management server methods used by Recorder to provide authorization and configuration information.
    /// (Management server acts as .NET remoting server - configured over file based on port 8223)
    /// </summary>
    public interface IServerRecorderConnection60
    {
        /// <summary>
        /// Provides Recorder configuration object to corresponding Recorder with id. Server object stays configured with Recorder object
        /// until DetachRecorder method gets called or .NET remoting detects client lost (ping interval and other parameters still under decision)
        /// </summary>
        /// <param name="serviceId">id of recorder service - existing in server configuration</param>
        /// <returns></returns>
        MarshalByRefObject AttachRecorder(Guid serviceId);
        /// <summary>
        /// One way async method (no response provided). Breaks connection between Management server and recorder service with id.
        /// (e.g. done when recorder service is closing)
        /// </summary>
        /// <param name="serviceId">id of recorder service - existing in server configuration</param>
        [OneWay]
        void DetachRecorder(Guid serviceId);
        /// <summary>
        /// Sets .NET remoting object on server for communication with recorder service - separates .NET stream for server to recorder service calls. Here for instance live start stop
        /// PTZ control commands. Can change on recorder service side and Management server just redirects calls.
        /// </summary>
        /// <param name="recorderId">id of recorder - existing in server configuration</param>
        /// <param name="serviceId">id of recorder service - existing in server configuration</param>
        /// <param name="recorderServiceType">recorder service type</param>
        /// <param name="recorderComm">Interface of remoting object providing response on recorder service client side</param>
        void SetRecorderCommObject(Guid recorderId, Guid serviceId, int recorderServiceType, MarshalByRefObject recorderComm);
        /// <summary>
        /// Sets information about recorder from the recorder service's perspective. Can be used in different situation.
        /// Used internally during installation / naming of recorder to have the correct name and address immediately.
        /// Writes main configuration to Management Server (no need to wait for configuration refresh).
        /// </summary>
        /// <param name="serviceId">id of recorder service - existing in server configuration</param>
        /// <param name="displayName">Display name that should be used (and configured in Management Server)</param>
        /// <param name="hostName">Hostname that should be used - usually Environment.MachineName (and configured in Management Server)</param>
        /// <param name="webServerUri">Web server Uri for web requests (and configured in Management Server)</param>
        /// <param name="scanRanges">Scan ranges valid on this recorder service (and configured in Management Server)</param>
        /// <param name="timeZone">Time Zone name, from TimeZoneInfo.Local.StandardName</param>
        /// <param name="devicePackInfo">Device Pack information (and configured in Management Server)</param>
        /// <param name="failoverServerPort">Failover Server port</param>
        /// <param name="x64">True if Recorder is running 64bit mode</param>
        /// <param name="failoverId">Failover Id</param>
        void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges, string timeZone, string devicePackInfo, ushort failoverServerPort, bool x64, Guid failoverId);
    }
}
