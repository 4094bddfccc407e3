/*
 * Measures a shared-data rectangle's extent in its own units. Height is upper Y minus lower Y, so
 * Y grows upward and normal rectangles give positive values.
 */
namespace VideoOS.RemoteClient.GisMaps.Positions
{
    internal static class PositionExtensions
    {
        internal static double Width(this VideoOS.GisMapSharedData.DataContracts.Rectangle r)
        {
            return r.LowerRight.X - r.UpperLeft.X;
        }
        internal static double Height(this VideoOS.GisMapSharedData.DataContracts.Rectangle r)
        {
            return r.UpperLeft.Y - r.LowerRight.Y;
        }
    }
}
