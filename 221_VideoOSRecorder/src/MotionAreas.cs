/*
 * Bundles a resolution with a collection of motion areas; the search handler builds it with a 64
 * by 64 resolution.
 */
using System.Collections.Generic;
using VideoOS.Common.Media;

namespace VideoOS.Recorder
{
    sealed class MotionAreas
    {
        public Size Resolution { get; private set; }
        public ICollection<MotionArea> Areas { get; private set; }

        public MotionAreas(Size resolution, MotionArea[] areas)
        {
            Resolution = resolution;
            Areas = areas;
        }
    }
}
