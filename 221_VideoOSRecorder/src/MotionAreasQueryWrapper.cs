using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A wrapper around the MediaProcessingLibrary MlgMotionAreasQuery class
    /// </summary>
    public class MotionAreasQueryWrapper : MlgMotionAreasQuery, IMotionAreasQuery
    {
        /// <summary>
        /// Create a new instance of the MotionAreasQueryWrapper
        /// </summary>
        /// <param name="selectionMask">In maski, true indicates a detection cell</param>
        /// <param name="selectionMaskWidth">Bredd i masken</param>
        /// <param name="selectionMaskHeight">Hoejd i masken</param>
        /// <param name="level">Nromalt 1-16, men 0 kan ogsaa anvendes - hoejere tal=mere rigoroes</param>
        public MotionAreasQueryWrapper(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
            : base(selectionMask, selectionMaskWidth, selectionMaskHeight, level)
        {}

        /// <summary>
        /// Get an array av MotionAreas within the specified grid data
        /// </summary>
        /// <param name="gridData">A <see cref="Platform.Grid.GridData"/> object</param>
        public MotionArea[] GetMotionAreas(object gridData)
        {
            // Same cast rule as HasMotion: gridData must be an IUnmanagedData, or the call throws.
            var areas = base.GetMotionAreas((Platform.Primitives.IUnmanagedData)gridData);

            // The platform's areas are copied into this assembly's MotionArea, with column mapped
            // to XPos and row to YPos, so callers do not depend on the platform type.
            return areas.Select(a => new MotionArea(a.UpperLeftColumn, a.UpperLeftRow, a.Width, a.Height)).ToArray();
        }
    }
}
