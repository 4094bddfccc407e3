namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Enumaration for rounding timespan
    /// </summary>
    public enum TimeSpanUnitRounding
    {
        /// <summary>
        /// Default value of this enum, so unset fields round down.
        /// </summary>
        Floor, //round down (Math.Floor)
        Ceiling, //round up (Math.Ceiling)
        Nearest //round to the nearest (Math.Round, halves away from zero)
    }
}
