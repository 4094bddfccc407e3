namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes permission information for a video wall preset
    /// </summary>
    public sealed class VideoWallPresetPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the permissions associated with a video wall preset
        /// </summary>
        public VideoWallPresetPermissionSet PermissionType
        {
            // Assumes the base holds a VideoWallPresetPermissionSet; another set type causes an
            // InvalidCastException here.
            get { return (VideoWallPresetPermissionSet)PermissionTypeInternal; }
        }
    }
}
