#region Using Directives

using System.Collections.ObjectModel;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Collection of PluginUpdateInfo. Used by DeviceUpdateInfo.
    /// </summary>
    /// <seealso cref="VideoOS.Recorder.PluginUpdateInfo"/>
    /// <seealso cref="VideoOS.Recorder.DeviceUpdateInfo"/>
    internal sealed class PluginUpdateInfoCollection : Collection<PluginUpdateInfo>
    {
        /// <summary>
        /// Holds plugin containers in insertion order; DeviceUpdateInfo.AddPlugin adds without
        /// checking, so the same plugin id may appear twice.
        /// </summary>
        public PluginUpdateInfoCollection()
            : base()
        {
        }

    }
}
