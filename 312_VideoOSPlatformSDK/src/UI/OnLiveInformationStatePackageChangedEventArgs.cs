/*
 * Event data carrying a live information package as one string.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class OnLiveInformationStatePackageChangedEventArgs : System.EventArgs
    {
        public string LiveInformationPackage { get; set; }
    }
}
