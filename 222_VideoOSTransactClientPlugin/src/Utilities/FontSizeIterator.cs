using VideoOS.Transact.ClientPlugin.ReceiptControl;

namespace VideoOS.Transact.ClientPlugin.Utilities
{
    /// <summary>
    /// The font size button's cycle: small, medium, large, then small again.
    /// </summary>
    internal static class FontSizeIterator
    {
        public static FontSize Next(FontSize fontSize)
        {
            switch (fontSize)
            {
                case FontSize.Small:
                    return FontSize.Medium;
                case FontSize.Medium:
                    return FontSize.Large;
                default:
                    return FontSize.Small;
            }
        }
    }
}
