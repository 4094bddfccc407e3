/*
 * Tracks license usage for hardware keyed by a mac string and for camera feeds keyed by mac plus
 * device index. Usage counts are available per site, recorder or hardware, with an icp flag
 * splitting site totals. It also keeps hardware-to-recorder relations and a set of hardware
 * changes without activation.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Server.Licensing
{
	internal interface ILicenseCountManager
	{
		void AddLicensedHardware(string mac, bool icp, Guid recorderId);
		void UpdateHardwareLicenseValue(string mac, long licenseValue);
		long GetHardwareLicenseValue(string mac);
		
		bool IsHardwareLicensedOnSite(string mac);
		bool IsHardwareLicensedOnRecorder(string mac, Guid recorderId);
		
		int GetHardwareUsedOnSite(bool icp);

		/// <summary>
		/// Each feed records its recorder, owning mac, device index, icp flag, a long licensed
		/// value and a feed count.
		/// </summary>
		void AddLicensedCameraFeed(Guid recorderId, string mac, int deviceIndex, bool icp, long licensedValue, int feedCount);
		void UpdateCameraFeedLicensedValue(string mac, int deviceIndex, long licenseValue);
		long GetCameraFeedLicenseValue(string mac, int deviceIndex);

		int GetFirstCameraFeedDeviceIndex(string mac);

		bool IsAnyCameraFeedLicensedForHardware(string mac);
		bool IsCameraFeedLicensedOnSite(string mac, int deviceIndex);
		bool IsCameraFeedLicensedOnRecorder(string mac, int deviceIndex, Guid recorderId);
		
		int GetCameraFeedsUsedOnSite(bool icp);
		int GetCameraFeedsUsedByRecorder(Guid recorderId, bool icp);
		int GetCameraFeedsUsedByHardware(string mac);

		int GetUsedChangesWithoutActivation();

		bool IsHardwareReplaced(string mac);
		void AddHardwareToChangesWithoutActivation(string mac);
		void RemoveHardwareFromChangesWithoutActivation(string mac);

		/// <summary>
		/// Relations are registered per recorder and mac, and read back as all recorder ids for one
		/// mac.
		/// </summary>
		void RegisterHardwareRecorderRelation(Guid recorderId, string mac);
		IEnumerable<Guid> GetRelatedRecordingServers(string mac);

		/// <summary>
		/// Clearing is either scoped to one recorder id or resets the replacement limit.
		/// </summary>
		void ClearByRecorder(Guid recorderId);
		void ClearReplacementLimit();

		System.Collections.ObjectModel.Collection<string> FindNonIcpHardwareInGrace(Guid recorderId);
		System.Collections.ObjectModel.Collection<string> FindActiveHardwareInChangesWithoutActivation(Guid recorderId);
	}
}
