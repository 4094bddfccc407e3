/*
 * Payloads of the toolbar's messages. Each carries the view item and window FQIDs of its target,
 * plus either the new toolbar id or the chosen font size.
 */
using VideoOS.Platform;
using VideoOS.Transact.ClientPlugin.ReceiptControl;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    internal abstract class MessageData
    {
        public FQID ViewItemInstanceFQID { get; set; }
        public FQID WindowFQID { get; set; }
    }

    internal class ToolbarCreatedMessageData : MessageData
    {
        public System.Guid ToolbarIdentifier { get; set; }
    }

    internal class FontSizeMessageData : MessageData
    {
        public FontSize FontSize { get; set; }
    }
}
