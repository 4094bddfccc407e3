using System.Globalization;

namespace VideoOS.UI.Common.WPF.TileLayout
{
    /// <summary>
    /// Defines a column as a range of X-coordinates.
    /// </summary>
    public struct ColumnDefinition
    {
        public double From;

        public double To;

        public override string ToString()
        {
            // Both ends use four decimals and the invariant culture, so From 1.5 and To 2 give
            // "1.5000 - 2.0000" on any machine.
            return From.ToString("0.0000", CultureInfo.InvariantCulture) + " - " + To.ToString("0.0000", CultureInfo.InvariantCulture);
        }
    }
}
