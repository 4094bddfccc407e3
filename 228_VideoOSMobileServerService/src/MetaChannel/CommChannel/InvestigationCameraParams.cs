/*
 * Plain settable holder of a camera name and its source width and height, all stored as strings.
 */
namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class InvestigationCameraParams : Portable.MetaChannel.CommEntries.IInvestigationCameraParams
    {
        public string Name { get; set; }
        public string SrcWidth { get; set; }
        public string SrcHeight { get; set; }
    }
}
