/*
 * Code-behind for the Transact workspace, which joins a search view model and a receipt view model
 * to their user controls. Init must run before any handler, because every handler reads fields
 * that Init sets; Close undoes the theme registration and the interval subscription. Changes to
 * the interval, the source selection, the search text or the sort column update the view model and
 * then run its Search command when allowed. Selecting a result loads its transaction into the
 * receipt and scrolls to the line. The toolbar prints the receipt, showing progress as a Smart
 * Client task, or cycles the receipt font size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.ClientPlugin.Utilities;
using VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels;
using BitmapConversion = VideoOS.Transact.ClientPlugin.Utilities.BitmapConversion;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    /// <summary>
    /// Interaction logic for TransactWorkspaceView.xaml
    /// </summary>
    internal partial class TransactWorkspaceView
    {
        /// <summary>
        /// Token returned by RegisterReceiver. Close uses it to unregister and then clears it, so a
        /// second Close skips that step.
        /// </summary>
        private object _themeReceiver;
        private TransactWorkspaceViewModel _viewModel;
        private readonly ITransactQueryClient _queryClient;
        /// <summary>
        /// Created in Init from the injected query client and shared by the selection, print,
        /// font-size and theme handlers.
        /// </summary>
        private TransactionReceiptViewModel _receiptModel;
        private TransactWorkspaceViewItemManager _viewItemManager;
        private readonly IFontSizeIconProvider _fontSizeIconProvider;

        public TransactWorkspaceView(ITransactQueryClient queryClient)
        {
            InitializeComponent();

            _queryClient = queryClient;
            _fontSizeIconProvider = new FontSizeIconProvider();
        }

        public void Init(TransactWorkspaceViewModel viewModel, TransactWorkspaceViewItemManager viewItemManager)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");
            _viewModel = viewModel;

            if (viewItemManager == null)
                throw new ArgumentNullException("viewItemManager");
            _viewItemManager = viewItemManager;

            // From here on, the XAML bindings resolve against the search view model.
            DataContext = _viewModel;
            _cameraUserControl.Init(_viewModel);
            
            _selectIntervalComboBox.TimeIntervalChanged += SelectIntervalComboBoxOnTimeIntervalChanged;

            // Seeds the model with the interval the combo box already shows, because the handler
            // subscribed above covers only later changes.
            SetTimeIntervalOnModel();

            _receiptModel = new TransactionReceiptViewModel(new DataAccess.TransactionDataAccess(_queryClient));
            // The font size is restored from the view item manager, and FontSizeChange_Click
            // writes it back there.
            _receiptModel.SelectedFontSize = _viewItemManager.FontSize;

            // Setup receiver for theme changed messages - this enables the plugin to adapt to theme changes.
            _themeReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangedReceiver, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));

            // The icon depends on both the size and the current theme, so FontSizeChange_Click and
            // ThemeChangedReceiver rebuild it the same way.
            _viewModel.FontImage = _fontSizeIconProvider.GetImage(_receiptModel.SelectedFontSize, ClientControl.Instance.Theme.ThemeType);

            _receiptUserControl.Init(_receiptModel);

            UpdateHeaderTemplates();
        }

        public void Close()
        {
            // Uregister receiver for theme changed messages - this means that the plugin no longer adapts to theme changes.
            if (_themeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_themeReceiver);
                _themeReceiver = null;
            }

            _selectIntervalComboBox.TimeIntervalChanged -= SelectIntervalComboBoxOnTimeIntervalChanged;
            _cameraUserControl.Close();
        }

        private void SelectIntervalComboBoxOnTimeIntervalChanged(object sender, EventArgs eventArgs)
        {
            SetTimeIntervalOnModel();
            ExecuteSearchCommandIfPossible();
        }

        private void SetTimeIntervalOnModel()
        {
            _viewModel.SearchTimeIntervalBegin = _selectIntervalComboBox.TimeIntervalBegin;
            _viewModel.SearchTimeIntervalEnd = _selectIntervalComboBox.TimeIntervalEnd;
        }

        private void _sourceMultiSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            ExecuteSearchCommandIfPossible();
        }

        private void _searchResultsDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // Handled stops the DataGrid from sorting the loaded rows itself, so the order comes
            // from the search through the Sorting key set below.
            e.Handled = true;

            // The time column turns Descending into Ascending and anything else, including no
            // direction yet, into Descending, so the first click sorts by descending time.
            if (e.Column == _timeColumn)
            {
                e.Column.SortDirection =
                    e.Column.SortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending;
                _viewModel.Sorting = e.Column.SortDirection == ListSortDirection.Ascending ? "TimeAscending" : "TimeDescending";
            }
            else if (e.Column == _sourceColumn)
            {
                // The source column does the reverse: Ascending becomes Descending and anything
                // else becomes Ascending, so the first click sorts ascending.
                e.Column.SortDirection =
                    e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                _viewModel.Sorting = e.Column.SortDirection == ListSortDirection.Ascending ? "SourceAscending" : "SourceDescending";
            }

            // The headers are redrawn before the search, so the arrows change even when Search
            // cannot execute.
            UpdateHeaderTemplates();
            ExecuteSearchCommandIfPossible();
        }

        private void ExecuteSearchCommandIfPossible()
        {
            if (_viewModel.Search.CanExecute(this))
                _viewModel.Search.Execute(this);
        }

        /// <summary>
        /// Gives each column an up arrow for Ascending, a down arrow for Descending, or the plain
        /// template when it has no direction. A resource that is missing or is not a DataTemplate
        /// yields null through the as cast.
        /// </summary>
        private void UpdateHeaderTemplates()
        {
            foreach (var column in _searchResultsDataGrid.Columns)
            {
                if (column.SortDirection.HasValue)
                {
                    if (column.SortDirection == ListSortDirection.Ascending)
                        column.HeaderTemplate = FindResource("HeaderTemplateArrowUp") as DataTemplate;
                    else
                        column.HeaderTemplate = FindResource("HeaderTemplateArrowDown") as DataTemplate;
                }
                else
                    column.HeaderTemplate = FindResource("HeaderTemplate") as DataTemplate;
            }
        }

        private void _searchTextBox_OnSearchTextChangedDelayed(object sender, EventArgs e)
        {
            _viewModel.SearchText = _searchTextBox.SearchText;
            ExecuteSearchCommandIfPossible();
        }

        private async void _searchResultsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_viewModel.SelectedLine == null)
                return;

            try
            {
                await _receiptModel.SetTransaction(_viewModel.SelectedLine.SourceId, _viewModel.SelectedLine.TransactionId, _viewModel.SelectedLine.LineId);

                // Centers the selected receipt item. For example, an item at 500 in a viewport 300
                // high gives an offset of 500 - 150 = 350; an item in the top half gives zero or
                // less, and the scroll position stays unchanged.
                var verticalPosition = _receiptUserControl.SelectedItemVerticalPosition - (_receiptControlScrollViewer.ViewportHeight / 2);
                if (verticalPosition > 0)
                    _receiptControlScrollViewer.ScrollToVerticalOffset(verticalPosition);
            }
            catch (TransactServiceException)
            {
                // A service failure is reported through the model's error text and does not
                // propagate out of the handler.
                _viewModel.ErrorText = Strings.TransactDataFetchError;
            }
        }

        private async void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new PrintDialog();
            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so both cancel and null end the print here.
            if (result != true)
                return;

            var sourceName = _viewModel.SelectedLine.Source;

            // One id per print, so every progress update refers to the same task message.
            var printTaskId = Guid.NewGuid();
            // Progress<T> posts each report to the context captured here, the UI context of this
            // click, while the document is generated.
            var progress = new Progress<Tuple<double, string>>(p =>
            {

                CreateOrUpdatePrintTask(printTaskId, p.Item1, p.Item2);
            });

            var paginator = await PrintReceiptDocument.GenerateAsync(sourceName,
                _receiptModel.TransactionItems, _receiptModel.SelectedItem, _viewModel.SelectedLineVideo.TransactionCameras,
                dlg.PrintableAreaWidth, dlg.PrintableAreaHeight, progress);

            // 0.99 keeps the task Running while the job is sent, because CreateOrUpdatePrintTask
            // marks it Complete only at 1 or more.
            CreateOrUpdatePrintTask(printTaskId, 0.99, Strings.Print_TaskPrinting);
            var jobName = OemResources.TransactProductNameShort + " - " + sourceName;
            dlg.PrintDocument(paginator, jobName);
            CreateOrUpdatePrintTask(printTaskId, 1, Strings.Print_TaskCompleted);
        }


        /// <summary>
        /// Builds a low-priority, closable task message whose state is Running below 1 and Complete
        /// at 1 or more, then posts it to the Smart Client message command.
        /// </summary>
        private static void CreateOrUpdatePrintTask(Guid taskId, double progress, string text)
        {
            var message = new SmartClientMessageData
            {
                MessageId = taskId,
                MessageType = SmartClientMessageDataType.Task,
                Priority = SmartClientMessageDataPriority.Low,
                TaskState = progress < 1 ? SmartClientMessageDataTaskState.Running : SmartClientMessageDataTaskState.Complete,
                TaskProgress = progress,
                TaskText = text,
                Message = Strings.Print_MessageText,
                IsClosable = true,
            };

            EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartClientMessageCommand", message));
        }

        private void FontSizeChange_Click(object sender, RoutedEventArgs e)
        {
            // Cycles to the next size and stores it on the view item manager, where Init reads it
            // back.
            _receiptModel.SelectedFontSize = FontSizeIterator.Next(_receiptModel.SelectedFontSize);
            _viewItemManager.FontSize = _receiptModel.SelectedFontSize;

            var image = _fontSizeIconProvider.GetImage(_receiptModel.SelectedFontSize, ClientControl.Instance.Theme.ThemeType);
            // The icon is set directly on the image element here, not through the view model's
            // FontImage that Init uses.
            fontImage.Source = BitmapConversion.ToBitmapSource(image as Bitmap);
        }

        /// <summary>
        /// Called on each theme-change message to redraw the font icon for the new theme. It
        /// returns null because it has no reply.
        /// </summary>
        private object ThemeChangedReceiver(Message message, FQID sender, FQID related)
        {
            var image = _fontSizeIconProvider.GetImage(_receiptModel.SelectedFontSize, ClientControl.Instance.Theme.ThemeType);
            fontImage.Source = BitmapConversion.ToBitmapSource(image as Bitmap);
            return null;
        }
    }
}
