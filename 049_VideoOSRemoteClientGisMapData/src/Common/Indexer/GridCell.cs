/*
 * Mutable value type holding an integer column X and row Y; equal coordinates compare equal, which
 * lets it serve as a dictionary key.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    [System.Diagnostics.DebuggerDisplay("cell {X}:{Y}")]
    public struct GridCell
    {
        public int X;
        public int Y;

        public GridCell(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
