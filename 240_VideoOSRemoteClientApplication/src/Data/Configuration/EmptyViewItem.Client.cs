using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    // The client's part: 026 compiles EmptyViewItem.cs by link over its own ViewItemBase, which has no id constructor.
    public partial class EmptyViewItem
    {
        public EmptyViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "Empty ViewItem")
        {
        }
    }
}
