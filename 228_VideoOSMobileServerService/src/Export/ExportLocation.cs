using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// ExportLocation hold information about the NewLocation and the OldLocation
    /// </summary>
    internal class ExportLocation
    {
        /// <summary> Where the export is saved to </summary>
        public string Location { get; set; }

        /// <summary> Old saved location of the export </summary>
        public string OldLocation { get; set; }

        /// <summary> the configuration containing notsupport variable </summary>
        public OldExportsConfig Config { get; set; }
    }
}
