/*
 * Builds a printable report for one selected transaction line as a WPF FlowDocument. GenerateAsync
 * sets up the page, then adds, in this order, a title, an info table, a floater of camera
 * snapshots near the selected line's timestamp, and one bordered block per receipt line. The
 * camera images are fetched in parallel on thread-pool tasks and awaited one by one so progress
 * can be reported. The receipt blocks come from a lazy iterator that makes all line boxes the same
 * width only once the document has consumed every block. The finished document's paginator is
 * wrapped in FooterDocumentPaginator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.Common.AuditLog;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    internal class PrintReceiptDocument
    {
        public const double DocumentFontSize = 12;
        public static readonly System.Windows.Media.FontFamily DocumentFont = new System.Windows.Media.FontFamily("Arial");
        private static readonly System.Windows.Media.FontFamily _itemFont = new System.Windows.Media.FontFamily("Consolas, Courier New");

        private const double _titleFontSize = 25;
        private const double _itemFontSize = 10;
        private const double _imageFontSize = 12;
        /// <summary>
        /// Bounds for each snapshot; the placeholder for a missing image uses the width, 300, with
        /// a 16:10 ratio.
        /// </summary>
        private static readonly Size _maxImageSize = new Size(300, 225);
        /// <summary>
        /// A frame counts as a match only if it lies within this span on either side of the
        /// requested time.
        /// </summary>
        private static readonly TimeSpan _maxImageOffset = TimeSpan.FromSeconds(2);

        public static async Task<DocumentPaginator> GenerateAsync(
                                                    string sourceName,
                                                    IEnumerable<TransactionItemViewModel> transactionItems,
                                                    TransactionItemViewModel selectedItem,
                                                    IEnumerable<Item> cameraItems,
                                                    double width,
                                                    double height,
                                                    IProgress<Tuple<double, string>> progress)
        {
            var flowDoc = new FlowDocument
            {
                PageWidth = width,
                PageHeight = height,
                PagePadding = new Thickness(50, 80, 50, 80),
                ColumnGap = 0,
                FontFamily = DocumentFont,
                FontSize = DocumentFontSize
            };
            // A single column fills the area inside the side padding; for example, a width of 816
            // gives 816 - 50 - 50 = 716.
            flowDoc.ColumnWidth = flowDoc.PageWidth - flowDoc.PagePadding.Left - flowDoc.PagePadding.Right;

            // Without items or a selection the document stays empty but is still paginated and
            // returned. This check also keeps CreateReceiptBlocks from calling Max on an empty
            // list.
            if (transactionItems.Any() && selectedItem != null)
            {
                flowDoc.Blocks.Add(new Paragraph(new Bold(new Run(Transact.ClientPlugin.Resources.OemResources.TransactProductNameShort)))
                {
                    FontSize = _titleFontSize
                });
                flowDoc.Blocks.Add(CreateTransactionInfoTable(sourceName, selectedItem));
                // ConfigureAwait(true) resumes on the captured context, so the WPF objects built
                // after this point stay on the thread that created flowDoc.
                flowDoc.Blocks.Add(await CreateFloatingImagesAsync(cameraItems, selectedItem.Timestamp, progress).ConfigureAwait(true));
                // AddRange enumerates the lazy iterator to its end, which runs the
                // width-equalising step after the last yield.
                flowDoc.Blocks.AddRange(CreateReceiptBlocks(transactionItems, selectedItem, flowDoc.ColumnWidth));
            }

            DocumentPaginator paginator = ((IDocumentPaginatorSource)flowDoc).DocumentPaginator;
            // The page size is set on the paginator itself as well as through PageWidth and
            // PageHeight.
            paginator.PageSize = new Size(width, height);

            return new FooterDocumentPaginator(paginator);
        }

        private static Table CreateTransactionInfoTable(string sourceName, TransactionItemViewModel selectedItem)
        {
            var table = new Table { CellSpacing = 5 };
            table.Columns.Add(new TableColumn { Width = new GridLength(200) });
            table.Columns.Add(new TableColumn());
            table.RowGroups.Add(new TableRowGroup());
            table.RowGroups[0].Rows.Add(new TableRow());
            table.RowGroups[0].Rows[0].Cells.Add(new TableCell(new Paragraph(new Bold(new Run(Resources.Strings.Print_SourceName)))));
            table.RowGroups[0].Rows[0].Cells.Add(new TableCell(new Paragraph(new Run(sourceName))));
            table.RowGroups[0].Rows.Add(new TableRow());
            table.RowGroups[0].Rows[1].Cells.Add(new TableCell(new Paragraph(new Bold(new Run(Transact.ClientPlugin.Resources.Strings.Print_SelectedLine)))));
            // The timestamp is shown in local time; the print time on the next rows uses
            // DateTime.Now, which is already local.
            table.RowGroups[0].Rows[1].Cells.Add(new TableCell(new Paragraph(new Run(selectedItem.Timestamp.ToLocalTime().ToString("G", CultureInfo.CurrentCulture)))));
            table.RowGroups[0].Rows.Add(new TableRow());
            table.RowGroups[0].Rows[2].Cells.Add(new TableCell(new Paragraph(new Bold(new Run(Resources.Strings.Print_PrintTime)))));
            table.RowGroups[0].Rows[2].Cells.Add(new TableCell(new Paragraph(new Run(DateTime.Now.ToString("G", CultureInfo.CurrentCulture)))));
            table.RowGroups[0].Rows.Add(new TableRow());
            table.RowGroups[0].Rows[3].Cells.Add(new TableCell(new Paragraph(new Bold(new Run(Resources.Strings.Print_PrintedBy)))));
            table.RowGroups[0].Rows[3].Cells.Add(new TableCell(new Paragraph(new Run(GetUsername()))));
            return table;
        }

        private static string GetUsername()
        {
            // When the login credential equals the process's default network credentials, the name
            // shown is the Windows account running the client. Otherwise it is the domain and user
            // name of the credential used to log in.
            if (EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
            {
                return String.Format(CultureInfo.CurrentCulture, @"{0}\{1}", Environment.UserDomainName, Environment.UserName);
            }
            else
            {
                return String.Format(CultureInfo.CurrentCulture, @"{0}\{1}", EnvironmentManager.Instance.LoginNetworkCredential.Domain, EnvironmentManager.Instance.LoginNetworkCredential.UserName);
            }
        }

        private static async Task<Block> CreateFloatingImagesAsync(IEnumerable<Item> cameraItems, DateTime timestamp, IProgress<Tuple<double, string>> progress)
        {
            // Every fetch starts at once, before the loop. ToDictionary throws if two camera items
            // are equal keys. cameraItems is enumerated again by the loop, so it must yield the
            // same items both times.
            var fetchImageTasks = cameraItems.ToDictionary(
                                        cameraItem => cameraItem,
                                        cameraItem => Task.Run(() => GetImageData(cameraItem, timestamp)));
            var floater = new Floater();
            int count = 0;
            var imageCount = fetchImageTasks.Count();

            foreach (var cameraItem in cameraItems)
            {
                var imagePanel = new StackPanel();
                imagePanel.Children.Add(new TextBlock { Text = cameraItem.Name, FontSize = _imageFontSize, HorizontalAlignment = HorizontalAlignment.Center });

                // Progress is reported before each image is awaited, so four cameras give 0, 0.25,
                // 0.5 and 0.75, and 1.0 is never reported. With no cameras the loop never runs, so
                // there is no division by zero.
                progress.Report(new Tuple<double, string>((double)count++ / imageCount, Resources.Strings.Print_RetrievingImages));
                // Awaiting in camera order keeps the images in input order, whichever fetch
                // finishes first. An exception not caught inside GetImageData is rethrown here.
                var jpegData = await fetchImageTasks[cameraItem];

                if (jpegData != null &&
                    jpegData.Bytes != null &&
                    jpegData.Bytes.Length > 0)
                {
                    imagePanel.Children.Add(new Image
                    {
                        Source = LoadImage(jpegData.Bytes),
                        MaxWidth = _maxImageSize.Width,
                        MaxHeight = _maxImageSize.Height,
                        Stretch = Stretch.Uniform,
                        Margin = new Thickness(5, 3, 5, _itemFontSize)
                    });
                }
                else
                {
                    imagePanel.Children.Add(new Border
                    {
                        Width = _maxImageSize.Width,
                        Height = _maxImageSize.Width / (16.0 / 10.0),
                        Background = Brushes.LightGray,
                        Margin = new Thickness(5, 3, 5, _itemFontSize),
                        Child = new TextBlock { Text = Resources.Strings.Print_NoImage, FontSize = _imageFontSize, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center }
                    });
                }

                var paragraph = new Paragraph { TextAlignment = TextAlignment.Right };
                paragraph.Inlines.Add(imagePanel);

                floater.Blocks.Add(paragraph);
            }

            // All snapshots share one Floater, so the receipt blocks that follow flow beside them.
            return new Paragraph(floater);
        }

        private static JPEGData GetImageData(Item cameraItem, DateTime timestamp)
        {
            JPEGVideoSource jpegVideoSource = null;
            try
            {
                jpegVideoSource = new JPEGVideoSource(cameraItem);
                jpegVideoSource.Init();
                // GetNearest may return a frame far from the requested time. For example, a
                // request at 12:00:00 with the nearest frame at 12:00:02.5 is 2.5 s off and is
                // rejected, so null is returned.
                if (jpegVideoSource.GetNearest(timestamp) is JPEGData jpegData &&
                    (jpegData.DateTime - timestamp).Duration() <= _maxImageOffset)
                {
                    return jpegData;
                }
            }
            catch (DRARIVELException mipe)
            {
                // Only DRARIVELException is caught and logged; any other exception goes to the
                // awaiting caller.
                EnvironmentManager.Instance.Log(true, "VideoOS.Transact.ClientPlugin.PrintReceiptDocument", "Failed to get image from camera: " + cameraItem.Name + "." + mipe.GetType() + ": " + mipe.Message);
            }
            finally
            {
                // Close runs on success, on rejection and on failure. The null check covers a
                // constructor that throws.
                jpegVideoSource?.Close();
            }

            return null;
        }

        private static BitmapImage LoadImage(byte[] imageData)
        {
            var image = new BitmapImage();
            using (var mem = new MemoryStream(imageData))
            {
                image.BeginInit();
                image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad decodes the whole image during EndInit, so the bitmap keeps its pixels
                // after the MemoryStream is disposed.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = mem;
                image.EndInit();
            }
            // Freezing makes the bitmap read-only and usable from any thread.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// This is an iterator: nothing runs until the caller enumerates it, and the code after the
        /// loop runs only when enumeration reaches the end.
        /// </summary>
        private static IEnumerable<Block> CreateReceiptBlocks(IEnumerable<TransactionItemViewModel> transactionItems, TransactionItemViewModel selectedItem, double width)
        {
            double text_box_width = width;
            var maxTextBoxSize = new Size(text_box_width, double.PositiveInfinity);

            var elements = new List<FrameworkElement>();
            foreach (var transactionItem in transactionItems)
            {
                var paragraph = new Paragraph { Margin = new Thickness(0) };
                var element = CreateItemElement(transactionItem, transactionItem == selectedItem);
                elements.Add(element);
                paragraph.Inlines.Add(element);
                yield return paragraph;
            }

            // Each box is measured with the column width and unlimited height, and then all boxes
            // take the widest desired width. This keeps the left and right borders aligned down
            // the receipt. Because the elements are the yielded paragraphs' inlines, setting Width
            // here changes the document after the blocks were added.
            elements.ForEach(b => b.Measure(maxTextBoxSize));
            double maxWidth = elements.Max(b => b.DesiredSize.Width);
            elements.ForEach(b => b.Width = maxWidth);
        }

        private static FrameworkElement CreateItemElement(TransactionItemViewModel item, bool isSelectedItem)
        {
            if (item is StartTransactionViewModel)
            {
                // create top half of a a message box
                return new Border
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(1, 1, 1, 0),
                    Height = 30
                };
            }
            else if (item is EndTransactionViewModel)
            {
                // create bottom half of a a message box
                return new Border
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(1, 0, 1, 1),
                    Height = 60
                };
            }
            else
            {
                // Any item that is neither a start nor an end is assumed to be a transaction line;
                // another subtype throws InvalidCastException here.
                var lineViewModel = (TransactionLineViewModel)item;
                var textBlock = new TextBlock
                {
                    Text = lineViewModel.Content,
                    FontFamily = _itemFont,
                    FontSize = _itemFontSize,
                    Margin = new Thickness(_titleFontSize, 1, _titleFontSize, 1),
                    TextWrapping = TextWrapping.Wrap,
                    Foreground = Brushes.Black
                };
                // Ordinary lines draw only side borders, which join the start and end boxes into
                // one tall box. The selected line adds top and bottom edges and thicker sides so
                // it stands out.
                var borderThickness = isSelectedItem ? new Thickness(2, 1, 2, 1) : new Thickness(1, 0, 1, 0);

                return new Border
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = borderThickness,
                    Child = textBlock
                };
            }
        }
    }
}
