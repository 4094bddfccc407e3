using VideoOS.Platform;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A wrapper around the MediaProcessingLibrary MlgHasMotionQuery class
    /// </summary>
    public class HasMotionQueryWrapper : MlgHasMotionQuery, IHasMotionQuery
    {
        /// <summary>
        /// Creates a new instance of the HasMotionQueryWrapper
        /// </summary>
        /// <param name="selectionMask">In maski, true indicates a detection cell</param>
        /// <param name="selectionMaskWidth">Bredd i masken</param>
        /// <param name="selectionMaskHeight">Hoejd i masken</param>
        /// <param name="level">Normalt 1-16, men 0 kan ogsaa anvendes - hoejere tal=mere rigoroes</param>
        public HasMotionQueryWrapper(bool[] selectionMask, int selectionMaskWidth, int selectionMaskHeight, double level)
            : base(selectionMask, selectionMaskWidth, selectionMaskHeight, level)
        {}

        /// <summary>
        /// Whether there is motion in the specified grid data
        /// </summary>
        /// <param name="gridData">A <see cref="Platform.Grid.GridData"/> object</param>
        public bool HasMotion(object gridData)
        {
            // The cast throws InvalidCastException when gridData is not an IUnmanagedData, so
            // callers must pass the platform grid data object.
            return base.HasMotion((Platform.Primitives.IUnmanagedData)gridData);
        }
    }
}
