using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VideoOS.Mobile.Utilities
{
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// Specifies the column to be sorted
		/// </summary>
		private int _columnToSort;
		/// <summary>
		/// Specifies the order in which to sort (i.e. 'Ascending').
		/// </summary>
		private SortOrder _orderOfSort;
		/// <summary>
		/// Case insensitive comparer object
		/// </summary>
		private readonly NumberCaseInsensitiveComparer _objectCompare;

		/// <summary>
		/// Class constructor.  Initializes various elements
		/// </summary>
		public ListViewColumnSorter()
		{
			// Initialize the column to '0'
			_columnToSort = 0;

			// Initialize the sort order to 'none'
			_orderOfSort = SortOrder.Ascending;

			// Initialize the CaseInsensitiveComparer object
			_objectCompare = new NumberCaseInsensitiveComparer();

            // The first column goes through the image-aware comparer instead of the text
            // comparison.
            FirstObjectCompare = new ImageTextComparer();
		}

        ImageTextComparer FirstObjectCompare;

		/// <summary>
		/// Compares two ListViewItems.  
		/// </summary>
		/// <param name="x">Object1 to be compared.</param>
		/// <param name="y">Object2 to be compared.</param>
		/// <returns>Returns 0 if equal. Returns -1 if Object1 is smaller than Object2, otherwise 1.</returns>
		public int Compare(object x, object y)
		{
			int compareResult;

			// Cast the objects to be compared to ListViewItem objects
			ListViewItem listviewX = (ListViewItem) x;
			// Casts throw if the list holds anything other than ListViewItem.
			ListViewItem listviewY = (ListViewItem) y;

			// Compare the two items
			if (_columnToSort == 0)
            {
                // first column, check if images also
                compareResult = FirstObjectCompare.Compare(x, y);
            }
            else
            {
                ListViewItem.ListViewSubItem xitem = listviewX.SubItems[_columnToSort];
                ListViewItem.ListViewSubItem yitem = listviewY.SubItems[_columnToSort];

			    // see if we have a caseInsensitive compare string or an object to compare
			    string textX = xitem.Text;
			    string textY = yitem.Text;
			    // The Tag text replaces the displayed text only when both items have a Tag;
			    // otherwise both sides compare by text.
			    if (xitem.Tag != null && yitem.Tag != null) // assume this needs both items to be set
			    {
			        textX = xitem.Tag.ToString();
			        textY = yitem.Tag.ToString();
			    }
			    // Numeric text compares by value, so "10" sorts after "9"; other text compares
			    // case-insensitively.
			    compareResult = _objectCompare.Compare(textX, textY);
            }

			// Calculate correct return value based on object comparison
			if (_orderOfSort == SortOrder.Ascending)
			{
				// Ascending sort is selected, return normal result of compare operation
				return compareResult;
			}
			else if (_orderOfSort == SortOrder.Descending)
			{
				// Descending sort is selected, return negative result of compare operation
				return (-compareResult);
			}
			else
			{
				// Return '0' to indicate they are equal
				return 0;
			}
		}

		/// <summary>
		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		/// </summary>
		public int SortColumn
		{
			set
			{
				_columnToSort = value;
			}
			get
			{
				return _columnToSort;
			}
		}

		/// <summary>
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		/// </summary>
		public SortOrder Order
		{
			set
			{
				_orderOfSort = value;
			}
			get
			{
				return _orderOfSort;
			}
		}
	}

    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class NumberCaseInsensitiveComparer : CaseInsensitiveComparer
    {
        /// <summary>
        /// Compares two ListViewItems.  
        /// </summary>
        /// <param name="x">Object1 to be compared.</param>
        /// <param name="y">Object2 to be compared.</param>
        /// <returns>Returns 0 if equal. Returns -1 if Object1 is smaller than Object2, otherwise 1.</returns>
        public new int Compare(object x, object y)
        {
            // Both values must be strings parsable as invariant-culture numbers; anything else
            // falls through to the case-insensitive compare.
            try
            {
                // Cast the objects to be compared to string objects
                if (!(x is String) || !(y is String))
                {
                    // Thrown only to jump to the string fallback below.
                    throw new InvalidCastException();
                }
                string strX = (string)x;
                string strY = (string)y;
                double dX = Convert.ToDouble(x, System.Globalization.CultureInfo.InvariantCulture);
                double dY = Convert.ToDouble(y, System.Globalization.CultureInfo.InvariantCulture);
                // Goes to the private double overload, not back to this method.
                return Compare(dX, dY);
            }
            catch (Exception)
            {
                // Convert failed, fallback to string compare
            }
            return base.Compare(x, y);
        }

        private int Compare(double x, double y)
        {
            if (x > y)
                return 1;
            if (x < y)
                return -1;
            return 0;
        }

        private bool IsWholeNumber(string strNumber)
        {
            if (string.IsNullOrWhiteSpace(strNumber))
                return false;
            // A minus sign or decimal point makes a string not whole, as does any non-digit.
            Regex objNotWholePattern = new Regex("[^0-9]");
            return !objNotWholePattern.IsMatch(strNumber);
        }
    }

    /// <summary>
    /// Helper to wrap up handling the ListView column sorting in the logic of the columns
    /// </summary>
    public class ListViewColumnSorterExt : ListViewColumnSorter
    {
        /// <summary>
        /// Called on selecting the column, control order in case of consecutive click
        /// </summary>
        /// <param name="column">Column clicked on</param>
        public void OnColumnSelected(int column)
        {
            // reverse current sort order if requested new is already active sort column
            if (column == SortColumn)
            {
                // Reverse the current sort direction for this column.
                    if (Order == SortOrder.Ascending)
                    {
                        // A second click on the active column toggles the direction;
                        // SortOrder.None also turns into Ascending.
                        Order = SortOrder.Descending;
                }
                else
                {
                    Order = SortOrder.Ascending;
                        }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                SortColumn = column;
                    // A newly chosen column always starts ascending.
                    Order = SortOrder.Ascending;
                }
            }
    }
}
