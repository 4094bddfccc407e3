/*
 * Brackets a block with a pair of trace calls: the constructor runs startAction at once and
 * Dispose runs endAction, so a using statement emits Start and Stop events even when the block
 * throws.
 */
using System;

namespace VideoOS.Recorder.Tracing
{
    internal sealed class ScopedTrace : IDisposable
    {
        private readonly Action m_endAction;
        public ScopedTrace(Action startAction, Action endAction)
        {
            if (startAction == null)
            {
                throw new ArgumentNullException("startAction", @"It is not allowed to use scoped traces with missing actions. If you need single point traces, for performance reasons sprinkle them around...");
            }
            if (endAction == null)
            {
                throw new ArgumentNullException("endAction", @"It is not allowed to use scoped traces with missing actions. If you need single point traces, for performance reasons sprinkle them around...");
            }
            m_endAction = endAction;
            startAction();
        }

        public void Dispose()
        {
            // Each Dispose call runs endAction again.
            m_endAction();
        }
    }
}
