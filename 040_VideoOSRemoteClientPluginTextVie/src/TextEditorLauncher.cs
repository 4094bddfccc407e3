/*
 * Opens the modal rich-text editor for a text view item and, when the user accepts, copies the
 * edited document and sizes back into the item. New items get a window sized from their grid cell.
 * The cell's layout size is scaled by the main window's free area and clamped between a minimum
 * and a maximum of 80 % of the monitor, both keeping the cell's aspect ratio; the result is then
 * grown by a fixed 24 by 99. A new blank item's window is centred on the mouse and pushed back
 * inside the monitor, while dropped text and existing items open centred on the screen. Every path
 * ends in GetEditorWindowResult, which blocks until the dialog closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Plugin.TextViewItem.UIElements;
using VideoOS.RemoteClient.Plugin.TextViewItem.Utils;
using VideoOS.Utilities.Mouse;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    public static class TextEditorLauncher
    {
        public const int SIDE_PANEL_WIDTH = 310; // The combined width of the panels at the side of the viewbox
        public const int TOP_PANELS_HEIGHT = 90; // The combined height of the panels at the top of the viewbox
        public const int VIEWLAYOUT_WIDTH = 1000; // The width of a view
        public const int VIEWLAYOUT_HEIGHT = 1000; // The height of a view
        public const int WINDOW_MINIMUM_WIDTH = 500; // The width of the smallest windows
        public const double MAX_WIDTH_SCREEN_PERCENTAGE = 80.0; // The maximum allowed screen width in percentage
        public const double MAX_HEIGHT_SCREEN_PERCENTAGE = 80.0; // The maximum allowed screen height in percentage
        /// <summary>
        /// Gap kept between a repositioned window and the monitor edge it was pushed back from.
        /// </summary>
        public const double WINDOW_MARGIN = 20.0;

        /// <summary>
        /// Reopens a saved item at the window size stored on it. The minimum size keeps that size's
        /// aspect ratio at a width of 500, unless the height would reach the monitor maximum.
        /// Returns false without showing a dialog when the item or its parent is null.
        /// </summary>
        public static bool EditExistingText(TextViewItem textViewItem)
        {
            if (textViewItem == null || textViewItem.Parent == null)
            {
                return false;
            }

            Point windowSizePoint = new Point(textViewItem.WindowWidth, textViewItem.WindowHeight);
            Point minimumWindowSize = GetMinimumWindowSize(windowSizePoint);

            TextEditorWindow textEditWindow = new TextEditorWindow(textViewItem.GetDocumentInstance())
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowWidth = windowSizePoint.X,
                WindowHeight = windowSizePoint.Y,
                MinWidth = minimumWindowSize.X,
                MinHeight = minimumWindowSize.Y,
                Owner = System.Windows.Application.Current.MainWindow,
                DocumentWidth = textViewItem.DocumentWidth,
                DocumentBackground = textViewItem.DocumentBackground,
            };

            return GetEditorWindowResult(textViewItem, textEditWindow);
        }

        /// <summary>
        /// Only items still marked IsNew are accepted, so an item loaded from saved configuration
        /// is refused. The two dictionary keys read here are the ones written by
        /// GetWindowSizeDictionary.
        /// </summary>
        public static bool CreateNewText(TextViewItem textViewItem, View parent, int positionInGrid)
        {
            if (textViewItem == null || parent == null || !textViewItem.IsNew)
            {
                return false;
            }

            Dictionary<string, Point> windowSizeDictionary = GetWindowSizeDictionary(parent, positionInGrid);
            Point windowPosition = CalculateWindowPosition(windowSizeDictionary["WindowSize"]);

            TextEditorWindow textEditWindow = new TextEditorWindow()
            {
                Width = windowSizeDictionary["WindowSize"].X,
                Height = windowSizeDictionary["WindowSize"].Y,
                MinWidth = windowSizeDictionary["MinimumWindowSize"].X,
                MinHeight = windowSizeDictionary["MinimumWindowSize"].Y,
                Left = windowPosition.X,
                Top = windowPosition.Y,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            return GetEditorWindowResult(textViewItem, textEditWindow);
        }

        /// <summary>
        /// The dropped content is put into a new empty document before the dialog opens, and focus
        /// moves to the rich text box so that typing continues there. The return value is the same
        /// as GetEditorWindowResult's.
        /// </summary>
        public static bool CreateNewDroppedText(TextViewItem textViewItem, string dataObject, int textLength, View parent, int positionInGrid, bool isRtf)
        {
            if (textViewItem == null || parent == null || !textViewItem.IsNew)
            {
                return false;
            }

            Dictionary<string, Point> windowSizeDictionary = GetWindowSizeDictionary(parent, positionInGrid);

            TextEditorWindow textEditWindow = new TextEditorWindow(new FlowDocument())
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Width = windowSizeDictionary["WindowSize"].X,
                Height = windowSizeDictionary["WindowSize"].Y,
                MinWidth = windowSizeDictionary["MinimumWindowSize"].X,
                MinHeight = windowSizeDictionary["MinimumWindowSize"].Y,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            textEditWindow.DropContent(dataObject, textLength, true, isRtf);
            textEditWindow.Focus();
            textEditWindow.RichBox.Focus();

            if (GetEditorWindowResult(textViewItem, textEditWindow))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Centres the window on the mouse, then checks each axis against the monitor's device
        /// bounds. Example: with the mouse at Y 50, a height of 594 and a monitor top of 0, the top
        /// would be -247, which breaks the minimum, so the top becomes 20. A window taller or wider
        /// than the monitor gets Error on that axis and keeps its centred position.
        /// </summary>
        private static Point CalculateWindowPosition(Point windowSize)
        {
            Point mousePosition = MouseUtilities.GetMouseScreenPosition();
            Point windowPosition = new Point
            {
                Y = mousePosition.Y - (windowSize.Y / 2),
                X = mousePosition.X - (windowSize.X / 2),
            };

            Monitor monitor = Monitor.GetMonitorByWindow(System.Windows.Application.Current.MainWindow);

            switch (IsRangeWithinLimits(monitor.DeviceBounds.Top, monitor.DeviceBounds.Bottom, windowPosition.Y, windowPosition.Y + windowSize.Y))
            {
                case IsWithinLimitsResult.BreaksMaximum:
                    windowPosition.Y = monitor.DeviceBounds.Bottom - windowSize.Y - WINDOW_MARGIN;
                    break;
                case IsWithinLimitsResult.BreaksMinimum:
                    windowPosition.Y = monitor.DeviceBounds.Top + WINDOW_MARGIN;
                    break;
            }

            switch (IsRangeWithinLimits(monitor.DeviceBounds.Left, monitor.DeviceBounds.Right, windowPosition.X, windowPosition.X + windowSize.X))
            {
                case IsWithinLimitsResult.BreaksMaximum:
                    windowPosition.X = monitor.DeviceBounds.Right - windowSize.X - WINDOW_MARGIN;
                    break;
                case IsWithinLimitsResult.BreaksMinimum:
                    windowPosition.X = monitor.DeviceBounds.Left + WINDOW_MARGIN;
                    break;
            }

            return windowPosition;
        }

        /// <summary>
        /// Example with a 1920 by 1080 main window on a 1920 by 1080 monitor and a cell of 500 by
        /// 500 layout units: the size is 805 by 495, the maximum is 1536 by 864 and the minimum is
        /// 500 by about 307. Neither bound is broken, so adding 24 and 99 gives 829 by 594. If
        /// either side is below the minimum, both sides take the minimum.
        /// </summary>
        private static Dictionary<string, Point> GetWindowSizeDictionary(View parent, int positionInGrid)
        {
            Point maximumWidthAndHeight = GetMaximumWidthAndHeight();
            Point windowSize = GetWindowSize(parent, positionInGrid);
            Point maximumWindowSize = GetMaximumWindowSize(windowSize, maximumWidthAndHeight);
            Point minimumWindowSize = GetMinimumWindowSize(windowSize);

            if (windowSize.X < minimumWindowSize.X || windowSize.Y < minimumWindowSize.Y)
            {
                windowSize.Y = minimumWindowSize.Y;
                windowSize.X = minimumWindowSize.X;
            }
            else if (windowSize.X > maximumWidthAndHeight.X || windowSize.Y > maximumWidthAndHeight.Y)
            {
                windowSize.Y = maximumWindowSize.Y;
                windowSize.X = maximumWindowSize.X;
            }

            // Only the window size is grown; the minimum in the dictionary stays unpadded and
            // becomes MinWidth and MinHeight.
            windowSize.X += 24;
            windowSize.Y += 99;

            return new Dictionary<string, Point>
            {
                { "WindowSize", windowSize },
                { "MinimumWindowSize", minimumWindowSize },
            };
        }

        /// <summary>
        /// Scales the cell's layout size by how much of the main window is left after the side and
        /// top panels, per 1000 layout units. With a window 1920 wide, (1920 - 310) / 1000 gives
        /// 1.61, so a cell 500 units wide becomes 805.
        /// </summary>
        private static Point GetWindowSize(View parent, int positionInGrid)
        {
            Point windowSize;
            windowSize = new Point();
            double mainWindowWidth = System.Windows.Application.Current.MainWindow.ActualWidth;
            double mainWindowHeight = System.Windows.Application.Current.MainWindow.ActualHeight;
            double sizeRatioX = (mainWindowWidth - SIDE_PANEL_WIDTH) / VIEWLAYOUT_WIDTH;
            double sizeRatioY = (mainWindowHeight - TOP_PANELS_HEIGHT) / VIEWLAYOUT_HEIGHT;

            windowSize.X = (parent.ViewLayout.ViewLayoutArray[positionInGrid].Width) * sizeRatioX;
            windowSize.Y = (parent.ViewLayout.ViewLayoutArray[positionInGrid].Height) * sizeRatioY;

            return windowSize;
        }

        /// <summary>
        /// Takes 80 % of the device width and height of the monitor returned for the main window; a
        /// 1920 by 1080 monitor gives 1536 by 864.
        /// </summary>
        private static Point GetMaximumWidthAndHeight()
        {
            Point maximumWidthAndHeight;
            maximumWidthAndHeight = new Point();
            Monitor monitor = Monitor.GetMonitorByWindow(System.Windows.Application.Current.MainWindow);

            maximumWidthAndHeight.X = (monitor.DeviceBounds.Size.Width / 100) * MAX_WIDTH_SCREEN_PERCENTAGE;
            maximumWidthAndHeight.Y = (monitor.DeviceBounds.Size.Height / 100) * MAX_HEIGHT_SCREEN_PERCENTAGE;

            return maximumWidthAndHeight;
        }

        /// <summary>
        /// Shrinks the size to a width of 500 while keeping its aspect ratio. If the matching
        /// height would reach the monitor maximum, the height is set to that maximum instead and
        /// the width follows the ratio. Example: 805 by 495 gives a ratio of 1.61 and a minimum of
        /// 500 by about 307.
        /// </summary>
        private static Point GetMinimumWindowSize(Point windowSize)
        {
            Point minimumWindowSize;
            minimumWindowSize = new Point();
            Point maximumWidthAndHeight = GetMaximumWidthAndHeight();

            double sizeRatio = windowSize.X / WINDOW_MINIMUM_WIDTH;

            if ((windowSize.Y / sizeRatio) < maximumWidthAndHeight.Y)
            {
                minimumWindowSize.Y = windowSize.Y / sizeRatio;
                minimumWindowSize.X = WINDOW_MINIMUM_WIDTH;
            }
            else
            {
                sizeRatio = windowSize.Y / maximumWidthAndHeight.Y;
                minimumWindowSize.X = windowSize.X / sizeRatio;
                minimumWindowSize.Y = maximumWidthAndHeight.Y;
            }

            return minimumWindowSize;
        }

        /// <summary>
        /// Scales the size to the monitor maximum while keeping its aspect ratio, fitting on
        /// whichever side limits first. Example: 2000 by 900 (ratio 2.22) is wider than 1536 by 864
        /// (ratio 1.78), so the width becomes 1536 and the height 900 * 0.768 = 691.2.
        /// </summary>
        private static Point GetMaximumWindowSize(Point windowSize, Point maximumWidthAndHeight)
        {
            Point maximumWindowSize;
            maximumWindowSize = new Point();

            double imageRatio = windowSize.X / windowSize.Y;
            double monitorRatio = maximumWidthAndHeight.X / maximumWidthAndHeight.Y;
            double sizeRatio;

            if (imageRatio >= monitorRatio)
            {
                sizeRatio = maximumWidthAndHeight.X / windowSize.X;
                maximumWindowSize.Y = windowSize.Y * sizeRatio;
                maximumWindowSize.X = maximumWidthAndHeight.X;
            }
            else
            {
                sizeRatio = maximumWidthAndHeight.Y / windowSize.Y;
                maximumWindowSize.X = windowSize.X * sizeRatio;
                maximumWindowSize.Y = maximumWidthAndHeight.Y;
            }

            return maximumWindowSize;
        }

        /// <summary>
        /// ShowDialog blocks until the editor closes. Only a true result copies the serialized
        /// document, the widths, the window height and the background into the item. Each of those
        /// setters fires PropertyChangedEvent, which makes a content holder showing the item
        /// reload. Any other result returns false and leaves the item unchanged.
        /// </summary>
        private static bool GetEditorWindowResult(TextViewItem textViewItem, TextEditorWindow textEditWindow)
        {
            var result = textEditWindow.ShowDialog();

            if (result.HasValue && result.Value)
            {
                textViewItem.DocumentXaml = textEditWindow.Document.Serialize();
                textViewItem.DocumentWidth = textEditWindow.DocumentWidth;
                textViewItem.WindowHeight = textEditWindow.WindowHeight;
                textViewItem.WindowWidth = textEditWindow.WindowWidth;
                textViewItem.DocumentBackground = textEditWindow.DocumentBackground;

                return true;
            }

            return false;
        }

        private enum IsWithinLimitsResult
        {
            BreaksMaximum,
            BreaksMinimum,
            WithinRange,
            Error
        }

        /// <summary>
        /// Error is checked first: an inverted limit or range, or a range longer than the limits,
        /// cannot be moved to fit. The start is tested before the end, so only one side is ever
        /// reported.
        /// </summary>
        private static IsWithinLimitsResult IsRangeWithinLimits(double limitStart, double limitEnd, double rangeStart, double rangeEnd)
        {
            if (limitStart > limitEnd || rangeStart > rangeEnd || rangeEnd - rangeStart > limitEnd - limitStart)
            {
                return IsWithinLimitsResult.Error;
            }

            if (rangeStart < limitStart)
            {
                return IsWithinLimitsResult.BreaksMinimum;
            }

            if (rangeEnd > limitEnd)
            {
                return IsWithinLimitsResult.BreaksMaximum;
            }

            return IsWithinLimitsResult.WithinRange;
        }
    }
}
