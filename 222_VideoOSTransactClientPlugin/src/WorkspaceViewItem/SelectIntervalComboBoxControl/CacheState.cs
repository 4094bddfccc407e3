namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.SelectIntervalComboBoxControl
{
    using System;

    /// <summary>
    /// Object wrapping state of the <see cref="SelectIntervalComboBox"/>
    /// </summary>
    public class CacheState
    {
        /// <summary>
        /// Defaults to rightmost interval in SelectIntervalComboBox which is "All"
        /// </summary>
        public static readonly int AllIntervalIndex = 5;

        /// <summary>
        /// Selected Index
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Custom From Time
        /// </summary>
        public DateTime CustomFromTime { get; set; }

        /// <summary>
        /// Custom To Time
        /// </summary>
        public DateTime CustomToTime { get; set; }
    }
}
