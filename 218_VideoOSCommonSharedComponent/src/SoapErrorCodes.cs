namespace VideoOS.Common.SharedComponent
{
	/// <summary>
	/// Look up for SOAP error
	/// </summary>
	public static class SoapErrorCodes
	{

		/// <summary>
		/// List of SOAP error codes that can be returned by the server.
		/// </summary>
		public enum SoapErrorCode
		{

			/// <summary>
			/// Request is rejected by the Corporate server due to a time profile
			/// </summary>
			CorporateClientRequestRejectDueToTimeProfile = 1000*50 + 0,

			/// <summary>
			/// Client request is rejected by the Corporate server
			/// </summary>
			CorporateClientRequestReject = 1000*51 + 0,

			/// <summary>
			/// The request is rejected due to dual authorization is required
			/// </summary>
			CorpoarteClientRequestRejectedDueToDualAuthorizationRequired = 1000*51 + 100,

			/// <summary>
			/// Request is rejected due to the corporate server service is not started
			/// </summary>
			CorporateServerServiceNotStarted = 1000*52 + 0,

			/// <summary>
			/// Request is rejected because authorization rejected due to selft authorization
			/// </summary>
			CorporateAuthorizationRejectedDueToSelfAuthorization = 1000*54 + 000,

			/// <summary>
			/// Request is rejected because authorization rejected due to not being member of authorize role
			/// </summary>
			CorporateAuthorizationRejectedDueToNotMemberOfAuthorizeRole = 1000*54 + 100,

			/// <summary>
			/// Request is rejected because authorization rejected due to no need for authorization
			/// </summary>
			CorporateAuthorizationRejectedDueAuthorizationNotRequired = 1000*54 + 200,

			/// <summary>
			/// Request is rejected because the corporate device preset name is already in use
			/// </summary>
			CorporatePresetDuplicateName = 1000*55 + 001,

			/// <summary>
			/// Request is rejected because the preset is used in a pratroling profile
			/// </summary>
			CorporatePresetUsedInPatrolingProfile = 1000*55 + 002,

			/// <summary>
			/// Request is rejected because the unit doesn't support the requested preset
			/// </summary>
			CorporatePresetNotSupportedOnDevice = 1000*55 + 003,

			/// <summary>
			/// Request is rejected because the preset name is already used as a key
			/// </summary>
			CorporatePresetNameAsKey = 1000*55 + 004,

			/// <summary>
			/// Request is rejected because the preset is not updateable
			/// </summary>
			CorporatePresetNotUpdateable = 1000*55 + 005,
		}
	}
}
