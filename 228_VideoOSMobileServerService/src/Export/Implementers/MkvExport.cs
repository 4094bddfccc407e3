/*
 * The MKV form of VideoExport. The file is named after the export and isn't zipped. On failure,
 * when the entry's State is negative, the .mkv files directly in the entry's path are deleted.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    internal class MkvExport : VideoExport
    {
        public MkvExport(IExportEntry entry) : base(entry)
        {
        }

        public override IExporter CreateExporter(IExportEntry entry)
        {
            return new MKVExporter()
            {
                Filename = ExportName
            };
        }

        protected override void OnError()
        {
            base.OnError();
            try
            {
                if (Entry.State < 0)
                {
                    DeleteFiles(Entry.FilePath, ".mkv");
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "OnError");
            }
        }
    }
}
