/*
 * Plain property bags for an export request: a shared time range, output path, privacy mask and
 * time zone. The player export extends them with encryption, re-export, device comment and signing
 * options, and the still-image export adds a timestamp option. No logic or validation lives here.
 */
using System;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.Common
{
    public class ExportConfigurationBase
    {
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public string ExportPath { get; set; }
        public string PrivacyMask { get; set; }
        public string TimeZone { get; set; }
    }
    public class SmartClientPlayerExportConfiguration : ExportConfigurationBase
    {
        public EncryptionStrength EncryptionStrength { get; set; }
        public string EncryptPassword { get; set; }
        public bool Encrypt { get; set; }
        public bool ReExportEnabled { get; set; }
        public CommentData DeviceComment { get; set; }
        public bool SignData { get; set; }
    }

    public class StillImageExportConfiguration : ExportConfigurationBase
    {
        public bool AddTimeStamp { get; set; }
    }

}
