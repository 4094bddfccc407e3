using System;

namespace ReceiptTest
{
    /// <summary>
    /// Event arguments for a relative move of the current line
    /// </summary>
    public class GotoLineRelativeEventArgs : EventArgs
    {
        /// <summary>
        /// A positive value moves forward by that many lines and a negative value moves back.
        /// </summary>
        internal int Pos { get; set; }

        internal GotoLineRelativeEventArgs(int pos)
        {
            Pos = pos;
        }
    }
}
