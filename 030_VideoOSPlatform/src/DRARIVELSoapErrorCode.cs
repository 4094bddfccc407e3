namespace VideoOS.Platform
{
    /// <summary>
    /// Error codes returned by SOAP calls to the servers.
    /// </summary>
    public enum DRARIVELSoapErrorCode
    {
        /// <summary>No error.</summary>
        None = 0,
        /// <summary>Unknown server error.</summary>
        EnterpriseServerUnknown = 10000,
        /// <summary>Client SOAP error.</summary>
        EnterpriseClientSoap = 10002,
        /// <summary>Client method error.</summary>
        EnterpriseClientMethod = 10003,
        /// <summary>Request rejected because dual authorization is required.</summary>
        EnterpriseClientRequestRejectedDueToDualAuthorizationRequired = 10100,
        /// <summary>Authorization rejected because the user tried to authorize itself.</summary>
        EnterpriseClientAuthorizationRejectedDueToSelfAuthorization = 14000,
        /// <summary>Authorization rejected because the user is not member of the authorizing role.</summary>
        EnterpriseClientAuthorizationRejectedDueToNotMemberOfAuthorizeRole = 14100,
        /// <summary>Client token error.</summary>
        EnterpriseClientToken = 20001,
        /// <summary>Maximum number of tokens reached on the server.</summary>
        EnterpriseServerTokenMax = 20002,
        /// <summary>Client permission error.</summary>
        EnterpriseClientPermission = 20003,
        /// <summary>Invalid parameter.</summary>
        EnterpriseClientParameterInvalid = 30001,
        /// <summary>Device error.</summary>
        EnterpriseClientDevice = 30002,
        /// <summary>Server operation error.</summary>
        EnterpriseServerOperation = 40000,
        /// <summary>Preset limit reached.</summary>
        EnterprisePresetLimit = 40001,
        /// <summary>Duplicate preset name.</summary>
        EnterprisePresetDuplicateName = 40002,
        /// <summary>Request rejected because of a time profile.</summary>
        CorporateClientRequestRejectDueToTimeProfile = 50000,
        /// <summary>Request rejected.</summary>
        CorporateClientRequestReject = 51000,
        /// <summary>Request rejected because dual authorization is required.</summary>
        CorporateClientRequestRejectedDueToDualAuthorizationRequired = 51100,
        /// <summary>Server service not started.</summary>
        CorporateServerServiceNotStarted = 52000,
        /// <summary>Authorization rejected because the user tried to authorize itself.</summary>
        CorporateAuthorizationRejectedDueToSelfAuthorization = 54000,
        /// <summary>Authorization rejected because the user is not member of the authorizing role.</summary>
        CorporateAuthorizationRejectedDueToNotMemberOfAuthorizeRole = 54100,
        /// <summary>Authorization rejected because authorization is not required.</summary>
        CorporateAuthorizationRejectedDueAuthorizationNotRequired = 54200,
        /// <summary>Duplicate preset name.</summary>
        CorporatePresetDuplicateName = 55001,
        /// <summary>Preset is used in a patrolling profile.</summary>
        CorporatePresetUsedInPatrollingProfile = 55002,
    }
}
