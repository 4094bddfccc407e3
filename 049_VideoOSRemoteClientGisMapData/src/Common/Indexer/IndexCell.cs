/*
 * Names one cell of a tiled grid by zoom level, column and row. Value equality lets cells serve as
 * dictionary or set keys, and ConvertToUpperLevel maps a cell to the cell that contains it at a
 * smaller level number.
 */
namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    using System;
    using System.Globalization;

    public class IndexCell : IEquatable<IndexCell>
    {
        /// <summary>
        /// Shared instance made by the private constructor, so no grid cell stands behind it.
        /// </summary>
        public static IndexCell NotIndexed { get; } = new IndexCell();

        private IndexCell()
        {
        }

        public IndexCell(GridCell gridCell, int level)
        {
            this.Column = gridCell.X;
            this.Row = gridCell.Y;
            this.Level = level;
        }

        public int Level { get; set; }

        public int Column { get; set; }

        public int Row { get; set; }

        /// <summary>
        /// When moving to a smaller level number, column and row are halved with integer division
        /// once per level of distance. For example, level 5 column 7 row 3 converted
        /// to level 4 gives column 3 row 1. When moving to an equal or larger level, column and row
        /// are copied unchanged.
        /// </summary>
        public IndexCell ConvertToUpperLevel(int newLevel)
        {
            var column = this.Column;
            var row = this.Row;
            var times = Math.Abs(newLevel - this.Level);
            if (newLevel < this.Level)
            {
                // 1 << times equals 2 to the power times, so one division does all the halving
                // steps. Integer division truncates toward zero, so column -3 moved up one level
                // gives -1.
                column = this.Column / (1 << times);
                row = this.Row / (1 << times);
            }

            return new IndexCell()
            {
                Level = newLevel,
                Row = row,
                Column = column
            };
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IndexCell);
        }

        public bool Equals(IndexCell other)
        {
            return other != null &&
                   this.Level == other.Level &&
                   this.Column == other.Column &&
                   this.Row == other.Row;
        }

        /// <summary>
        /// Mixes the same three fields that Equals compares, so equal cells always hash alike. The
        /// multiplications wrap on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 422706503;
            hashCode = (hashCode * -1521134295) + this.Level.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.Column.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.Row.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(IndexCell objA, IndexCell objB)
        {
            // Using is null avoids calling this operator recursively. Two nulls compare equal, and
            // a null left side never reaches Equals.
            if (objA is null)
            {
                return objB is null;
            }

            return objA.Equals(objB);
        }

        public static bool operator !=(IndexCell objA, IndexCell objB)
        {
            if (objA is null)
            {
                return objB is not null;
            }

            return !objA.Equals(objB);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Z:{0},X:{1}:,Y:{2}", this.Level, this.Column, this.Row);
        }
    }
}
