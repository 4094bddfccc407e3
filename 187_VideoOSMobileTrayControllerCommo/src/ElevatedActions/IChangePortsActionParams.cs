/*
 * Input that ChangePortsAction serializes: config path, two port settings with old and new values,
 * and manager name.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IChangePortsActionParams
    {
        string ConfigPath { get; set; }

        IMetaChannelSetting<int> Port0 { get; set; }
        IMetaChannelSetting<int> Port1 { get; set; }

        string MobileServerManagerName { get; set; }
    }
}
