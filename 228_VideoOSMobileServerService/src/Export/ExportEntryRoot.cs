namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// The document of an export's entry file: the export as the protocol describes it.
    /// </summary>
    public class ExportEntryRoot
    {
        public Portable.MetaChannel.CommEntries.Export Export { get; set; }
    }
}
