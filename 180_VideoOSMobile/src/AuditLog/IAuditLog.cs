/*
 * Declares the audit entries the mobile server can record: setting and item changes, configuration
 * exports, investigations and their exports, video push, two-step verification steps and video
 * playback. Every method takes the server name first. Change methods also take old and new values,
 * and camera-related methods take the camera Item.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.AuditLog
{
    public interface IAuditLog
    {
        /// <summary>
        /// Setting changes carry both the old and the new value as strings, so one entry holds the
        /// whole change.
        /// </summary>
        void SettingChanged(string serverName, string name, string oldValue, string newValue);
        void RegisteredDeviceDeleted(string serverName, string deviceName);
        void ExportLocationChanged(string serverName, string oldValue, string newValue);
        void ConfigExported(string serverName, string fileName);
        void AddedItem(string serverName, string itemName, string newItem);
        void RemovedItem(string serverName, string itemName, string oldItem);
        void UpdatedItem(string serverName, string itemName, string oldItem, string newItem);
        /// <summary>
        /// The three export methods share one signature and differ only in which export event they
        /// record.
        /// </summary>
        void ExportCreated(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera);
        void ExportDownloaded(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera);
        void ExportDeleted(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera);
        void InvestigationCreated(string serverName, InvestigationAuditLogData details, Item camera);
        void InvestigationUpdated(string serverName, InvestigationAuditLogData oldDetails, InvestigationAuditLogData newDetails, Item camera);
        void InvestigationDeleted(string serverName, InvestigationAuditLogData details, Item camera);
        void VideoPushStarted(string serverName, Item camera);
        void VideoPushStopped(string serverName, Item camera);
        void TwoStepVerificationUserNotAllowed(string serverName);
        void TwoStepVerificationCodeSent(string serverName);
        void TwoStepVerificationCorrectCodeEntered(string serverName);
        void TwoStepVerificationIncorrectCodeEntered(string serverName);
        /// <summary>
        /// The from and to times give the playback range for the camera.
        /// </summary>
        void VideoPlayback(string serverName, DateTime from, DateTime to, Item camera);
    }
}
