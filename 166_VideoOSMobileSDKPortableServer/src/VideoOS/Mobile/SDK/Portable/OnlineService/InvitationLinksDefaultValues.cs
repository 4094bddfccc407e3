namespace VideoOS.Mobile.SDK.Portable.OnlineService
{
    /// <summary>
    /// If you can't get Invitation Links from server it's MeltaLio old version or it haven't configured Invitation Links,
    /// set InvitationLinksDefaultValues.Instance.AppLink and InvitationLinksDefaultValues.Instance.StoreLink.
    /// E.g:  InvitationLinksDefaultValues.AppLink = "https://download.example/Mobile/?app=video&amp;port=443&amp;guid={svrid}&amp;name=myserver"
    /// and InvitationLinksDefaultValues.StoreLink = "https://store.example/apps/details?id=com.example.mobile"
    /// </summary>
    public class InvitationLinksDefaultValues
    {
        private InvitationLinksDefaultValues()
        {
            // Both links default to empty strings until the host app sets them.
            AppLink = "";
            StoreLink = "";
        }
        public string AppLink { get; set; }
        public string StoreLink { get; set; }
        /// <summary>
        /// This is a mutable shared instance; InvitationLinks copies its values only at
        /// construction, so later changes do not reach existing objects.
        /// </summary>
        public static InvitationLinksDefaultValues Instance = new InvitationLinksDefaultValues(); 
    }
}
