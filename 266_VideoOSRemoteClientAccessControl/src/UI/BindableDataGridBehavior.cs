using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.UI
{
  /// <summary>
  /// DataGrid Behavior that extends the functionality for binding to
  /// the Sorting Direction and Sort Member Path of the DataGrid Sorted Columns
  /// </summary>
  public class BindableDataGridBehavior : Behavior<DataGrid>
  {
    #region Constants
    public static readonly DependencyProperty SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(ListSortDirection), typeof(BindableDataGridBehavior), new FrameworkPropertyMetadata(ListSortDirection.Ascending, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SortPropertiesChanged));

    public static readonly DependencyProperty SortMemberPathProperty = DependencyProperty.Register("SortMemberPath", typeof(string), typeof(BindableDataGridBehavior), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SortPropertiesChanged));

    public static readonly DependencyProperty HeaderTemplateSortAscendingProperty = DependencyProperty.Register("HeaderTemplateSortAscending", typeof(DataTemplate), typeof(BindableDataGridBehavior));

    public static readonly DependencyProperty HeaderTemplateSortDescendingProperty = DependencyProperty.Register("HeaderTemplateSortDescending", typeof(DataTemplate), typeof(BindableDataGridBehavior));

    public static readonly DependencyProperty HeaderTemplateDefaultProperty = DependencyProperty.Register("HeaderTemplateDefault", typeof(DataTemplate), typeof(BindableDataGridBehavior));

    #endregion

    #region Data Members
    private bool _areHeadersValid;
    private bool _isInternalUpdate;
    #endregion

    #region Protected Methods
    /// <summary>
    /// Toggles the sort direction of the sorted column and stores it together with the sort member path
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnSorting(DataGridSortingEventArgs e)
    {
      // Headers are refreshed later on the dispatcher, after the grid has applied the new column
      // direction.
      InvalidateHeaders();

      // make sure to handle sorting if custom sorting is specified
      e.Handled = IsCustomSortingEnabled;

      // The new direction is the opposite of the column's current one; an unsorted column starts
      // ascending.
      var direction = SortDirection;
      if (e.Column.SortDirection == ListSortDirection.Ascending)
        direction = ListSortDirection.Descending;
      else
        direction = ListSortDirection.Ascending;

      if (IsCustomSortingEnabled)
      {
        // With custom sorting the grid does not sort, so the column arrow has to be set here.
        e.Column.SortDirection = direction;
      }

      // The flag stops SortPropertiesChanged from re-applying the sort that the grid is already
      // doing.
      _isInternalUpdate = true;
      SetCurrentValue(SortMemberPathProperty, e.Column.SortMemberPath);
      SetCurrentValue(SortDirectionProperty, direction);
      _isInternalUpdate = false;
    }

    private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
    {
      Detach();
    }

    /// <summary>
    /// Marks the headers as invalid and schedules an update of them
    /// </summary>
    protected void InvalidateHeaders()
    {
      _areHeadersValid = false;

      // Scheduled on the calling thread's context, so this must be called from the UI thread.
      // Several calls before it runs update only once, because of the valid flag.
      Task.Factory.StartNew(UpdateHeaders,
        CancellationToken.None,
        TaskCreationOptions.None,
        TaskScheduler.FromCurrentSynchronizationContext());
    }

    #endregion




    #region Event Handlers

    /// <summary>
    /// Sets the header templates of the columns according to their sort direction
    /// </summary>
    private void UpdateHeaders()
    {
      // Skips work when an earlier scheduled run already updated, or when the behavior is
      // detached.
      if (_areHeadersValid || AssociatedObject is null)
      {
        return;
      }

      foreach (var col in AssociatedObject.Columns)
      {
        // update the header templates for all the columns
        if (col.SortDirection.HasValue)
        {
          if (col.SortDirection == ListSortDirection.Ascending)
          {
            // Falls back to the default template when no ascending template is set.
            col.HeaderTemplate =
                HeaderTemplateSortAscending ?? ((col.SortDirection != null) ? this.HeaderTemplateDefault : null);
          }
          else
          {
            col.HeaderTemplate =
                HeaderTemplateSortDescending ?? ((col.SortDirection != null) ? this.HeaderTemplateDefault : null);
          }
        }
        else
        {
          col.HeaderTemplate = HeaderTemplateDefault;
        }
      }

      _areHeadersValid = true;
    }

    /// <summary>
    /// Catch the Sorting Event to set our local custom sorter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AssociatedObject_Sorting(object sender, DataGridSortingEventArgs e)
    {

      // Only a ListCollectionView gets the natural-order comparer; other item sources keep their
      // own sorting.
      var dgv = (sender as DataGrid).ItemsSource as ListCollectionView;

      // Apply a custom sorter on the view for casing where a custom sort is required
      if (dgv is not null)
        dgv.CustomSort = new AlphaNumericComparer() { Direction = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending };

      //then update the sorting variables(since this is an extended sort)
      OnSorting(e);
    }

    /// <summary>
    /// Used to apply the sort to the associated object
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void SortPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((BindableDataGridBehavior)d).UpdateProperties();
    }

    /// <summary>
    /// Used to apply the sort to the associated object and update the local sorting variables
    /// </summary>
    private void UpdateProperties()
    {
      // Ignores changes made by OnSorting itself and changes that come before attach.
      if (_isInternalUpdate || AssociatedObject is null)
      {
        return;
      }

      var foundColumn = false;
      var path = SortMemberPath;
      if (!string.IsNullOrEmpty(path))
      {
        foreach (var col in AssociatedObject.Columns)
        {
          // The matching column gets the bound direction and every other column is cleared, so
          // only one column shows as sorted.
          if (col.SortMemberPath == path)
          {
            col.SortDirection = SortDirection;
            if (!IsCustomSortingEnabled)
            {
              // apply default sorting only
              AssociatedObject.Items.SortDescriptions.Clear();
              // Plain sorting keeps a single sort description at a time.
              AssociatedObject.Items.SortDescriptions.Add(new SortDescription(path, SortDirection));
            }

            foundColumn = true;
          }
          else
          {
            col.SortDirection = null;
          }
        }
      }

      if (!foundColumn)
      {
        // An unknown or empty path is reset to empty, so the bound source does not keep a column
        // that does not exist.
        SetCurrentValue(SortMemberPathProperty, string.Empty);
      }

      InvalidateHeaders();
    }

    #endregion

    #region Properties


    public DataTemplate HeaderTemplateSortAscending
    {
      get { return (DataTemplate)GetValue(HeaderTemplateSortAscendingProperty); }
      set { SetValue(HeaderTemplateSortAscendingProperty, value); }
    }

    public DataTemplate HeaderTemplateSortDescending
    {
      get { return (DataTemplate)GetValue(HeaderTemplateSortDescendingProperty); }
      set { SetValue(HeaderTemplateSortDescendingProperty, value); }
    }

    public DataTemplate HeaderTemplateDefault
    {
      get { return (DataTemplate)GetValue(HeaderTemplateDefaultProperty); }
      set { SetValue(HeaderTemplateDefaultProperty, value); }
    }

    /// <summary>
    /// The SortDirection for the SortMemberPath column
    /// </summary>
    public ListSortDirection SortDirection
    {
      get { return (ListSortDirection)GetValue(SortDirectionProperty); }
      set { SetValue(SortDirectionProperty, value); }
    }

    /// <summary>
    /// The Path to the column being sorted
    /// </summary>
    public string SortMemberPath
    {
      get { return (string)GetValue(SortMemberPathProperty); }
      set { SetValue(SortMemberPathProperty, value); }
    }
    #endregion

    /// <summary>
    /// Gets or sets whether the behavior should perform the actual sorting
    /// or allow the user of the behavior to do the sorting themselves.
    /// </summary>
    public bool IsCustomSortingEnabled { get; set; }

    #region Overrides

    /// <summary>
    /// Applies any bound sort before hooking events, so the first header refresh reflects it.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      UpdateProperties();
      InvalidateHeaders();
      AssociatedObject.Sorting += AssociatedObject_Sorting;
      AssociatedObject.Unloaded += AssociatedObject_Unloaded;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      AssociatedObject.Sorting -= AssociatedObject_Sorting;
      AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
    }
    #endregion


  }
}
