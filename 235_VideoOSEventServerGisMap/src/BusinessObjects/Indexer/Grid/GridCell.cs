/*
 * A value-type column/row pair that compares by both coordinates.
 */
using System.Diagnostics;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid
{
    [DebuggerDisplay("cell {X}:{Y}")]
    public struct GridCell
    {
        public int X { get; set; }

        public int Y { get; set; }

        public GridCell(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seed 23 and multiplier 31 combine X then Y, and unchecked lets the value wrap on
                // overflow. For example, (1,2) gives (23·31+1)·31+2 = 22136.
                int hash = 23; 
                hash = (hash * 31) + this.X;
                hash = (hash * 31) + this.Y;
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            // Returns false for null or any other type, then compares by value.
            return obj is GridCell && this == (GridCell)obj;
        }

        public static bool operator ==(GridCell first, GridCell second)
        {
            return (first.X == second.X) && (first.Y == second.Y);
        }

        public static bool operator !=(GridCell first, GridCell second)
        {
            return !(first == second);
        }
    }
}
