namespace VideoOS.EventServer.AlarmPlugin.Admin.Resources
{
    /// <summary>
    /// Placeholder for the plug-in's icon resources, whose pictures are not in the source: the
    /// alarm data settings' info icon is the system's information icon at 16x16.
    /// </summary>
    internal static class Icons
    {
        internal static System.Drawing.Icon InfoIcon_16x16
        {
            get { return new System.Drawing.Icon(System.Drawing.SystemIcons.Information, 16, 16); }
        }
    }
}
