namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// Where an alarm goes when no alarm matrix view item is active; the values are the ones that
    /// the options store in SmartWallOrFloatingWindowEnabled.
    /// </summary>
    public enum AlarmDisplayLocation { DoNothing = 0, FloatingWindow = 1, SmartWall = 2 };
}
