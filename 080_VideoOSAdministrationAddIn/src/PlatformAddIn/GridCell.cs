/*
 * Builds the columns and cells of a WinForms DataGridView and addresses cells by row and column.
 * GridHeader turns a caption and a type into a column: a check-box column for bool and a text
 * column otherwise. GridCell holds a value and whether it can be edited, and builds the matching
 * DataGridViewCell from the runtime type of that value. Position is an immutable row/column pair
 * with value equality and component-wise Min and Max.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    internal class GridHeader
    {
        internal string Header { get; set; }
        internal Type Type { get; set; }

        internal GridHeader(string header, Type type)
        {
            Header = header;
            Type = type;
        }

        /// <summary>
        /// Only bool gets a special column; every other type, numbers and dates included, gets a
        /// text column whose ValueType is still set to that type.
        /// </summary>
        internal DataGridViewColumn CreateHeader()
        {
            DataGridViewColumn header;
            if (Type == typeof(bool))
            {
                header = new DataGridViewCheckBoxColumn();
            }
            else
            {
                header = new DataGridViewTextBoxColumn();
            }
            header.HeaderText = Header;
            header.ValueType = Type;
            // AllCells sizes the column to fit its header and every cell value, including rows
            // outside the visible area.
            header.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            return header;
        }
    }

    public class GridCell
    {
        private object _value;
        private Type _type;
        private bool _isSelectable;
        private bool _isReadOnly;

        public GridCell(object value)
        {
            // A null value is stored as an empty string, so _type becomes string and CreateCell
            // makes a text cell; each constructor repeats this rule.
            _value = value == null ? "" : value;
            // The single-argument form makes a cell that is read-only and not selectable.
            _isReadOnly = true;
            _isSelectable = false;
            _type = _value.GetType();
        }

        public GridCell(object value, bool isReadOnly)
        {
            _value = value == null ? "" : value;
            _isReadOnly = isReadOnly;
            _isSelectable = false;
            _type = _value.GetType();
        }

        public GridCell(object value, bool isReadOnly, bool isSelectable)
        {
            _value = value == null ? "" : value;
            _isReadOnly = isReadOnly;
            _isSelectable = isSelectable;
            _type = _value.GetType();
        }
        public bool IsSelectable { get { return _isSelectable; } }
        public object Value { get { return _value; } }
        /// <summary>
        /// The setter overrides the type inferred from the value, which changes the kind of cell
        /// CreateCell builds without changing Value.
        /// </summary>
        public Type CellType { get { return _type; } set { _type = value; } }

        public bool IsReadOnly { get { return _isReadOnly; } }

        /// <summary>
        /// The cell kind follows _type: bool gives a centred check box, System.Windows.Forms.Button
        /// gives a button cell, and anything else gives a text box. Value and ValueType are copied
        /// onto the new cell, but the read-only flag is left for the caller to apply, as AddRow
        /// does.
        /// </summary>
        internal virtual DataGridViewCell CreateCell(DataGridView grid)
        {
            DataGridViewCell cell = null;
            if (_type == typeof(bool))
            {
                cell = new DataGridViewCheckBoxCell { Value = _value, ValueType = _type, Style = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } };
            }
            else if (_type == typeof(Button))
            {
                cell = new DataGridViewButtonCell { Value = _value, ValueType = _type };
            }
            else
            {
                cell = new DataGridViewTextBoxCell { Value = _value, ValueType = _type };
            }
            return cell;
        }
    }

    public struct Position
    {
        /// <summary>
        /// Both indices are EmptyIndex (-1).
        /// </summary>
        public static readonly Position Empty = new Position(EmptyIndex, EmptyIndex);
        public const int EmptyIndex = -1;
        private int _row;
        private int _col;

        public Position(int row, int col)
        {
            _row = row;
            _col = col;
        }

        public int Row { get { return _row; } }

        public int Column { get { return _col; } }

        public bool IsEmpty()
        {
            // Compares against Empty (-1, -1), so a position with only one index at -1 does not
            // count as empty.
            return Equals(Empty);
        }

        public override int GetHashCode()
        {
            // Uses only the row, so equal positions always hash alike. It also means every cell in
            // the same row gets the same hash.
            return Row;
        }

        public bool Equals(Position position)
        {
            return (_col == position._col) &&
                (_row == position._row);
        }

        public override bool Equals(object obj)
        {
            return Equals((Position)obj);
        }

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // Invariant culture fixes the format as "row;column": row 3, column 0 gives "3;0".
            return Row.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + Column.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static Position Min(Position position1, Position position2)
        {
            // Min and Max work on each component separately, so the result can differ from both
            // inputs. Min((2,5),(4,1)) is (2,1) and Max of the same pair is (4,5), the corners of
            // the rectangle the two span.
            int row = position1.Row < position2.Row ? position1.Row : position2.Row;
            int col = position1.Column < position2.Column ? position1.Column : position2.Column;
            return new Position(row, col);
        }

        public static Position Max(Position position1, Position position2)
        {
            int row = position1.Row > position2.Row ? position1.Row : position2.Row;
            int col = position1.Column > position2.Column ? position1.Column : position2.Column;
            return new Position(row, col);
        }
    }
}
