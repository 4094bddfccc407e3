using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// ActivateOutputRequest, Sent to the Rule engine when a rule calls ActivateOutput
    /// </summary>
    [Serializable]
    public class ActivateOutputRequest
    {
        /// <summary>
        /// OutputId for the Output
        /// </summary>
        public ItemID itemID;

        /// <summary>
        /// Carries the item id of the output to activate.
        /// </summary>
        public ActivateOutputRequest(ItemID itemID)
        {
            this.itemID = itemID;
        }
    }
}
