/*
 * Carries a fixed state given at construction; Process and Close do nothing and ExportName is
 * null, so the entry only ever reports that state, which never changes afterwards.
 */
namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using System.Collections.Generic;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    /// <summary>
    /// Database export.
    /// </summary>
    internal class DiskExport : IExportSubEntry
    {
        private readonly int _state;

        public DiskExport(int state)
        {
            _state = state;
        }

        public void Process(IEnumerable<CameraRelatedItems> cameras, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
        }

        public void Close()
        {
        }
        
        public int State => _state;
        
        public string ExportName => null;
    }
}
