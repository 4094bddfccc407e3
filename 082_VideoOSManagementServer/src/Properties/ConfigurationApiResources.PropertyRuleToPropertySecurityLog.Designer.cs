namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {

        internal static string PropertyRuleStartEventGroup
        {
            get {
                return ResourceManager.GetString("PropertyRuleStartEventGroup", resourceCulture);
            }
        }

        internal static string PropertyRuleStartEventSources
        {
            get {
                return ResourceManager.GetString("PropertyRuleStartEventSources", resourceCulture);
            }
        }

        internal static string PropertyRuleStartEventType
        {
            get {
                return ResourceManager.GetString("PropertyRuleStartEventType", resourceCulture);
            }
        }

        internal static string PropertyRuleStartRuleType
        {
            get {
                return ResourceManager.GetString("PropertyRuleStartRuleType", resourceCulture);
            }
        }

        internal static string PropertyRuleStopActions
        {
            get {
                return ResourceManager.GetString("PropertyRuleStopActions", resourceCulture);
            }
        }

        internal static string PropertyRuleStopEventGroup
        {
            get {
                return ResourceManager.GetString("PropertyRuleStopEventGroup", resourceCulture);
            }
        }

        internal static string PropertyRuleStopEventSources
        {
            get {
                return ResourceManager.GetString("PropertyRuleStopEventSources", resourceCulture);
            }
        }

        internal static string PropertyRuleStopEventType
        {
            get {
                return ResourceManager.GetString("PropertyRuleStopEventType", resourceCulture);
            }
        }

        internal static string PropertyRuleStopRuleType
        {
            get {
                return ResourceManager.GetString("PropertyRuleStopRuleType", resourceCulture);
            }
        }

        internal static string PropertyRuleTimeBetween
        {
            get {
                return ResourceManager.GetString("PropertyRuleTimeBetween", resourceCulture);
            }
        }

        internal static string PropertyRuleTimeBetweenEndTime
        {
            get {
                return ResourceManager.GetString("PropertyRuleTimeBetweenEndTime", resourceCulture);
            }
        }

        internal static string PropertyRuleTimeBetweenStartTime
        {
            get {
                return ResourceManager.GetString("PropertyRuleTimeBetweenStartTime", resourceCulture);
            }
        }

        internal static string PropertyRuleTimerTime
        {
            get {
                return ResourceManager.GetString("PropertyRuleTimerTime", resourceCulture);
            }
        }

        internal static string PropertyRuleWithinSelectedTimeProfile
        {
            get {
                return ResourceManager.GetString("PropertyRuleWithinSelectedTimeProfile", resourceCulture);
            }
        }

        internal static string PropertyRuleWithinTimeProfile
        {
            get {
                return ResourceManager.GetString("PropertyRuleWithinTimeProfile", resourceCulture);
            }
        }

        internal static string PropertyRuleWithinWindow
        {
            get {
                return ResourceManager.GetString("PropertyRuleWithinWindow", resourceCulture);
            }
        }

        internal static string PropertyRuleWithinWindowSelectedWindow
        {
            get {
                return ResourceManager.GetString("PropertyRuleWithinWindowSelectedWindow", resourceCulture);
            }
        }

        internal static string PropertyScheduleActiveEndTimeOfDay
        {
            get {
                return ResourceManager.GetString("PropertyScheduleActiveEndTimeOfDay", resourceCulture);
            }
        }

        internal static string PropertyScheduleActiveEndTimeOfDayToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleActiveEndTimeOfDayToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleActiveStartTimeOfDay
        {
            get {
                return ResourceManager.GetString("PropertyScheduleActiveStartTimeOfDay", resourceCulture);
            }
        }

        internal static string PropertyScheduleActiveStartTimeOfDayToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleActiveStartTimeOfDayToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyInterval
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyInterval", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyIntervalToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyIntervalToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyRecurrenceFactor
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyRecurrenceFactor", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyRecurrenceFactorToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyRecurrenceFactorToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyRelativeInterval
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyRelativeInterval", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyRelativeIntervalToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyRelativeIntervalToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencySubDayInterval
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencySubDayInterval", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencySubDayIntervalToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencySubDayIntervalToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencySubDayType
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencySubDayType", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencySubDayTypeToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencySubDayTypeToolTip", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyType
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyType", resourceCulture);
            }
        }

        internal static string PropertyScheduleFrequencyTypeToolTip
        {
            get {
                return ResourceManager.GetString("PropertyScheduleFrequencyTypeToolTip", resourceCulture);
            }
        }

        internal static string PropertySearchAvailability
        {
            get {
                return ResourceManager.GetString("PropertySearchAvailability", resourceCulture);
            }
        }

        internal static string PropertySearchCount
        {
            get {
                return ResourceManager.GetString("PropertySearchCount", resourceCulture);
            }
        }

        internal static string PropertySearchIncludesScopeItems
        {
            get {
                return ResourceManager.GetString("PropertySearchIncludesScopeItems", resourceCulture);
            }
        }

        internal static string PropertySearchKeywordFilter
        {
            get {
                return ResourceManager.GetString("PropertySearchKeywordFilter", resourceCulture);
            }
        }

        internal static string PropertySearchPrivateOnly
        {
            get {
                return ResourceManager.GetString("PropertySearchPrivateOnly", resourceCulture);
            }
        }

        internal static string PropertySearchQuery
        {
            get {
                return ResourceManager.GetString("PropertySearchQuery", resourceCulture);
            }
        }

        internal static string PropertySearchStartIndex
        {
            get {
                return ResourceManager.GetString("PropertySearchStartIndex", resourceCulture);
            }
        }

        internal static string PropertySecondaryFailoverGroup
        {
            get {
                return ResourceManager.GetString("PropertySecondaryFailoverGroup", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraACTIVATE_PTZ_PRESET
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraACTIVATE_PTZ_PRESET", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraACTIVATE_PTZ_PRESETTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraACTIVATE_PTZ_PRESETTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraADMIN_SECURITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraAUX_COMMANDS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraAUX_COMMANDS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraAUX_COMMANDSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraAUX_COMMANDSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_BOOKMARKS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_BOOKMARKS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_BOOKMARKSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_BOOKMARKSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_EVIDENCE_LOCK
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_EVIDENCE_LOCKTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraCREATE_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraCREATE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_BOOKMARKS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_BOOKMARKS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_BOOKMARKSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_BOOKMARKSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_EVIDENCE_LOCK
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_EVIDENCE_LOCKTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_RECORDINGS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_RECORDINGS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_RECORDINGSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_RECORDINGSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDELETE_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDELETE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICELIVEVIEW
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICELIVEVIEW", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICELIVEVIEWRESTRICTED
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICELIVEVIEWRESTRICTED", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICEPTZCONTROL
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICEPTZCONTROL", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICEPTZPRESETS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICEPTZPRESETS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICEPTZPRIORITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICEPTZPRIORITY", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICEPTZPRIORITYPriority
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICEPTZPRIORITYPriority", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICEPTZPRIORITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICEPTZPRIORITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICERECORDEDBROWSE
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICERECORDEDBROWSE", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraDEVICERECORDEDBROWSETimeBackward
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraDEVICERECORDEDBROWSETimeBackward", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraEDIT_BOOKMARKS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraEDIT_BOOKMARKS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraEDIT_BOOKMARKSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraEDIT_BOOKMARKSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraEXPORT
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraEXPORT", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraEXPORTTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraEXPORTTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraGENERIC_READ
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraGENERIC_READ", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraGENERIC_READTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraGENERIC_WRITE
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraGENERIC_WRITE", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraGENERIC_WRITETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraLIFT_PRIVACY_MASKING
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraLIFT_PRIVACY_MASKING", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraLIFT_PRIVACY_MASKINGTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraLIFT_PRIVACY_MASKINGTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraMANAGE_LOCK_PTZ_PRESET
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraMANAGE_LOCK_PTZ_PRESET", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraMANAGE_LOCK_PTZ_PRESETTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraMANAGE_LOCK_PTZ_PRESETTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraMANAGE_PTZ_PRESET
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraMANAGE_PTZ_PRESET", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraMANAGE_PTZ_PRESETTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraMANAGE_PTZ_PRESETTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPLAYBACK
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPLAYBACK", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPLAYBACK_RESTRICTED_RECORDINGS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPLAYBACK_RESTRICTED_RECORDINGS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPLAYBACK_RESTRICTED_RECORDINGSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPLAYBACK_RESTRICTED_RECORDINGSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPLAYBACKTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPLAYBACKTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPTZ_CONTROL
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPTZ_CONTROL", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraPTZ_CONTROLTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraPTZ_CONTROLTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_BOOKMARKS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_BOOKMARKS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_BOOKMARKSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_BOOKMARKSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_EVIDENCE_LOCK
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_EVIDENCE_LOCK", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_EVIDENCE_LOCKTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_REMOTE_RECORDINGS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_REMOTE_RECORDINGS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_REMOTE_RECORDINGSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_REMOTE_RECORDINGSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_SEQUENCES
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_SEQUENCES", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraREAD_SEQUENCESTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraREAD_SEQUENCESTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraRELEASE_PTZ_SESSION
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraRELEASE_PTZ_SESSION", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraRELEASE_PTZ_SESSIONTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraRELEASE_PTZ_SESSIONTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraRESERVE_PTZ_SESSION
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraRESERVE_PTZ_SESSION", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraRESERVE_PTZ_SESSIONTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraRESERVE_PTZ_SESSIONTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSMARTSEARCH
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSMARTSEARCH", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSMARTSEARCHTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSMARTSEARCHTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSTART_MANUAL_RECORDING
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSTART_MANUAL_RECORDING", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSTART_MANUAL_RECORDINGTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSTART_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSTOP_MANUAL_RECORDING
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSTOP_MANUAL_RECORDING", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraSTOP_MANUAL_RECORDINGTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraSTOP_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraVIEW_LIVE
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraVIEW_LIVE", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraVIEW_LIVETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraVIEW_LIVETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraVIEW_RESTRICTED_LIVE
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraVIEW_RESTRICTED_LIVE", resourceCulture);
            }
        }

        internal static string PropertySecurityCameraVIEW_RESTRICTED_LIVETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityCameraVIEW_RESTRICTED_LIVETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerADMIN_SECURITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerGENERIC_READ
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerGENERIC_READ", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerGENERIC_READTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerGENERIC_WRITE
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerGENERIC_WRITE", resourceCulture);
            }
        }

        internal static string PropertySecurityFailoverServerGENERIC_WRITETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityFailoverServerGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericADMIN_SECURITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericCREATE
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericCREATE", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericCREATE_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericCREATE_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericCREATE_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericCREATE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericCREATETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericCREATETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericDELETE
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericDELETE", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericDELETE_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericDELETE_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericDELETE_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericDELETE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericDELETETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericDELETETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericGENERIC_READ
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericGENERIC_READ", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericGENERIC_READTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericGENERIC_WRITE
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericGENERIC_WRITE", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericGENERIC_WRITETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericPLAYBACK_RESTRICTED_RECORDINGS
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericPLAYBACK_RESTRICTED_RECORDINGS", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericPLAYBACK_RESTRICTED_RECORDINGSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericPLAYBACK_RESTRICTED_RECORDINGSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericREAD_RESTRICTIONS
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericREAD_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityGenericREAD_RESTRICTIONSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityGenericREAD_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareADMIN_SECURITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareDELETE
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareDELETE", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareDELETETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareDELETETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareGENERIC_READ
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareGENERIC_READ", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareGENERIC_READTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareGENERIC_WRITE
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareGENERIC_WRITE", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareGENERIC_WRITETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareHARDWARECOMMAND
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareHARDWARECOMMAND", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareHARDWARECOMMANDTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareHARDWARECOMMANDTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareVIEW_HARDWARE_PASSWORDS
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareVIEW_HARDWARE_PASSWORDS", resourceCulture);
            }
        }

        internal static string PropertySecurityHardwareVIEW_HARDWARE_PASSWORDSTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityHardwareVIEW_HARDWARE_PASSWORDSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityInputADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityInputADMIN_SECURITYTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityInputGENERIC_READ
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputGENERIC_READ", resourceCulture);
            }
        }

        internal static string PropertySecurityInputGENERIC_READTooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityInputGENERIC_WRITE
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputGENERIC_WRITE", resourceCulture);
            }
        }

        internal static string PropertySecurityInputGENERIC_WRITETooltip
        {
            get {
                return ResourceManager.GetString("PropertySecurityInputGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityLogServerADMIN_SECURITY
        {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerADMIN_SECURITY", resourceCulture);
            }
        }
    }
}
