/*
 * The database form of VideoExport. It writes into a "Video" subfolder of the entry's path and
 * includes the player. It signs the export when the server's major version is at least 20, and
 * encrypts with AES-256 when a non-blank password is given. On completion it zips everything under
 * the subfolder and removes the folder unless originals are kept.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    internal class DbExport : VideoExport
    {
        public const string ExportSubPathName = "Video";
        public const string ExportSubPathDataName = "Data";
        public const string ExportProjectFileName = "Project.scp";
        public const int SignExportVersion = 20;

        public DbExport(IExportEntry entry) : base(entry)
        {
            ExportSubPath = ExportSubPathName;
        }

        public override IExporter CreateExporter(IExportEntry entry)
        {
            // PreventReExport is false only for the VideoAndMetadataSigned type.
            return new DBExporter(true)
            {
                IncludePlayer = true,
                PreventReExport = entry.Params.Type != ExportType.VideoAndMetadataSigned,
                SignExport = SurveillanceServer.Instance.Version.Major >= SignExportVersion,
                Encryption = !string.IsNullOrWhiteSpace(entry.Password),
                EncryptionStrength = EncryptionStrength.AES256,
                Password = entry.Password
            };
        }

        protected override void OnCompleted()
        {
            base.OnCompleted();
            try
            {
                // Recursive, so the zip keeps the relative folder layout below FullExportPath.
                var files = Directory.GetFiles(FullExportPath, "*", SearchOption.AllDirectories);
                PutFilesToArchive(files, FullExportPath);
                // When originals aren't kept, PutFilesToArchive has already deleted the files, and
                // this removes the remaining folder tree.
                if (!Entry.Params.KeepOriginals)
                    Directory.Delete(FullExportPath, true);
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "OnCompleted");
            }
        }
    }
}
