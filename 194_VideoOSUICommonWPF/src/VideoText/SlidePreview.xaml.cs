/*
 * Edits and previews one slide. A TextBox is built in code and bound to the Slide property's
 * colours, text, font family, font size and read-only flag, with this control as its DataContext.
 * Text edits write back to the slide on every keystroke. The font buttons change the size in steps
 * of 3, with a floor of 1. Whenever Slide changes to a non-null value, the combo boxes and font
 * buttons are enabled or disabled from the slide's IsReadOnly. Once loaded, the preview text is
 * selected and focused.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Interaction logic for SlidePreview.xaml
    /// </summary>
    internal partial class SlidePreview : UserControl {
        public static readonly DependencyProperty SlideProperty = DependencyProperty.Register( "Slide", typeof( SlideViewModel ), typeof( SlidePreview ),
            new PropertyMetadata( null, OnSlideChanged ) );
        public SlideViewModel Slide {
            get {
                return (SlideViewModel)GetValue( SlideProperty );
            }
            set {
                SetValue( SlideProperty, value );
            }
        }

        private TextBox _preview;

        public SlidePreview() {
            InitializeComponent();
            // Bindings are attached before the TextBox is added to the holder panel.
            _preview = PreviewGenerator.CreateTextBox();
            SetupBindings();
            _previewContentHolder.Children.Add( _preview );
            // Setting DataContext to this control makes the "Slide.X" binding paths resolve
            // against this control's own Slide property.
            DataContext = this;
            Loaded += (a, c) => {
                _preview.SelectAll();
                _preview.Focus();
            };
        }

        private void FontUp_Click( object sender, RoutedEventArgs e ) {
            if(Slide == null)
                return;
            // For example, a size of 1 becomes 4. Since 4 is at least 1, the down button is
            // re-enabled.
            Slide.FontSize += 3;
            if(Slide.FontSize >= 1)
                _fontDown.IsEnabled = true;
        }

        private void FontDown_Click( object sender, RoutedEventArgs e ) {
            try {
                // For example, 5 becomes 2 and the button stays enabled, while 2 becomes -1, which
                // is clamped to 1 and disables the button. Any exception, including a null Slide,
                // also disables the button.
                Slide.FontSize -= 3;
                if(Slide.FontSize <= 1) {
                    Slide.FontSize = 1;
                    _fontDown.IsEnabled = false;
                }
            } catch {
                _fontDown.IsEnabled = false;
            }
        }

        private static void OnSlideChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
            var preview = d as SlidePreview;
            // Setting Slide to null skips this block, so the controls keep whatever enabled state
            // they had.
            if(preview != null && preview.Slide != null) {
                EnableComboBox( preview._cbFontFamily, !preview.Slide.IsReadOnly);
                EnableComboBox( preview._cbForeground, !preview.Slide.IsReadOnly);
                EnableComboBox( preview._cbBackground, !preview.Slide.IsReadOnly);
                EnableComboBox( preview._cbTime, !preview.Slide.IsReadOnly);

                EnableButton( preview._fontUp, !preview.Slide.IsReadOnly);
                EnableButton( preview._fontDown, !preview.Slide.IsReadOnly);
            }
        }

        /// <summary>
        /// Making the combo box unfocusable and not hit-testable stops both keyboard and mouse
        /// interaction, on top of IsEnabled.
        /// </summary>
        private static void EnableComboBox( ComboBox comboBox, bool enable ) {
            comboBox.IsEnabled = enable;
            comboBox.Focusable = enable;
            comboBox.IsHitTestVisible = enable;
        }

        private static void EnableButton( Button button, bool enable ) {
            button.IsEnabled = enable;
        }

        private void SetupBindings() {
            var backgroundBinding = new Binding( "Slide.BackgroundBrush" );
            _preview.SetBinding( Control.BackgroundProperty, backgroundBinding );

            var foregroundBinding = new Binding( "Slide.ForegroundBrush" );
            _preview.SetBinding( Control.ForegroundProperty, foregroundBinding );

            // With the PropertyChanged trigger, each keystroke updates Slide.Text right away. By
            // default, a TextBox only writes its text back when it loses focus.
            var textBinding = new Binding( "Slide.Text" ) {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            _preview.SetBinding( TextBox.TextProperty, textBinding );

            var fontFamilyBinding = new Binding( "Slide.FontFamily" );
            _preview.SetBinding( Control.FontFamilyProperty, fontFamilyBinding );

            var fontSizeBinding = new Binding( "Slide.FontSize" );
            _preview.SetBinding( Control.FontSizeProperty, fontSizeBinding );

            var readOnlyBinding = new Binding( "Slide.IsReadOnly" );
            _preview.SetBinding( TextBox.IsReadOnlyProperty, readOnlyBinding );
        }
    }
}
