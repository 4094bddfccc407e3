/*
 * License operations: activation with credentials, feature checks and parameter values, system
 * information as XML, per-recorder license bytes, license request creation, checks on changes
 * without activation and near-expiry activation, plus events.
 */
using System;

namespace VideoOS.Server.Licensing
{
	internal interface ILicenseManager
	{
		void ActivateLicense(string username, string password);

		bool IsFeatureLicensed(string featureName);

		string GetFeatureParameterValue(string featureName, string featureParameterName);

		string GetSystemInformationXml();

		byte[] GetRecorderLicense(Guid recorderId);

		byte[] CreateServerLicenseRequest(bool includeHardwareIds);

		bool IsHardwareInChangesWithoutActivation(string mac);
		bool IsHardwareInCurrentYearChangesWithoutActivation(string mac);

		bool NearExpiryAutomaticActivationNeeded(DateTime utcNow, DateTime expiryDate);

		event EventHandler AutomaticActivationFailed;
		event EventHandler<RecordersNeedLicenseUpdateEventArgs> RecordersNeedLicenseUpdate;
	}
}
