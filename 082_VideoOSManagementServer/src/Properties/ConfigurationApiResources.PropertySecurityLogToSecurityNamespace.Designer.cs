namespace VideoOS.Management.Server.Properties {
    internal partial class ConfigurationApiResources {
        
        internal static string PropertySecurityLogServerADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerADMIN_SECURITYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_AUDIT_LOGS {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_AUDIT_LOGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_AUDIT_LOGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_AUDIT_LOGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_LOG_CONFIG {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_LOG_CONFIG", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_LOG_CONFIGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_LOG_CONFIGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_RULE_LOGS {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_RULE_LOGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_RULE_LOGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_RULE_LOGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_SYSTEM_LOGS {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_SYSTEM_LOGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerREAD_SYSTEM_LOGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerREAD_SYSTEM_LOGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerWRITE_LOG_CONFIG {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerWRITE_LOG_CONFIG", resourceCulture);
            }
        }
        
        internal static string PropertySecurityLogServerWRITE_LOG_CONFIGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityLogServerWRITE_LOG_CONFIGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerADMIN_FEDERATED_HIERARCHY {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerADMIN_FEDERATED_HIERARCHY", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerADMIN_FEDERATED_HIERARCHYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerADMIN_FEDERATED_HIERARCHYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerADMIN_SECURITY {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerADMIN_SECURITY", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerADMIN_SECURITYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerAUTHORIZE_USER {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerAUTHORIZE_USER", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerAUTHORIZE_USERTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerAUTHORIZE_USERTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerBACKUP_CONFIGURATION {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerBACKUP_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerBACKUP_CONFIGURATIONTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerBACKUP_CONFIGURATIONTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerCONNECT {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerCONNECT", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerCONNECTTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerCONNECTTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerGENERIC_READ {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerGENERIC_READ", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerGENERIC_READTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerGENERIC_READTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerGENERIC_WRITE {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerGENERIC_WRITE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerGENERIC_WRITETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerGENERIC_WRITETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerSTATUS_API {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerSTATUS_API", resourceCulture);
            }
        }
        
        internal static string PropertySecurityManagementServerSTATUS_APITooltip {
            get {
                return ResourceManager.GetString("PropertySecurityManagementServerSTATUS_APITooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixADMIN_SECURITY {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixADMIN_SECURITY", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixADMIN_SECURITYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixCREATE_MATRIX {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixCREATE_MATRIX", resourceCulture);
            }
        }

        internal static string PropertySecurityMatrixCREATE_MATRIXTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixCREATE_MATRIXTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixDELETE {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixDELETE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixDELETETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixDELETETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixGENERIC_READ {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixGENERIC_READ", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixGENERIC_READTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixGENERIC_READTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMatrixGENERIC_WRITE {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixGENERIC_WRITE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMatrixGENERIC_WRITETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMatrixGENERIC_WRITETooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataADMIN_SECURITY {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataADMIN_SECURITY", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataADMIN_SECURITYTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataCREATE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataCREATE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataCREATE_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataCREATE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataCREATE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataCREATE_RESTRICTIONS", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataCREATE_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataCREATE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataDELETE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_EVIDENCE_LOCK", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDELETE_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDELETE_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDELETE_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_RECORDINGSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataDELETE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDELETE_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDELETE_RESTRICTIONSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataDEVICEMETADATALIVEVIEW {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDEVICEMETADATALIVEVIEW", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDEVICEMETADATALIVEVIEWRESTRICTED {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDEVICEMETADATALIVEVIEWRESTRICTED", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDEVICEMETADATARECORDEDBROWSE {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDEVICEMETADATARECORDEDBROWSE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataDEVICEMETADATARECORDEDBROWSETimeBackward {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataDEVICEMETADATARECORDEDBROWSETimeBackward", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataEXPORT {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataEXPORT", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataEXPORTTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataEXPORTTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataGENERIC_READ {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataGENERIC_READ", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataGENERIC_READTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataGENERIC_READTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataGENERIC_WRITE {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataGENERIC_WRITE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataGENERIC_WRITETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataGENERIC_WRITETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataLIVE {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataLIVE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataLIVETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataLIVETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataPLAYBACK {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataPLAYBACK", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataPLAYBACK_RESTRICTED_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataPLAYBACK_RESTRICTED_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataPLAYBACK_RESTRICTED_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataPLAYBACK_RESTRICTED_RECORDINGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataPLAYBACKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataPLAYBACKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_EVIDENCE_LOCK", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_REMOTE_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_REMOTE_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_REMOTE_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_REMOTE_RECORDINGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_RESTRICTIONSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_SEQUENCES {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_SEQUENCES", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataREAD_SEQUENCESTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataREAD_SEQUENCESTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchADMIN_SECURITY {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchADMIN_SECURITY", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchADMIN_SECURITYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchEDIT_METADATA_SEARCHCONF {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchEDIT_METADATA_SEARCHCONF", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchEDIT_METADATA_SEARCHCONFTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchEDIT_METADATA_SEARCHCONFTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchEXECUTE_METADATA_SEARCH {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchEXECUTE_METADATA_SEARCH", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchEXECUTE_METADATA_SEARCHTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchEXECUTE_METADATA_SEARCHTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchREAD_METADATA_SEARCHCONF {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchREAD_METADATA_SEARCHCONF", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSearchREAD_METADATA_SEARCHCONFTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSearchREAD_METADATA_SEARCHCONFTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMetadataSTART_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSTART_MANUAL_RECORDING", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSTART_MANUAL_RECORDINGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSTART_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSTOP_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSTOP_MANUAL_RECORDING", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataSTOP_MANUAL_RECORDINGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataSTOP_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataVIEW_LIVE {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataVIEW_LIVE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataVIEW_LIVETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataVIEW_LIVETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataVIEW_RESTRICTED_LIVE {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataVIEW_RESTRICTED_LIVE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMetadataVIEW_RESTRICTED_LIVETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMetadataVIEW_RESTRICTED_LIVETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneADMIN_SECURITY {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneADMIN_SECURITY", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneADMIN_SECURITYTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneADMIN_SECURITYTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneCREATE_BOOKMARKS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_BOOKMARKS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneCREATE_BOOKMARKSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_BOOKMARKSTooltip", resourceCulture);
            }
        }

        internal static string PropertySecurityMicrophoneCREATE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        internal static string PropertySecurityMicrophoneCREATE_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneCREATE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneCREATE_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneCREATE_RESTRICTIONSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_BOOKMARKS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_BOOKMARKS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_BOOKMARKSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_BOOKMARKSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_EVIDENCE_LOCK", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_RECORDINGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDELETE_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDELETE_RESTRICTIONSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDEVICEMICLIVEVIEW {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDEVICEMICLIVEVIEW", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDEVICEMICLIVEVIEWRESTRICTED {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDEVICEMICLIVEVIEWRESTRICTED", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDEVICEMICRECORDEDBROWSE {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDEVICEMICRECORDEDBROWSE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneDEVICEMICRECORDEDBROWSETimeBackward {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneDEVICEMICRECORDEDBROWSETimeBackward", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneEDIT_BOOKMARKS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneEDIT_BOOKMARKS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneEDIT_BOOKMARKSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneEDIT_BOOKMARKSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneEXPORT {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneEXPORT", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneEXPORTTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneEXPORTTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneGENERIC_READ {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneGENERIC_READ", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneGENERIC_READTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneGENERIC_READTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneGENERIC_WRITE {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneGENERIC_WRITE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneGENERIC_WRITETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneGENERIC_WRITETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneLISTEN {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneLISTEN", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneLISTEN_RESTRICTED_LIVE {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneLISTEN_RESTRICTED_LIVE", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneLISTEN_RESTRICTED_LIVETooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneLISTEN_RESTRICTED_LIVETooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneLISTENTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneLISTENTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophonePLAYBACK {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophonePLAYBACK", resourceCulture);
            }
        }

        internal static string PropertySecurityMicrophonePLAYBACK_RESTRICTED_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophonePLAYBACK_RESTRICTED_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophonePLAYBACK_RESTRICTED_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophonePLAYBACK_RESTRICTED_RECORDINGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophonePLAYBACKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophonePLAYBACKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_BOOKMARKS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_BOOKMARKS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_BOOKMARKSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_BOOKMARKSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_EVIDENCE_LOCK", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_EVIDENCE_LOCKTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_EVIDENCE_LOCKTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_REMOTE_RECORDINGS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_REMOTE_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_REMOTE_RECORDINGSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_REMOTE_RECORDINGSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_RESTRICTIONS {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_RESTRICTIONSTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_RESTRICTIONSTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_SEQUENCES {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_SEQUENCES", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneREAD_SEQUENCESTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneREAD_SEQUENCESTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneSTART_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneSTART_MANUAL_RECORDING", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneSTART_MANUAL_RECORDINGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneSTART_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneSTOP_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneSTOP_MANUAL_RECORDING", resourceCulture);
            }
        }
        
        internal static string PropertySecurityMicrophoneSTOP_MANUAL_RECORDINGTooltip {
            get {
                return ResourceManager.GetString("PropertySecurityMicrophoneSTOP_MANUAL_RECORDINGTooltip", resourceCulture);
            }
        }
        
        internal static string PropertySecurityNamespace {
            get {
                return ResourceManager.GetString("PropertySecurityNamespace", resourceCulture);
            }
        }
        
        internal static string PropertySecurityNamespaceCamera {
            get {
                return ResourceManager.GetString("PropertySecurityNamespaceCamera", resourceCulture);
            }
        }
        
        internal static string PropertySecurityNamespaceFailoverServer {
            get {
                return ResourceManager.GetString("PropertySecurityNamespaceFailoverServer", resourceCulture);
            }
        }
        
        internal static string PropertySecurityNamespaceHardware {
            get {
                return ResourceManager.GetString("PropertySecurityNamespaceHardware", resourceCulture);
            }
        }
    }
}
