/*
 * Column for password cells that keeps three settings in step with the cell template and with
 * every password cell already in the column. Each setter ignores an unchanged value. Otherwise it
 * stores the value, copies it to the template used for new rows and to the cell at this column's
 * Index in each row, then repaints the grid. The CellTemplate override limits which templates can
 * be assigned.
 */
using System;
using System.ComponentModel;

namespace VideoOS.Common.Controls
{
    public class DataGridViewPasswordTextBoxColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        private const char DefaultPasswordChar = '*';
        /// <summary>
        /// By default the system mask is used, and it wins over PasswordChar in the cell's
        /// formatting.
        /// </summary>
        private const bool DefaultUseSystemPasswordChar = true;
        private const string DefaultNullValueDisplayString = "";

        private char _passwordChar;
        private bool _useSystemPasswordChar;
        private string _nullValueDisplayString;

        /// <summary>
        /// These attributes drive the designer's property grid and decide when the value is
        /// serialized.
        /// </summary>
        [Category("Password")]
        [Description("Gets or sets the masking character for the text box.")]
        [DefaultValue(DefaultPasswordChar)]
        public char PasswordChar
        {
            get
            {
                return _passwordChar;
            }
            set
            {
                if (_passwordChar != value)
                {
                    _passwordChar = value;

                    // New rows get cells cloned from the template, so they pick up the value,
                    // while existing cells are updated in the loop below.
                    var template = CellTemplate as DataGridViewPasswordTextBoxCell;
                    if (template != null)
                    {
                        template.PasswordChar = value;
                    }

                    // Without a grid there are no rows, so only the template carries the value.
                    if (DataGridView != null)
                    {
                        foreach (System.Windows.Forms.DataGridViewRow row in DataGridView.Rows)
                        {
                            // Index is this column's position in the row, and a cell of another
                            // type found there is skipped.
                            var cell = row.Cells[Index] as DataGridViewPasswordTextBoxCell;
                            if (cell != null)
                            {
                                cell.PasswordChar = value;
                            }
                        }

                        // Refresh repaints the grid so each cell's GetFormattedValue produces the
                        // new mask.
                        DataGridView.Refresh();
                    }
                }
            }
        }

        [Category("Password")]
        [Description("Gets or sets a value indicating whether the operating system-supplied password character should be used. This property has precedence over PasswordChar.")]
        [DefaultValue(DefaultUseSystemPasswordChar)]
        public bool UseSystemPasswordChar
        {
            get
            {
                return _useSystemPasswordChar;
            }
            set
            {
                if (_useSystemPasswordChar != value)
                {
                    _useSystemPasswordChar = value;
                    var template = CellTemplate as DataGridViewPasswordTextBoxCell;
                    if (template != null)
                    {
                        template.UseSystemPasswordChar = value;
                    }

                    if (DataGridView != null)
                    {
                        foreach (System.Windows.Forms.DataGridViewRow row in DataGridView.Rows)
                        {
                            var cell = row.Cells[Index] as DataGridViewPasswordTextBoxCell;
                            if (cell != null)
                            {
                                cell.UseSystemPasswordChar = value;
                            }
                        }

                        DataGridView.Refresh();
                    }
                }
            }
        }

        [Category("Password")]
        [Description("The string displayed if cell's Value property is null and hasn't been edited by the user yet.")]
        [DefaultValue(DefaultNullValueDisplayString)]
        public string NullValueDisplayString
        {
            get
            {
                return _nullValueDisplayString;
            }
            set
            {
                if (_nullValueDisplayString != value)
                {
                    _nullValueDisplayString = value;

                    var template = CellTemplate as DataGridViewPasswordTextBoxCell;
                    if (template != null)
                    {
                        template.NullValueDisplayString = value;
                    }

                    if (DataGridView != null)
                    {
                        foreach (System.Windows.Forms.DataGridViewRow row in DataGridView.Rows)
                        {
                            var cell = row.Cells[Index] as DataGridViewPasswordTextBoxCell;
                            if (cell != null)
                            {
                                cell.NullValueDisplayString = value;
                            }
                        }

                        DataGridView.Refresh();
                    }
                }
            }
        }

        public override System.Windows.Forms.DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // The check passes when the value's type is DataGridViewPasswordTextBoxCell or one
                // of its base classes, because those types can hold a
                // DataGridViewPasswordTextBoxCell, and null is let through.
                if ((value != null) && !value.GetType().IsAssignableFrom(typeof(DataGridViewPasswordTextBoxCell)))
                {
                    throw new InvalidCastException("Must be a PasswordTextBoxCell");
                }

                base.CellTemplate = value;
            }
        }

        public DataGridViewPasswordTextBoxColumn()
        {
            // The template is set first so the setters below reach it. The fields start as '\0',
            // false and null, each different from its default, so all three setters run past their
            // equality check.
            CellTemplate = new DataGridViewPasswordTextBoxCell();
            PasswordChar = DefaultPasswordChar;
            UseSystemPasswordChar = DefaultUseSystemPasswordChar;
            NullValueDisplayString = DefaultNullValueDisplayString;
        }

        public override object Clone()
        {
            var copy = base.Clone() as DataGridViewPasswordTextBoxColumn;
            // Assigning through the setters also pushes the values into the copy's template.
            copy.PasswordChar = _passwordChar;
            copy.UseSystemPasswordChar = _useSystemPasswordChar;
            copy.NullValueDisplayString = _nullValueDisplayString;
            return copy;
        }
    }
}
