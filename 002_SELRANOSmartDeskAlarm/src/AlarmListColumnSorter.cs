/*
 * Orders ListView rows by the text of one sub-item column, for use as a list view sorter. Each
 * pair is compared as numbers if both texts parse as doubles, else as dates if both parse, else as
 * strings, and Order picks the direction.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SELRANO.SmartDesk.Alarm
{
  internal class AlarmListColumnSorter : IComparer
  {
    /// <summary>
    /// Index into SubItems that is read for both rows, so set it before sorting.
    /// </summary>
    public int Column = 0;
    public SortOrder Order = SortOrder.Ascending;

    public int Compare ( object x, object y )
    {
      // Anything other than a ListViewItem counts as equal.
      if ( !(x is ListViewItem) ) return 0;
      if ( !(y is ListViewItem) ) return 0;

      ListViewItem itemx = (ListViewItem) x;
      ListViewItem itemy = (ListViewItem) y;

      bool isNumeric = false;
      bool isTime = false;
      long tickx = 0;
      long ticky = 0;

      double valuex = -1;
      double valuey = -1;

      try
      {
        isNumeric = double.TryParse(itemx.SubItems[Column].Text, out valuex);

        if ( isNumeric )
        {
          // The second text is parsed only if the first was numeric, so both must parse for a
          // numeric compare.
          isNumeric = double.TryParse( itemy.SubItems[Column].Text, out valuey );
        }

      }
      catch ( Exception )
      {
      }

      if ( !isNumeric )
      {
        DateTime datex;
        DateTime datey;

        isTime = DateTime.TryParse( itemx.SubItems[Column].Text, out datex );
        if ( isTime )
        {
          tickx = datex.Ticks;
          isTime = DateTime.TryParse( itemy.SubItems[Column].Text, out datey );
          if ( isTime )
          {
            ticky = datey.Ticks;
          }
        }
      }

      if ( isNumeric )
      {
        if ( Order == SortOrder.Ascending )
        {
          return valuex.CompareTo(valuey);
        }
        else
        {
          return valuey.CompareTo(valuex);
        }
      }
      else if ( isTime )
      {
        if ( Order == SortOrder.Ascending )
        {
          return tickx.CompareTo(ticky);
        }
        else
        {
          return ticky.CompareTo(tickx);
        }
      }

      // Mixed cases fall through here, so "5" beside "abc" is compared as text.
      string stringx = itemx.SubItems[Column].Text;
      string stringy = itemy.SubItems[Column].Text;

      if ( Order == SortOrder.Ascending )
      {
        return stringx.CompareTo( stringy );
      }
      else
      {
        return stringy.CompareTo( stringx );
      }
    }
  }
}
