using System.Drawing;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
    /// <summary>
    /// A row of the display grid: its key, the value of each column, its colour, and how it matches
    /// a selection criterion (negative keys) of the grid's filter.
    /// </summary>
    public interface IDisplayGridItem
    {
        long GetKey();

        object Field(int column);

        Color BackColor();

        bool Compare(int criterion, string value);
    }
}
