/*
 * Addresses a grid cell by zoom level, column and row, with value equality and a matching hash. A
 * smaller Level is the coarser grid, so ConvertToUpperLevel moves a cell to its enclosing cell at
 * a lower level.
 */
using System;
using System.Globalization;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid
{
    public class IndexCell : IEquatable<IndexCell>
    {
        /// <summary>
        /// One shared instance with all three values at zero.
        /// </summary>
        public static IndexCell NotIndexed { get; } = new IndexCell();
        public int Level { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }

        /// <summary>
        /// Moving to a lower level divides column and row by 2 per step using integer division. For
        /// example, level 5, column 13, row 6 moved to level 3 divides by 4 and gives column 3, row
        /// 1. For newLevel at or above Level, only Level changes.
        /// </summary>
        public IndexCell ConvertToUpperLevel(int newLevel)
        {
            var newColumn = this.Column;
            var newRow = this.Row;

            var stepsDiff = Math.Abs(newLevel - this.Level);
            
            if (newLevel < this.Level)
            {
               newColumn = (this.Column / (1 << stepsDiff));
               newRow = (this.Row / (1 << stepsDiff));
            }
            
            return new IndexCell()
            {
                Level = newLevel,
                Row = (newRow),
                Column = (newColumn)
            };
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IndexCell);
        }

        public bool Equals(IndexCell other)
        {
            return other != null &&
                   Level == other.Level &&
                   Column == other.Column &&
                   Row == other.Row;
        }

        public override int GetHashCode()
        {
            var hashCode = 422706503;
            hashCode = hashCode * -1521134295 + Level.GetHashCode();
            hashCode = hashCode * -1521134295 + Column.GetHashCode();
            hashCode = hashCode * -1521134295 + Row.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(IndexCell objA, IndexCell objB)
        {
            // The object casts do the null check by reference, so the overloaded operator does not
            // call itself.
            if ((object)objA == null)
            {
                return (object)objB == null;
            }

            return objA.Equals(objB);
        }

        public static bool operator !=(IndexCell objA, IndexCell objB)
        {
            if ((object)objA == null)
            {
                return ((object)objB != null);
            }

            return !objA.Equals(objB);
        }

        public override string ToString()
        {
            // Uses the invariant culture so the output does not vary with locale.
            return string.Format(CultureInfo.InvariantCulture, "Z:{0},X:{1}:,Y:{2}", Level, Column, Row);
        }        
    }
}
