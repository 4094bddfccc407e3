/*
 * Shows a banner whose icon and color bar follow the information level, with text and a link
 * button whose placement adapts to the available width. The level, the four images and the four
 * color-bar brushes are dependency properties whose change callbacks all call
 * UpdateImageAndColorBar, so changing any of them re-applies the pair for the current level. Text,
 * link, background and style properties have no callback. Size changes of the wrap panel, the link
 * button or the icon-and-text grid all go to LinkButtonUpdateMargin, which either pushes the link
 * button to the right edge or drops it below the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Controls;

namespace VideoOS.UI.Common.WPF.InformationBar
{
    /// <summary>
    /// Control implementing the Information/Warning/Error banner UI element
    /// Have bindable DependencyProperties to all relevant properties.
    /// </summary>
    public partial class InformationBar : Grid
    {
        /// <summary>
        /// Right margin kept after the link button in both layouts; it is also subtracted when
        /// measuring the free space to the right of the text.
        /// </summary>
        private const double linkButtonRightMargin = 12;
        /// <summary>
        /// Top margin of the link button when it fits on the same line as the icon and text.
        /// </summary>
        private const double linkButtonTopMargin = 10;
        /// <summary>
        /// Larger top margin used when the link button does not fit and is placed below the text.
        /// </summary>
        private const double linkButtonTopMarginOnWrap = 12;

        #region class dependency properties

        // Dependency properties set from outside
        public static readonly DependencyProperty InformationLevelProperty = DependencyProperty.Register(nameof(InformationLevel), typeof(InformationLevel), typeof(InformationBar),
                                                        new PropertyMetadata(InformationLevel.Information, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));

        /// <summary>
        /// Selects which of the four image and color-bar brush pairs UpdateImageAndColorBar
        /// applies; it defaults to Information, and any change re-runs that update.
        /// </summary>
        public InformationLevel InformationLevel
        {
            get => (InformationLevel)GetValue(InformationLevelProperty);
            set => SetValue(InformationLevelProperty, value);
        }

        /// <summary>
        /// Banner text; it has no change callback, so nothing in this class reacts to it directly.
        /// </summary>
        public static readonly DependencyProperty InformationTextProperty = DependencyProperty.Register(nameof(InformationText), typeof(string), typeof(InformationBar),
                                                        new PropertyMetadata(null));
        public string InformationText
        {
            get => (string)GetValue(InformationTextProperty);
            set => SetValue(InformationTextProperty, value);
        }


        /// <summary>
        /// Caption and command of the link button; both default to null and have no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty LinkTextProperty = DependencyProperty.Register(nameof(LinkText), typeof(string), typeof(InformationBar),
                                                new PropertyMetadata(null));
        public string LinkText
        {
            get => (string)GetValue(LinkTextProperty);
            set => SetValue(LinkTextProperty, value);
        }

        public static readonly DependencyProperty LinkCommandProperty = DependencyProperty.Register(nameof(LinkCommand), typeof(ICommand), typeof(InformationBar),
                                                new PropertyMetadata(null));
        public ICommand LinkCommand
        {
            get => (ICommand)GetValue(LinkCommandProperty);
            set => SetValue(LinkCommandProperty, value);
        }

        /// <summary>
        /// Brushes for the background, the information text and the link text; unlike the color-bar
        /// brushes, none of them triggers UpdateImageAndColorBar.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(nameof(BackgroundBrush), typeof(Brush), typeof(InformationBar),
                                                        new PropertyMetadata(null));
        public Brush BackgroundBrush
        {
            get => (Brush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }

        public static readonly DependencyProperty InformationTextBrushProperty = DependencyProperty.Register(nameof(InformationTextBrush), typeof(Brush), typeof(InformationBar),
                                                        new PropertyMetadata(null));
        public Brush InformationTextBrush
        {
            get => (Brush)GetValue(InformationTextBrushProperty);
            set => SetValue(InformationTextBrushProperty, value);
        }

        public static readonly DependencyProperty LinkTextBrushProperty = DependencyProperty.Register(nameof(LinkTextBrush), typeof(Brush), typeof(InformationBar),
                                                        new PropertyMetadata(null));
        public Brush LinkTextBrush
        {
            get => (Brush)GetValue(LinkTextBrushProperty);
            set => SetValue(LinkTextBrushProperty, value);
        }

        /// <summary>
        /// Image for the Information level. Like every level image and color-bar brush, a change
        /// re-applies the pair for the current level, even when the changed property belongs to
        /// another level.
        /// </summary>
        public static readonly DependencyProperty InformationImageProperty = DependencyProperty.Register(nameof(InformationImage), typeof(ImageSource), typeof(InformationBar),
                                                        new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public ImageSource InformationImage
        {
            get => (ImageSource)GetValue(InformationImageProperty);
            set => SetValue(InformationImageProperty, value);
        }



        public static readonly DependencyProperty WarningImageProperty = DependencyProperty.Register(nameof(WarningImage), typeof(ImageSource), typeof(InformationBar),
                                                new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public ImageSource WarningImage
        {
            get => (ImageSource)GetValue(WarningImageProperty);
            set => SetValue(WarningImageProperty, value);
        }

        public static readonly DependencyProperty ErrorImageProperty = DependencyProperty.Register(nameof(ErrorImage), typeof(ImageSource), typeof(InformationBar),
                                                new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public ImageSource ErrorImage
        {
            get => (ImageSource)GetValue(ErrorImageProperty);
            set => SetValue(ErrorImageProperty, value);
        }

        public static readonly DependencyProperty ConfirmationImageProperty = DependencyProperty.Register(nameof(ConfirmationImage), typeof(ImageSource), typeof(InformationBar),
                                                        new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public ImageSource ConfirmationImage
        {
            get => (ImageSource)GetValue(ConfirmationImageProperty);
            set => SetValue(ConfirmationImageProperty, value);
        }

        /// <summary>
        /// Style for the link button, exposed for binding without any handling in this class.
        /// </summary>
        public static readonly DependencyProperty LinkButtonStyleProperty = DependencyProperty.Register(nameof(LinkButtonStyle), typeof(Style), typeof(InformationBar),
                                                        new PropertyMetadata(null));
        public Style LinkButtonStyle
        {
            get => (Style)GetValue(LinkButtonStyleProperty);
            set => SetValue(LinkButtonStyleProperty, value);
        }

        /// <summary>
        /// Color-bar brush for the Information level; UpdateImageAndColorBar copies it onto the
        /// color bar's Background while the level is Information.
        /// </summary>
        public static readonly DependencyProperty InformationColorBarBrushProperty = DependencyProperty.Register(nameof(InformationColorBarBrush), typeof(Brush), typeof(InformationBar),
                                                        new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public Brush InformationColorBarBrush
        {
            get => (Brush)GetValue(InformationColorBarBrushProperty);
            set => SetValue(InformationColorBarBrushProperty, value);
        }

        public static readonly DependencyProperty WarningColorBarBrushProperty = DependencyProperty.Register(nameof(WarningColorBarBrush), typeof(Brush), typeof(InformationBar),
                                                new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public Brush WarningColorBarBrush
        {
            get => (Brush)GetValue(WarningColorBarBrushProperty);
            set => SetValue(WarningColorBarBrushProperty, value);
        }

        public static readonly DependencyProperty ErrorColorBarBrushProperty = DependencyProperty.Register(nameof(ErrorColorBarBrush), typeof(Brush), typeof(InformationBar),
                                                new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public Brush ErrorColorBarBrush
        {
            get => (Brush)GetValue(ErrorColorBarBrushProperty);
            set => SetValue(ErrorColorBarBrushProperty, value);
        }

        public static readonly DependencyProperty ConfirmationColorBarBrushProperty = DependencyProperty.Register(nameof(ConfirmationColorBarBrush), typeof(Brush), typeof(InformationBar),
                                                        new PropertyMetadata(null, (o, args) => ((InformationBar)o).UpdateImageAndColorBar()));
        public Brush ConfirmationColorBarBrush
        {
            get => (Brush)GetValue(ConfirmationColorBarBrushProperty);
            set => SetValue(ConfirmationColorBarBrushProperty, value);
        }
        #endregion

        /// <summary>
        /// InitializeComponent builds the named elements used below; nothing calls
        /// UpdateImageAndColorBar here, so the image and color bar stay unset until the level, an
        /// image or a color-bar brush is set.
        /// </summary>
        public InformationBar()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each of the three SizeChanged handlers passes its own sender's new width from the event
        /// arguments and the current ActualWidth of the other two elements, so resizing any of them
        /// re-runs the margin calculation.
        /// </summary>
        private void InformationBarWrapPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LinkButtonUpdateMargin(e.NewSize.Width, LinkButton.ActualWidth, IconAndTextGrid.ActualWidth);
        }

        private void LinkButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LinkButtonUpdateMargin(InformationBarWrapPanel.ActualWidth, e.NewSize.Width, IconAndTextGrid.ActualWidth);
        }
        private void IconAndTextGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LinkButtonUpdateMargin(InformationBarWrapPanel.ActualWidth, LinkButton.ActualWidth, e.NewSize.Width);
        }
        /// <summary>
        /// Chooses between two margins for the link button. Free space is the wrap panel width
        /// minus the icon-and-text grid width, the grid's left and right margins, the fixed right
        /// margin and the button width. Example: panel 600, grid 400, margins 8 and 8, button 100
        /// gives 600 - (400 + 8 + 8 + 12 + 100) = 72, so the button gets left margin 72 and top 10.
        /// With a 500 panel the result is -28, so the button goes below with top margin 12.
        /// </summary>
        private void LinkButtonUpdateMargin(double wrapPanelWidth, double linkButtonWidth, double iconWarningTextGridWidth)
        {
            /// Check if sufficient space to fit linkbutton on right side of banner.
            /// 
            /// Calculate:
            /// IconAndTextGrid.Margin, space available on right side  
            /// 
            /// Part 1: If space available is wider than linkButton -> Fit button
            ///   Part 2:   then place linkButton on right side
            ///  
            /// Part 2: Else no space availble -> Place linkbutton bellow banner

            // Get Icon column with
            var ColumnSpace = IconAndTextGrid.ColumnDefinitions[0].ActualWidth;
            // Get margins on grid.
            var leftMargin = IconAndTextGrid.Margin.Left;
            // Only the first column width and the grid's own margins are read from the grid here;
            // its total width comes in as a parameter, so a handler can pass the new width from
            // its event.
            var rightMargin = IconAndTextGrid.Margin.Right;

            // Calc space on right side panel.
            var availableSpace = wrapPanelWidth - (iconWarningTextGridWidth + leftMargin + rightMargin + linkButtonRightMargin + linkButtonWidth);
            // When space is not available
            var linkButtonleftMargin = ColumnSpace + leftMargin;

            // Check if space is available on right side of section
            if (availableSpace >= 0)
            {   // Yes
                // Using the free space as the left margin pushes the button flush right, leaving
                // exactly linkButtonRightMargin after it; zero free space still counts as fitting.
                LinkButton.Margin = new Thickness(availableSpace, linkButtonTopMargin, linkButtonRightMargin, 0);
            }
            else
            {   //No -> Place link button below banner
                // The left margin is the first column width plus the grid's left margin, so the
                // wrapped button starts at the same horizontal offset as the grid's second column.
                LinkButton.Margin = new Thickness(linkButtonleftMargin, linkButtonTopMarginOnWrap, linkButtonRightMargin, 0);
            }
        }

        /// <summary>
        /// Copies the image and color-bar brush for the current level onto _image and _colorBar. A
        /// level with no matching case leaves both as they were, and a null image or brush clears
        /// that element.
        /// </summary>
        private void UpdateImageAndColorBar()
        {
            switch (InformationLevel)
            {
                case InformationLevel.Information:
                    _image.Source = InformationImage;
                    _colorBar.Background = InformationColorBarBrush;
                    break;
                case InformationLevel.Warning:
                    _image.Source = WarningImage;
                    _colorBar.Background = WarningColorBarBrush;
                    break;
                case InformationLevel.Error:
                    _image.Source = ErrorImage;
                    _colorBar.Background = ErrorColorBarBrush;
                    break;
                case InformationLevel.Confirmation:
                    _image.Source = ConfirmationImage;
                    _colorBar.Background = ConfirmationColorBarBrush;
                    break;
            }
        }
    }
}
