/*
 * Lists unfinished asynchronous tasks in a read-only grid, with a reload button and column headers
 * that sort on click. Subclasses supply the tasks through LoadTasksFromServer; UpdateTaskInfo
 * fetches them and passes them to PresentTasks, which rebuilds every row. Tasks at 100 percent or
 * with Failed status are left out. Header clicks work out the sort direction from the column kept
 * in currentSortedColumn and sort the rows with the nested comparer, which compares the clicked
 * column's cell text.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;

#endregion

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// UserControl which shows the tasks in the system that are still in progress.
    /// </summary>
    public abstract class UserControlCurrentTasks : UserControl
    {
        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Current sorted column, if any.
        /// </summary>
        private DataGridViewColumn currentSortedColumn;

        /// <summary>
        /// Grid showing the tasks.
        /// </summary>
        private DataGridView dataGridTasks;

        /// <summary>
        /// Entity name.
        /// </summary>
        private DataGridViewTextBoxColumn Entity;

        /// <summary>
        /// Task name.
        /// </summary>
        private DataGridViewTextBoxColumn Task;

        /// <summary>
        /// Begin time.
        /// </summary>
        private DataGridViewTextBoxColumn BeginTime;

        /// <summary>
        /// Estimated end time.
        /// </summary>
        private DataGridViewTextBoxColumn EstimatedEndTime;

        /// <summary>
        /// Progress.
        /// </summary>
        private DataGridViewTextBoxColumn Progress;

        /// <summary>
        /// Reload button.
        /// </summary>
        private Button btnReloadCurrentTasks;

        /// <summary>
        /// Constructor
        /// </summary>
        protected UserControlCurrentTasks()
        {
            // The constructor loads no tasks; the grid stays empty until a subclass or the reload
            // button calls UpdateTaskInfo.
            InitializeComponent();
        }

        /// <summary>
        /// Gets all Tasks and updates grid
        /// </summary>
        protected void UpdateTaskInfo()
        {
            // Only VmoException is caught here, so any other exception reaches the caller. If
            // loading fails, PresentTasks is never reached and the rows already shown stay as they
            // were.
            try
            {
                var tasks = LoadTasksFromServer();
                PresentTasks(tasks);
            }
            catch (VmoException err)
            {
                // The error is shown with the application name as its title and this control as
                // the owner, and is not passed on.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, err, this);
            }
        }

        /// <summary>
        /// Load the tasks from server
        /// </summary>
        /// <returns></returns>
        protected abstract IEnumerable<AsyncTask> LoadTasksFromServer();

        /// <summary>
        /// Based on the supplied tasks present those in the UI
        /// </summary>
        /// <param name="tasks">The tasks to present.</param>
        private void PresentTasks(IEnumerable<AsyncTask> tasks)
        {
            // A null collection leaves the previous rows in place, while an empty collection
            // clears the grid.
            if (tasks == null)
            {
                return;
            }

            // Every call replaces all rows, so a task that has finished since the last load
            // disappears from the list.
            dataGridTasks.Rows.Clear();

            // Don't show completed or failed tasks
            foreach (var task in tasks)
            {
                // For example, a task at 40 percent that has not failed is shown, a task at 100
                // percent is dropped whatever its status, and a Failed task at 40 percent is
                // dropped.
                if (task.PercentCompleted < 100 && task.Status != AsyncTaskStatus.Failed)
                {
                    string estimatedEndTimeString = Properties.Forms.UserControlCurrentTasksNoEstimatedEndTime;
                    // DateTime.MaxValue means there is no estimate, so the resource placeholder
                    // text is shown instead of a formatted date.
                    if (task.EndTime != DateTime.MaxValue)
                    {
                        estimatedEndTimeString = FormatDateTime(task.EndTime);
                    }

                    // If ObjectNotFoundException is thrown while the row is built, only that task
                    // is skipped and the loop goes on with the rest.
                    try
                    {
                        // The order of the values must match the column order set in
                        // InitializeComponent (Entity, Task, BeginTime, EstimatedEndTime,
                        // Progress). The percentage is put into the resource format string as text
                        // in the current culture.
                        dataGridTasks.Rows.Add(
                            task.EntityName,
                            task.Name,
                            FormatDateTime(task.StartTime),
                            estimatedEndTimeString,
                            string.Format(CultureInfo.CurrentCulture,
                                Properties.Forms.UserControlCurrentTasksProgress,
                                task.PercentCompleted.ToString(CultureInfo.CurrentCulture)));
                    }
                    catch (ObjectNotFoundException)
                    {
                        // parent of item already deleted
                    }
                }
            }
        }

        /// <summary>
        /// Returns a string for the supplied date/time
        /// </summary>
        /// <param name="dateTime">The date/time.</param>
        /// <returns></returns>
        private static string FormatDateTime(DateTime dateTime)
        {
            // ToLocalTime converts a UTC or Unspecified value to local time. The "g" pattern gives
            // the culture's short date followed by its short time.
            return string.Format(CultureInfo.CurrentCulture, "{0:g}", dateTime.ToLocalTime());
        }

        /// <summary>
        /// When clicking reload button, update the task list
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void btnReloadCurrentTasks_Click(object sender, EventArgs e)
        {
            // A reload clears and rebuilds the rows, but currentSortedColumn and its sort glyph
            // are kept.
            UpdateTaskInfo();
        }

        /// <summary>
        /// Sorts after the column clicked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void dataGridTasks_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Gets the column whose header was clicked; this handler is wired only to header
            // clicks in InitializeComponent.
            DataGridViewColumn newColumn = dataGridTasks.Columns[e.ColumnIndex];

            ListSortDirection direction;

            // Clicking the same column again sets Descending only when its glyph shows Ascending,
            // and Ascending otherwise. A different column clears the old column's glyph and starts
            // Ascending, and so does the first click.
            if (currentSortedColumn != null)
            {
                if (currentSortedColumn == newColumn)
                {
                    if (currentSortedColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                else
                {
                    direction = ListSortDirection.Ascending;
                    currentSortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }
            else
            {
                direction = ListSortDirection.Ascending;
            }

            if (newColumn != null)
            {
                // The columns use Programmatic sort mode, so the grid does not sort on its own.
                // Sorting goes through the IComparer overload, and the glyph is set by hand below.
                dataGridTasks.Sort(new TaskGridSortComparer(newColumn, direction));
                newColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending
                    ? SortOrder.Ascending
                    : SortOrder.Descending;
            }

            // The column is stored so that the next click can toggle its direction or clear its
            // glyph.
            currentSortedColumn = newColumn;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it is not null and disposal comes from Dispose
            // rather than a finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlCurrentTasks));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.btnReloadCurrentTasks = new System.Windows.Forms.Button();
            this.dataGridTasks = new System.Windows.Forms.DataGridView();
            this.Entity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Task = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BeginTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EstimatedEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Progress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTasks)).BeginInit();
            this.SuspendLayout();
            // btnReloadCurrentTasks
            resources.ApplyResources(this.btnReloadCurrentTasks, "btnReloadCurrentTasks");
            this.btnReloadCurrentTasks.Image = global::VideoOS.Administration.AddIn.Properties.Resources.refresharrows_2_16x16;
            this.btnReloadCurrentTasks.Name = "btnReloadCurrentTasks";
            this.btnReloadCurrentTasks.UseVisualStyleBackColor = true;
            this.btnReloadCurrentTasks.Click += new System.EventHandler(this.btnReloadCurrentTasks_Click);
            // dataGridTasks
            this.dataGridTasks.AllowUserToAddRows = false;
            this.dataGridTasks.AllowUserToDeleteRows = false;
            this.dataGridTasks.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridTasks, "dataGridTasks");
            this.dataGridTasks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.dataGridTasks.BackgroundColor = System.Drawing.Color.White;
            this.dataGridTasks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridTasks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Entity,
            this.Task,
            this.BeginTime,
            this.EstimatedEndTime,
            this.Progress});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridTasks.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridTasks.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridTasks.MultiSelect = false;
            this.dataGridTasks.Name = "dataGridTasks";
            this.dataGridTasks.ReadOnly = true;
            this.dataGridTasks.RowHeadersVisible = false;
            this.dataGridTasks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridTasks.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridTasks_ColumnHeaderMouseClick);
            // Entity
            this.Entity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Entity.FillWeight = 30F;
            resources.ApplyResources(this.Entity, "Entity");
            this.Entity.Name = "Entity";
            this.Entity.ReadOnly = true;
            this.Entity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // Task
            this.Task.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Task.FillWeight = 25F;
            resources.ApplyResources(this.Task, "Task");
            this.Task.Name = "Task";
            this.Task.ReadOnly = true;
            this.Task.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Task.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // BeginTime
            this.BeginTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.BeginTime.DefaultCellStyle = dataGridViewCellStyle2;
            this.BeginTime.FillWeight = 6F;
            resources.ApplyResources(this.BeginTime, "BeginTime");
            this.BeginTime.Name = "BeginTime";
            this.BeginTime.ReadOnly = true;
            this.BeginTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // EstimatedEndTime
            this.EstimatedEndTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.EstimatedEndTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.EstimatedEndTime.FillWeight = 6F;
            resources.ApplyResources(this.EstimatedEndTime, "EstimatedEndTime");
            this.EstimatedEndTime.Name = "EstimatedEndTime";
            this.EstimatedEndTime.ReadOnly = true;
            this.EstimatedEndTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // Progress
            this.Progress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Progress.DefaultCellStyle = dataGridViewCellStyle4;
            this.Progress.FillWeight = 5F;
            resources.ApplyResources(this.Progress, "Progress");
            this.Progress.Name = "Progress";
            this.Progress.ReadOnly = true;
            this.Progress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // UserControlCurrentTasks
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnReloadCurrentTasks);
            this.Controls.Add(this.dataGridTasks);
            this.Name = "UserControlCurrentTasks";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTasks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #region Nested type: TaskGridSortComparer

        /// <summary>
        /// Sort comparer class for "sorting by" table headers of the task grid.
        /// </summary>
        private class TaskGridSortComparer : IComparer
        {
            /// <summary>
            /// Ascending or descending sorting.
            /// </summary>
            private readonly ListSortDirection direction;

            /// <summary>
            /// The column to sort by.
            /// </summary>
            private DataGridViewColumn column;

            /// <summary>
            /// The comparer gets the cell values, which PresentTasks stores as display strings, so
            /// dates and progress are compared by their formatted text.
            /// </summary>
            private AlphanumericComparatorFast sorter = new AlphanumericComparatorFast();

            /// <summary>
            /// Initializes a new instance of the <see cref="TaskGridSortComparer"/> class.
            /// </summary>
            /// <param name="column">The sort column.</param>
            /// <param name="direction">The sorting direction: Descending/Ascending.</param>
            public TaskGridSortComparer(DataGridViewColumn column, ListSortDirection direction)
            {
                // Only the column's Index is read, and it is read at each comparison.
                this.column = column;
                this.direction = direction;
            }

            /// <summary>
            /// Implementation of the <see cref="IComparer.Compare"/> method for <see cref="IComparer"/> interface
            /// </summary>
            /// <param name="x">Object 1 to be compared.</param>
            /// <param name="y">Object 2 to be compared.</param>
            /// <returns>0 if equal, negative if x is less than y, positive if x is greater than y.</returns>
            public int Compare(object x, object y)
            {
                // The grid passes rows to the comparer, so both arguments are cast straight to
                // DataGridViewRow.
                DataGridViewRow a = (DataGridViewRow)x;
                DataGridViewRow b = (DataGridViewRow)y;
                int result = 0;

                // Both rows are read at the same column index, so they are compared only on the
                // clicked column.
                result = sorter.Compare(a.Cells[column.Index].Value, b.Cells[column.Index].Value);
                if (direction == ListSortDirection.Descending)
                {
                    // Negating the result reverses the order; for example, a comparison result of
                    // 1 becomes -1, so that row is placed first in descending order.
                    result = result * -1;
                }

                return result;
            }
        }

        #endregion Nested type: TaskGridSortComparer
    }
}
