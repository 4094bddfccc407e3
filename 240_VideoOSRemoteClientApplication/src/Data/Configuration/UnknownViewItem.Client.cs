using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    // The client's part: 026 compiles UnknownViewItem.cs by link over its own ViewItemBase, which has no id constructor.
    public partial class UnknownViewItem
    {
        public UnknownViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "Unknown ViewItem")
        {
        }
    }
}
