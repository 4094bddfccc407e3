using System.Collections.Generic;

namespace VideoOS.Vms.Utilities.SystemSettings
{
    /// <summary>
    /// Setting List
    /// </summary>
    public enum SettingList
    {
        /// <summary>
        /// deprecated : SmtpSender 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpSender</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// <li>If a value is not defined, use username as default with no Recipients</li>
        /// </ol>
        /// </summary>
        SmtpSender,
        /// <summary>
        /// deprecated : SmtpServer 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpServer</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// <li>If a value is not defined, use username</li>
        /// </ol>
        /// </summary>
        SmtpServer,
        /// <summary>
        /// SmtpLogOn 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpLogOn</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// <li>Mail server uses "Anonymous" or not ; if we use "Anonymous". defualt value is "false".</li>
        ///    In the Server Configurator, we support "Anonymous logon" mail server
        /// </ol>
        /// </summary>
        SmtpLogOn,
        /// <summary>
        /// SmtpUserName 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpUserName</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// </ol>
        /// </summary>
        SmtpUserName,
        /// <summary>
        /// deprecated : SmtpPassword 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpPassword</li>
        /// <li>Encrypt: The Original text is Encrypt</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// </ol>
        /// </summary>
        SmtpPassword,
        /// <summary>
        /// deprecated : SmtpPort 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: SmtpPort</li>
        /// <li>Used: Settings Options, SMTP</li>
        /// <li>If we encryption=none, defaut value is 25 ;encryption=ssl or tls, default value is 465</li>
        /// </ol>
        /// </summary>
        SmtpPort,
        /// <summary>
        /// deprecated : SmtpUseSsl (No Used) 
        /// <ol>
        /// <li>Unique Id: SmtpUseSsl</li>
        /// <li>Used: No used</li>
        /// </ol>
        /// </summary>
        SmtpUseSsl,
        /// <summary>
        /// deprecated : AVICodec
        /// <ol>
        /// <li>Unique Id: AVICodec</li>
        /// <li>Used: Settings Options, Advanced, AVI Codec List</li>
        /// </ol>
        /// </summary>
        AVICodec,
        /// <summary>
        /// deprecated : AdministrationLogPageSize 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: AdministrationLogPageSize</li>
        /// <li>Used: Settings Options, Administration Log Page Size</li>
        /// <li>If a value is not defined, use default value: 50</li>
        /// </ol>
        /// </summary>
        AdministrationLogPageSize,
        /// <summary>
        /// deprecated : AdministratorPreviewMaxCount 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: AdministratorPreviewMaxCount</li>
        /// <li>Used: Settings Options, Preview Count</li>
        /// <li>If a value is not defined, use default value: 4</li>
        /// </ol>
        /// </summary>
        AdministratorPreviewMaxCount,
        /// <summary>
        /// deprecated : AdministratorMotionDetection 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: AdministratorMotionDetection</li>
        /// <li>Used: Settings Options, Preview Count</li>
        /// <li>If a value is not defined, use default value: 1</li>
        /// </ol>
        /// </summary>
        AdministratorMotionDetection,
        /// <summary>
        /// deprecated : AdministratorGenerateSearchData 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: AdministratorGenerateSearchData</li>
        /// <li>Used: Settings Options, Advanced, Generate smart search motion data</li>
        /// <li>If a value is not defined, use default value: 0, that is false</li>
        /// </ol>
        /// </summary>
        AdministratorGenerateSearchData,
        /// <summary>
        /// deprecated : AdministratorLiveMulticast 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: AdministratorLiveMulticast</li>
        /// <li>Used: Settings Options, Advanced, Generate multicasts</li>
        /// <li>If a value is not defined, use default value: 0, that is false</li>
        /// </ol>
        /// </summary>
        AdministratorLiveMulticast,
        /// <summary>
        /// deprecated : UnUsed 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: 13</li>
        /// <li>Not Used</li>
        /// </ol>
        /// </summary>
        UnUsed,
        /// <summary>
        /// 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: PtzManualSessionTimeoutSec</li>
        /// <li>Used: Settings Options, PTZ</li>
        /// <li>Service dont allow a value smaller than 30s</li>
        /// </ol>
        /// </summary>
        PtzManualSessionTimeoutSec,
        /// <summary>
        /// deprecated : PausePatrollingTimeoutSec 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: PausePatrollingTimeoutSec</li>
        /// <li>Used: Settings Options, PTZ</li>
        /// <li>Service dont allow a value smaller than 30s</li>
        /// </ol>
        /// </summary>
        PausePatrollingTimeoutSec,
        /// <summary>
        /// 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: PtzReservedSessionTimeoutSec</li>
        /// <li>Used: Settings Options, PTZ</li>
        /// <li>Service dont allow a value smaller than 30s</li>
        /// </ol>
        /// </summary>
        PtzReservedSessionTimeoutSec,
        /// <summary>
        /// deprecated : PtzUseDefaultPresetAsPtzHome 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id: PtzUseDefaultPresetAsPtzHome</li>
        /// <li>Used: Settings Options, PTZ</li>
        /// </ol>
        /// </summary>
        PtzUseDefaultPresetAsPtzHome,
        /// <summary>
        /// deprecated : DeviceErrorTimeoutSec
        /// <ol>
        /// <li>Unique Id: DeviceErrorTimeoutSec</li>
        /// <li>Used: Settings Options, PTZ</li>
        /// </ol>
        /// </summary>
        DeviceErrorTimeoutSec,
        /// <summary>
        /// LogSystemTimeToKeepLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 19</li>
        /// <li>Used: Settings Options, Log Settings, System Log</li>
        /// <li>If a value is not defined, only allow the logitem with level=0 to keep.</li>
        /// </ol>
        /// </summary>
        LogSystemTimeToKeepLogEntries,
        /// <summary>
        /// LogSystemMaxLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 20</li>
        /// <li>Used: Settings Options, Log Settings, System Log</li>
        /// <li>If a value is not defined, use default value: 5000</li>
        /// </ol>
        /// </summary>
        LogSystemMaxLogEntries,
        /// <summary>
        /// LogSystemCanUseLevels 2 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 21</li>
        /// <li>Used: Settings Options, Log Settings, System Log</li>
        /// <li>If a value is not defined, only allow the logitem with level=0 to keep.</li>
        /// </ol>
        /// </summary>
        LogSystemCanUseLevels,
        /// <summary>
        /// LogSystemLevel Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 22</li>
        /// <li>Used: Settings Options, Log Settings, System Log</li>
        /// <li>If a value is not defined, use default value: 60</li>
        /// </ol>
        /// </summary>
        LogSystemLevel,
        /// <summary>
        /// LogAuditEnabled 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 23</li>
        /// <li>Used: Settings Options, Log Settings, Audit Log</li>
        /// <li>If a value is not defined, use default value: true</li>
        /// </ol>
        /// </summary>
        LogAuditEnabled,
        /// <summary>
        /// LogAuditMaxLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 24</li>
        /// <li>Used: Settings Options, Log Settings, Audit Log</li>
        /// <li>If a value is not defined, use default value: 5000</li>
        /// </ol>
        /// </summary>
        LogAuditMaxLogEntries,
        /// <summary>
        /// LogAuditTimeToKeepLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 25</li>
        /// <li>Used: Settings Options, Log Settings, Audit Log</li>
        /// <li>If a value is not defined, default value is 0</li>
        /// </ol>
        /// </summary>
        LogAuditTimeToKeepLogEntries,
        /// <summary>
        /// LogAuditCanUseLevels 2 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 26</li>
        /// <li>Used: Settings Options, Log Settings, Audit Log</li>
        /// <li>If a value is not defined, only allow the logitem with level=0 to keep.</li>
        /// </ol>
        /// </summary>
        LogAuditCanUseLevels,
        /// <summary>
        /// LogAuditLevel Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 27</li>
        /// <li>Used: Settings Options, Log Settings, Audit Log</li>
        /// <li>If a value is not defined, default value is 60</li>
        /// </ol>
        /// </summary>
        LogAuditLevel,
        /// <summary>
        /// LogRuleEnabled 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 28</li>
        /// <li>Used: Settings Options, Log Settings, Rule Triggered Log</li>
        /// <li>If a value is not defined, use default value: true</li>
        /// </ol>
        /// </summary>
        LogRuleEnabled,
        /// <summary>
        /// LogRuleMaxLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 29</li>
        /// <li>Used: Settings Options, Log Settings, Rule Triggered Log</li>
        /// <li>If a value is not defined, use default value: 5000</li>
        /// </ol>
        /// </summary>
        LogRuleMaxLogEntries,
        /// <summary>
        /// LogRuleTimeToKeepLogEntries 1 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 30</li>
        /// <li>Used: Settings Options, Log Settings, Rule Triggered Log</li>
        /// <li>If a value is not defined, default value is 0</li>
        /// </ol>
        /// </summary>
        LogRuleTimeToKeepLogEntries,
        /// <summary>
        /// deprecated : LogRuleCanUseLevels 2 Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 31</li>
        /// <li>Used: Settings Options, Log Settings, Rule Triggered Log</li>
        /// <li>If a value is not defined, only allow the logitem with level=0 to keep.</li>
        /// </ol>
        /// </summary>
        LogRuleCanUseLevels,
        /// <summary>
        /// LogRuleLevel Used by local administrator. Not configurable.
        /// <ol>
        /// <li>Unique Id: 32</li>
        /// <li>Used: Settings Options, Log Settings, Rule Triggered Log</li>
        /// <li>If a value is not defined, default value is 0</li>
        /// </ol>
        /// </summary>
        LogRuleLevel,
        /// <summary>
        /// RecentOnlineActivationUserName Used by the online and offline activation. Incremented in caes of a nique usage of a specific email. Not configurable.
        /// <ol>
        /// <li>Unique Id:33</li>
        /// <li>If a value is not defined, default value is 0</li>
        /// </ol>
        /// </summary>
        RecentOnlineActivationUserName,
        /// <summary>
        /// 1 Used by the server Configurator for write ServerLan Address
        /// <ol>
        /// <li>Unique Id:34</li>
        /// <li>Encrypt: Text is Encrypt</li>
        /// <li>If a value is not defined, default value is String.Empty</li>
        /// </ol>
        /// </summary>
        ServerLanAddress,
        /// <summary>
        /// 1 Used by the server Configurator for write ServerWan Address
        /// <ol>
        /// <li>Unique Id:35</li>
        /// <li>Encrypt: Text is Encrypt</li>
        /// <li>If a value is not defined, default value is String.Empty</li>
        /// </ol>
        /// </summary>
        ServerWanAddress,
        /// <summary>
        /// 1 Used by the client Configurator for write LocalIPRanges Address
        /// <ol>
        /// <li>Unique Id:36</li>
        /// <li>Encrypt: Text is Encrypt</li>
        /// <li>If a value is not defined, default value is String.Empty</li>
        /// </ol>
        /// </summary>
        LocalIPRanges,
        /// <summary>
        /// 1 Used by the server Configurator for write ServerRecorderIPv6Comm
        /// <ol>
        /// <li>Unique Id:37</li>
        /// <li>If a value is not defined, default value is String.Empty</li>
        /// </ol>
        /// </summary>
        ServerRecorderIPv6Comm,
        /// <summary>
        /// 1 Used for making the association between system components and their mac addresses
        /// <ol>
        /// <li>Unique Id:38</li>
        /// <li>Encrypt: Text is Encrypt</li>
        /// <li>If a value is not defined, default value is 0</li>
        /// </ol>
        /// </summary>
        MacAddress,
        /// <summary>
        /// LogAuditPlaybackFramesBeforeLogging 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:39</li>
        /// <li>If a value is not defined, default value is 1</li>
        /// </ol>
        /// </summary>
        LogAuditPlaybackFramesBeforeLogging,
        /// <summary>
        /// LogAuditPlaybackWindowSizeInSec 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:40</li>
        /// <li>If a value is not defined, default value is 5</li>
        /// </ol>
        /// </summary>
        LogAuditPlaybackWindowSizeInSec,
        /// <summary>
        /// LogAuditEnableUserAccessLogging 2 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:41</li>
        /// <li>If a value is not defined, default value is like default value of LogAuditEnabled.</li>
        /// </ol>
        /// </summary>
        LogAuditEnableUserAccessLogging,
        /// <summary>
        /// BookmarkIdPrefix 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:42</li>
        /// <li>If a value is not defined, default value is String.Empty.</li>
        /// </ol>
        /// </summary>
        BookmarkIdPrefix,
        /// <summary>
        /// BookmarkPreTime 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:43</li>
        /// <li>If a value is not defined, default value is 0.</li>
        /// </ol>
        /// </summary>
        BookmarkPreTime,
        /// <summary>
        /// BookmarkPostTime 1 Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:44</li>
        /// <li>If a value is not defined, default value is 0.</li>
        /// </ol>
        /// </summary>
        BookmarkPostTime,
        /// <summary>
        /// Retention time options. E.g. "1 week,2 weeks,1 month" Not used since it option based on user and did not apply to an element
        /// <ol>
        /// <li>Unique Id:45</li>
        /// </ol>
        /// </summary>
        RetentionOptions,
        /// <summary>
        /// deprecated : MediaDBCertificate.
        /// <ol>
        /// <li>Unique Id:46</li>
        /// </ol>
        /// </summary>
        MediaDBCertificate,
        /// <summary>
        /// AVHSUser
        /// <ol>
        /// <li>Unique Id:47</li>
        /// </ol>
        /// </summary>
        AVHSUser,
        /// <summary>
        /// AVHS Pass
        /// <ol>
        /// <li>Unique Id:48</li>
        /// </ol>
        /// </summary>
        AVHSPass,
        /// <summary>
        /// ServerEndpointDefintions
        /// <ol>
        /// <li>Unique Id:49</li>
        /// </ol>
        /// </summary>
        ServerEndpointDefinitions,
        /// <summary>
        /// ManagementServerHostName
        /// <ol>
        /// <li>Unique Id:50</li>
        /// </ol>
        /// </summary>
        ManagementServerHostName,
        /// <summary>
        /// Contains stored credentials for that activation service
        /// <ol>
        /// <li>Unique Id:51</li>
        /// </ol>
        /// </summary>
        ActivationCredentials,
        /// <summary>
        /// Default false recording servers will be activated when installed (if no service credentials) - otherwise only online activation when service PC has interent connection
        /// <ol>
        /// <li>Unique Id:52</li>
        /// </ol>
        /// </summary>
        EnableAutomaticActivation,
        /// <summary>
        /// ClientSettings
        /// <ol>
        /// <li>Unique Id:53</li>
        /// </ol>
        /// </summary>
        SmartClientSettings,
        /// <summary>
        /// Client History retention time in minutes
        /// <ol>
        /// <li>Unique Id:54</li>
        /// </ol>
        /// </summary>
        TaskRetentionMinutes,
        /// <summary>
        /// Client activate History
        /// <ol>
        /// <li>Unique Id:55</li>
        /// </ol>
        /// </summary>
        DashboardHistoryEnabled,
        /// <summary>
        /// Client History sampling interval
        /// <ol>
        /// <li>Unique Id:56</li>
        /// </ol>
        /// </summary>
        DashboardHistorySamplingIntervalSeconds,
        /// <summary>
        /// No reboots on test servers..
        /// <ol>
        /// <li>Unique Id:57</li>
        /// </ol>
        /// </summary>
        TimeLimitForPrebufferInRam,
        /// <summary>
        /// Disable autodetection includes automatic network device detection as well as automatic driver download
        /// <ol>
        /// <li>Unique Id:58</li>
        /// </ol>
        /// </summary>
        AutomaticDeviceDetectionActive,
        /// <summary>
        /// deprecated : AudioMessageMaxBytes
        /// <ol>
        /// <li>Unique Id:59</li>
        /// </ol>
        /// </summary>
        AudioMessageMaxBytes,
        /// <summary>
        /// deprecated : AudioMessageMaxCount
        /// <ol>
        /// <li>Unique Id:60</li>
        /// </ol>
        /// </summary>
        AudioMessageMaxCount,
        /// <summary>
        /// Stores the active Privacy Mask color.
        /// <ol>
        /// <li>Unique Id:61</li>
        /// </ol>
        /// </summary>
        PrivacyMaskColor,
        /// <summary>
        /// The RSA public key
        /// <ol>
        /// <li>Unique Id:62</li>
        /// </ol>
        /// </summary>
        LicenseRsaKey,
        /// <summary>
        /// Defines whether participated for product improvement program ceip
        /// Possible values: True/False
        /// Default value: False
        /// <ol>
        /// <li>Unique Id:63</li>
        /// </ol>
        /// </summary>
        CollectUsageDataEnabled,
        /// <summary>
        /// Defines whether to collect anonymized telemetry (AppInsights and Hockeyapp)
        /// Possible values: True/False
        /// Default value: True
        /// <ol>
        /// <li>Unique Id:64</li>
        /// </ol>
        /// </summary>
        CollectTelemetryEnabled,
        /// <summary>
        /// Defines whether the server should log information regarding users with no specific permission
        /// Possible values: True/False
        /// Default value: False
        /// <ol>
        /// <li>Unique Id:65</li>
        /// </ol>
        /// </summary>
        DisablePermissionAuditLogs,
        /// <summary>
        /// Defines vlogs webapplication url
        /// Possible values: string
        /// <ol>
        /// <li>Unique Id:66</li>
        /// </ol>
        /// </summary>
        VLogsUrl,
        // Settings the management server (059) reads by name; appended so that the members above keep their values.
        /// <summary>
        /// The host name of the management server that is the primary one of a cluster
        /// </summary>
        LocalPrimaryHostname,
        /// <summary>
        /// The site's own encryption key
        /// </summary>
        SiteSpecificEncKey,
        /// <summary>
        /// Defines whether changes of roles are written to the audit log
        /// Possible values: True/False
        /// </summary>
        AuditLogRoleChanges
    }
}
