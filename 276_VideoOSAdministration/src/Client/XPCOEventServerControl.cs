using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Actual EventServer implementation
    /// </summary>
    public class XPCOEventServerControl : EventServerControl
    {
        /// <summary>
        /// Called when an item state has changed
        /// </summary>
        /// <param name="item"></param>
        public override void ItemStatusChanged(Item item)
        {
            // Null items and items whose kind has no node or ItemManager produce no message.
            if (item == null)
                return;

            ItemNode itemNode = PluginManager.GetItemNode(item.FQID.Kind);
            if (itemNode != null && itemNode.ItemManager != null)
            {
                StateChangeData stateChangeData = new StateChangeData();
                // Only one flag is set per message; the others stay null, which means not reported
                // rather than false. States not listed leave every flag null.
                switch (itemNode.ItemManager.GetOperationalState(item))
                {
                    case OperationalState.Disabled:
                        stateChangeData.Disabled = true;
                        break;
                    case OperationalState.Error:
                        stateChangeData.Error = true;
                        break;
                    case OperationalState.Warning:
                        stateChangeData.Warning = true;
                        break;
                    case OperationalState.OkActive:
                        stateChangeData.Active = true;
                        break;
                }

                // Sent with a null destination and the item's FQID as the sender.
                EnvironmentManager.Instance.SendMessage(new Message("ItemStateChangedIndication", stateChangeData), null, item.FQID);
            }
        }
    }

    /// <summary>
    /// Used to tell details of item using the messaging protocol
    /// </summary>
    public class StateChangeData
    {
        /// <summary>Device is disabled</summary>
        public bool? Disabled { get; set; }
        /// <summary>Device is active (recording)</summary>
        public bool? Active { get; set;}
        /// <summary>Device has an error</summary>
        public bool? Error { get; set;}
        /// <summary>Device has a warning</summary>
        public bool? Warning { get; set;}
        /// <summary>More details that could be shown as tooltip</summary>
        public string ToolTip { get; set;}
    }
}
