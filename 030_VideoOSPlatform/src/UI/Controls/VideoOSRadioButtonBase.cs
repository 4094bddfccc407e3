/*
 * Abstract base for the small and medium radio buttons. It adds MinLines and MaxLines dependency
 * properties, which default to 1 and int.MaxValue, and makes the hand cursor the default. Two
 * internal multi-value converters turn the button's interaction state into theme brush resource
 * keys for the outline and the dot. Each converter looks the key up from the element passed as the
 * first binding value.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents an abstract base class for radio buttons ( <see cref="VideoOSRadioButtonSmall"/> and <see cref="VideoOSRadioButtonMedium"/>).
    /// </summary>
    public abstract class VideoOSRadioButtonBase : RadioButton
    {
        /// <summary>
        /// Gets or sets minimum number of content lines that appear inside the radio button.
        /// </summary>
        public int MinLines
        {
            get { return (int)GetValue(MinLinesProperty); }
            set { SetValue(MinLinesProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="MinLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLinesProperty =
            DependencyProperty.Register("MinLines", typeof(int), typeof(VideoOSRadioButtonBase), new PropertyMetadata(1));

        /// <summary>
        /// Gets or sets maximum number of content lines that appear inside the radio button.
        /// </summary>
        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="MaxLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty =
            DependencyProperty.Register("MaxLines", typeof(int), typeof(VideoOSRadioButtonBase), new PropertyMetadata(int.MaxValue));

        static VideoOSRadioButtonBase()
        {
            // The hand cursor becomes the default for every derived button, and a style or a local
            // value can still override it.
            CursorProperty.OverrideMetadata(typeof(VideoOSRadioButtonBase), new FrameworkPropertyMetadata(Cursors.Hand));
        }

        /// <summary>
        /// The internal constructor lets only types in this assembly derive from this public
        /// abstract class.
        /// </summary>
        internal VideoOSRadioButtonBase() { }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSRadioButtonBaseAutomationPeer(this);
        }
        internal static class VideoOSRadioButtonBaseInternals
        {
            /// <summary>
            /// It expects five bound values in this order: the element used for the resource
            /// lookup, then mouse-over, pressed, enabled and checked. Disabled takes precedence
            /// over pressed, pressed over hovered, and hovered over idle, and checked chooses
            /// Selected or Deselected. For example, a button that is enabled, pressed, hovered and
            /// unchecked gets DeselectedOutlinePressedBrush.
            /// </summary>
            public static IMultiValueConverter OutlineBrushConverter { get; } =
                new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) =>
                {
                    string key;
                    if (!isEnabled)
                    {
                        key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedOutlineDisabledBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedOutlineDisabledBrush";
                    }
                    else
                    {
                        if (isPressed)
                        {
                            key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedOutlinePressedBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedOutlinePressedBrush";
                        }
                        else
                        {
                            if (isMouseOver)
                            {
                                key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedOutlineHoveredBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedOutlineHoveredBrush";
                            }
                            else
                            {
                                key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedOutlineIdleBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedOutlineIdleBrush";
                            }
                        }
                    }
                    // FindResource searches upward from the element through the resource
                    // dictionaries and throws if the key is not found.
                    return ((DependencyObject)self).FindResource(key);
                }, nameof(OutlineBrushConverter));

            /// <summary>
            /// It uses the same state precedence as OutlineBrushConverter, but selects the brushes
            /// for the inner dot.
            /// </summary>
            public static IMultiValueConverter DotBrushConverter { get; } =
                new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) =>
                {
                    string key;
                    if (!isEnabled)
                    {
                        key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedDotDisabledBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedDotDisabledBrush";
                    }
                    else
                    {
                        if (isPressed)
                        {
                            key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedDotPressedBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedDotPressedBrush";
                        }
                        else
                        {
                            if (isMouseOver)
                            {
                                key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedDotHoveredBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedDotHoveredBrush";
                            }
                            else
                            {
                                key = isChecked ? "VideoOSResourceKeysInternalVideoOSRadioButtonSelectedDotIdleBrush" : "VideoOSResourceKeysInternalVideoOSRadioButtonDeselectedDotIdleBrush";
                            }
                        }
                    }
                    return ((DependencyObject)self).FindResource(key);
                }, nameof(DotBrushConverter));
        }
    }
}
