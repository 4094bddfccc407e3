using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI
{
    /// <summary>
    /// Behavior for adding Binding on Sorting to data grid.
    /// </summary>
    public class BindableDataGridBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Main SortDirection property.
        /// </summary>
        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register(
                "SortDirection",
                typeof(ListSortDirection),
                typeof(BindableDataGridBehavior),
                new FrameworkPropertyMetadata(ListSortDirection.Ascending, 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(SortPropertiesChanged)));

        /// <summary>
        /// Main SortMemberPath property.
        /// </summary>
        public static readonly DependencyProperty SortMemberPathProperty =
            DependencyProperty.Register(
                "SortMemberPath",
                typeof(string), 
                typeof(BindableDataGridBehavior), 
                new FrameworkPropertyMetadata(string.Empty, 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(SortPropertiesChanged)));

        /// <summary>
        /// Main AscendingHeaderTemplate property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSortAscendingProperty =
            DependencyProperty.Register(
                "HeaderTemplateSortAscending", 
                typeof(DataTemplate), 
                typeof(BindableDataGridBehavior));

        /// <summary>
        /// Main DescendingHeaderTemplate property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSortDescendingProperty =
            DependencyProperty.Register(
                "HeaderTemplateSortDescending", 
                typeof(DataTemplate), 
                typeof(BindableDataGridBehavior));

        /// <summary>
        /// Main DefaultHeaderTemplate property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateDefaultProperty =
            DependencyProperty.Register(
                "HeaderTemplateDefault", 
                typeof(DataTemplate), 
                typeof(BindableDataGridBehavior));

        /// <summary>
        /// Set false by InvalidateHeaders and true by UpdateHeaders. When several updates are
        /// queued, only the first redraws the headers and the rest return early.
        /// </summary>
        private bool _areHeadersValid;

        // Flag that can be used so that the SortMemberPathProperty & SortDirectionProperty
        // changed handlers only get called when the change is made by the user
        private bool _isInternalUpdate;

        /// <summary>
        /// Gets or sets the AscendingHeaderTemplate property.  This dependency property indicates the ascending HeaderTemplate.
        /// </summary>
        public DataTemplate HeaderTemplateSortAscending
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateSortAscendingProperty);
            }
            set
            {
                SetValue(HeaderTemplateSortAscendingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DescendingHeaderTemplate property.  This dependency property indicates the descending HeaderTemplate.
        /// </summary>
        public DataTemplate HeaderTemplateSortDescending
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateSortDescendingProperty);
            }
            set
            {
                SetValue(HeaderTemplateSortDescendingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DefaultHeaderTemplate property.  This dependency property indicates the default HeaderTemplate.
        /// </summary>
        public DataTemplate HeaderTemplateDefault
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateDefaultProperty);
            }
            set
            {
                SetValue(HeaderTemplateDefaultProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the SortDirection property.  This dependency property indicates sort direction.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get
            {
                return (ListSortDirection)GetValue(SortDirectionProperty);
            }
            set
            {
                SetValue(SortDirectionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the SortMemberPath property.  This dependency property indicates the path of column that need sorting.
        /// </summary>
        public string SortMemberPath
        {
            get
            {
                return (string)GetValue(SortMemberPathProperty);
            }
            set
            {
                SetValue(SortMemberPathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the IsCustomSortingEnabled property.  This property indicates if the custom sorting is enabled.
        /// </summary>
        public bool IsCustomSortingEnabled { get; set; }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks> 
        protected override void OnAttached()
        {
            // The header refresh is queued, not run at once, so templates are applied on a later
            // dispatcher pass.
            base.OnAttached();

            InvalidateHeaders();

            // Unloading detaches the behavior, so these handlers are not restored if the same grid
            // is loaded again.
            AssociatedObject.Sorting += this.AssociatedObject_Sorting;
            AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>Override this to unhook functionality from the AssociatedObject.</remarks>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Sorting -= this.AssociatedObject_Sorting;
            AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
        }

        /// <summary>
        /// Method that is triggered when sorting in grid occures.
        /// </summary>
        /// <param name="e">Data grid argument.</param>
        protected virtual void OnSorting(DataGridSortingEventArgs e)
        {
            InvalidateHeaders();
            // With custom sorting the grid does not sort its items. The source bound to
            // SortMemberPath and SortDirection is expected to sort.
            e.Handled = IsCustomSortingEnabled;

            // Set the new sort properties
            var newSortDirection = (e.Column.SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;

            // Direction toggles: ascending becomes descending, and descending or unsorted becomes
            // ascending. With custom sorting the grid leaves the column arrow alone, so it is set
            // here.
            if (IsCustomSortingEnabled)
            {
                e.Column.SortDirection = newSortDirection;
            }

            // Apply sort.
            _isInternalUpdate = true;
            // The flag stops SortPropertiesChanged from rebuilding columns and sort descriptions
            // during the grid's own sort, so it must be reset afterwards. SetCurrentValue keeps
            // the two-way bindings, which push path then direction to the source.
            this.SetCurrentValue(BindableDataGridBehavior.SortMemberPathProperty, e.Column.SortMemberPath);
            this.SetCurrentValue(BindableDataGridBehavior.SortDirectionProperty, newSortDirection);
            _isInternalUpdate = false;
        }

        /// <summary>
        /// Method for setting template to columns if needed.
        /// </summary>
        protected void InvalidateHeaders()
        {
            _areHeadersValid = false;
            // FromCurrentSynchronizationContext throws unless called on a thread with a
            // synchronization context. The queued update runs on that thread, the UI thread here.
            Task.Factory.StartNew(this.UpdateHeaders, CancellationToken.None, TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdateHeaders()
        {
            if (!_areHeadersValid)
            {
                foreach (var column in this.AssociatedObject.Columns)
                {
                    // Descending, the default branch, and ascending use their own templates,
                    // falling back to HeaderTemplateDefault when theirs is null. Unsorted columns
                    // always use the default.
                    if (column.SortDirection.HasValue)
                    {
                        switch (column.SortDirection)
                        {
                            case ListSortDirection.Ascending:
                                column.HeaderTemplate = HeaderTemplateSortAscending ?? HeaderTemplateDefault;
                                break;

                            default:
                                column.HeaderTemplate = HeaderTemplateSortDescending ?? HeaderTemplateDefault;
                                break;
                        }
                    }
                    else
                    {
                        column.HeaderTemplate = HeaderTemplateDefault;
                    }
                }

                _areHeadersValid = true;
            }
        }

        private void AssociatedObject_Sorting(object sender, DataGridSortingEventArgs e)
        {
            OnSorting(e);
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }

        private static void SortPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as BindableDataGridBehavior;

            // Only changes coming from the bound source rewrite columns; changes made in OnSorting
            // are skipped.
            if (!(behavior._isInternalUpdate) && behavior.AssociatedObject != null)
            {
                bool foundResult = false;
                // An empty path matches no column, so the column directions are left as they are.
                if (!string.IsNullOrEmpty(behavior.SortMemberPath))
                {
                    // Update the columns to the relevant sort direction.
                    foreach (var column in behavior.AssociatedObject.Columns)
                    {
                        // Every column with a matching path gets the direction and all others are
                        // cleared. Only one sort column remains marked.
                        if (column.SortMemberPath == behavior.SortMemberPath)
                        {
                            column.SortDirection = behavior.SortDirection;
                            if (!behavior.IsCustomSortingEnabled)
                            {
                                // Without custom sorting the items view is sorted here by this
                                // single description, replacing earlier ones.
                                behavior.AssociatedObject.Items.SortDescriptions.Clear();
                                behavior.AssociatedObject.Items.SortDescriptions.Add(new SortDescription(behavior.SortMemberPath, behavior.SortDirection));
                            }

                            foundResult = true;
                        }
                        else
                        {
                            column.SortDirection = null;
                        }
                    }
                }

                // If no result was found, clear the path
                if (!foundResult)
                {
                    // An unknown path is reset to empty. This re-enters the handler once, and
                    // setting empty again raises no further change because the value is unchanged.
                    behavior.SetCurrentValue(BindableDataGridBehavior.SortMemberPathProperty, string.Empty);
                }

                behavior.InvalidateHeaders();
            }
        }
    }
}
