/*
 * Shows the wait cursor from construction until Dispose puts back the cursor that was current
 * before, which suits a using block.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Installer.Common.Utilities
{
    public class ShowWaitCursor : IDisposable
    {
        private readonly Cursor _current;

        public ShowWaitCursor()
        {
            _current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _current;
        }
    }
}
