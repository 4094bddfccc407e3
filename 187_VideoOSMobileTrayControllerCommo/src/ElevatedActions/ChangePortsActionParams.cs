/*
 * A plain settable holder of the config path, both port settings and the manager name, read by
 * ChangePortsAction's serialization constructor.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class ChangePortsActionParams : IChangePortsActionParams
    {
        public string ConfigPath { get; set; }

        public IMetaChannelSetting<int> Port0 { get; set; }
        public IMetaChannelSetting<int> Port1 { get; set; }

        public string MobileServerManagerName { get; set; }
    }
}
