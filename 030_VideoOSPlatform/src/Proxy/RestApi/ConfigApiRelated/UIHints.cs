/*
 * String constants for layout hints in direction and column variants, so code that emits or reads
 * a hint shares one spelling.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal static class UIHints
    {
        public const string None = "";
        public const string DirectionVertical = "DirectionVertical";
        public const string DirectionHorizontal = "DirectionHorizontal";
        public const string ColumnVertical = "ColumnVertical";
    }
}
