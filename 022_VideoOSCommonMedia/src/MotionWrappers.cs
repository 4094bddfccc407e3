using System.Linq;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Exposes a method to check if there's motion in a motion grid.
    /// </summary>
    internal class HasMotionQueryWrapper : MlgHasMotionQuery, IHasMotionQuery
    {
        public HasMotionQueryWrapper(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
            : 
            base(selectionMask, selectionMaskWidth, selectionMaskHeight, level)
        {
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base query.
        /// </summary>
        bool IHasMotionQuery.HasMotion(IReadOnlyBuffer gridData)
        {
            return base.HasMotion(gridData);
        }
    }

    /// <summary>
    /// Exposes a method to get all the motion areas in a motion grid.
    /// </summary>
    internal class MotionAreasQueryWrapper : MlgMotionAreasQuery, IMotionAreasQuery
    {
        public MotionAreasQueryWrapper(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
            : 
            base(selectionMask, selectionMaskWidth, selectionMaskHeight, level)
        {
        }

        /// <summary>
        /// Converts the base areas, given in columns and rows, into MotionArea values. The column
        /// maps to XPos and the row to YPos.
        /// </summary>
        public MotionArea[] GetMotionAreasConverted(IReadOnlyBuffer gridData)
        {
            return base.GetMotionAreas(gridData).Select(area => new MotionArea(area.UpperLeftColumn, area.UpperLeftRow, area.Width, area.Height)).ToArray();
        }
    }
}
