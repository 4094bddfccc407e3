using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// The alert list control: the grid of alerts over its data source, and the label that takes
    /// the grid's place while no alerts can be shown. RowSelected tells which row the user moved to.
    /// </summary>
    public class AlertList : UserControl
    {
        public class RowSelectedEventArgs : EventArgs
        {
            public RowSelectedEventArgs(int index)
            {
                Index = index;
            }

            /// <summary>The index of the row in the data source; -1 when no row is active.</summary>
            public int Index { get; }
        }

        public delegate void RowSelectedEventHandler(object sender, RowSelectedEventArgs e);

        public event RowSelectedEventHandler RowSelected;

        public AlertList()
        {
            DataSource = new UltraDataSource();
            // The alert columns, under the keys that the alert list's form fills, filters and sorts by.
            DataSource.Band.Columns.AddRange(new object[]
            {
                new UltraDataColumn("Time") { DataType = typeof(DateTime) },
                new UltraDataColumn("Alert"),
                new UltraDataColumn("Alert Type") { DataType = typeof(uint) },
                new UltraDataColumn("Source"),
                new UltraDataColumn("Device"),
                new UltraDataColumn("Location"),
                new UltraDataColumn("Rule"),
                new UltraDataColumn("Rule Type"),
                new UltraDataColumn("Object"),
                new UltraDataColumn("Object Type"),
                new UltraDataColumn("Alert Description"),
                new UltraDataColumn("Object Confidence") { DataType = typeof(double) },
                new UltraDataColumn("Vendor"),
                new UltraDataColumn("Transaction Line ID") { DataType = typeof(int) },
            });
            Grid = new UltraGrid { Dock = DockStyle.Fill };
            AlertListErrorLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Visible = false };
            Grid.AfterRowActivate += Grid_AfterRowActivate;
            Controls.Add(Grid);
            Controls.Add(AlertListErrorLabel);
        }

        public UltraGrid Grid { get; }

        public UltraDataSource DataSource { get; }

        public Label AlertListErrorLabel { get; }

        /// <summary>Unbinds the grid from its data and stops telling of row changes.</summary>
        public void Close()
        {
            Grid.AfterRowActivate -= Grid_AfterRowActivate;
            Grid.DataSource = null;
        }

        private void Grid_AfterRowActivate(object sender, EventArgs e)
        {
            UltraGridRow row = Grid.ActiveRow;
            RowSelected?.Invoke(this, new RowSelectedEventArgs(row == null ? -1 : row.ListIndex));
        }
    }
}
