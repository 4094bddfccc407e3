/*
 * Supplies the shared base for toggle switch buttons: two line-count dependency properties for the
 * content, and three multi-value converters that pick a brush by state. Each converter checks the
 * enabled, pressed and hovered flags in that priority order and builds a resource key. It then
 * resolves that key with FindResource on the element passed as the first value. The outline
 * converter ignores checked state, while the background and dot converters choose On or Off
 * variants. The internal constructor keeps derived switch types inside this assembly.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base class for all toggle switch buttons
    /// </summary>
    public abstract class VideoOSToggleButtonSwitchBase : VideoOSToggleButtonBase
    {
        /// <summary>
        /// A dependency property to set the minimum number of lines used for the content
        /// </summary>
        public static readonly DependencyProperty MinLinesProperty = DependencyProperty.Register(
            nameof(MinLines),
            typeof(int),
            typeof(VideoOSToggleButtonSwitchBase),
            new PropertyMetadata(1));

        /// <summary>
        /// A dependency property to set the maximum number of lines used for the content
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty = DependencyProperty.Register(
            nameof(MaxLines),
            typeof(int),
            typeof(VideoOSToggleButtonSwitchBase),
            new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Internal, so only types in this assembly, such as the sealed small and medium switch
        /// classes, can derive from this base.
        /// </summary>
        internal VideoOSToggleButtonSwitchBase()
        {
        }

        /// <summary>
        /// A property to set the minimum number of lines used for the content
        /// </summary>
        public int MinLines
        {
            // Returns the effective value, which is 1 when never set because the metadata
            // registers 1 as the default.
            get => (int)GetValue(MinLinesProperty);
            set => SetValue(MinLinesProperty, value);
        }

        /// <summary>
        /// A property to set the maximum number of lines used for the content
        /// </summary>
        public int MaxLines
        {
            // Defaults to int.MaxValue, the largest int, when never set.
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        /// <summary>
        /// Holds converter instances created once and shared by every switch; the first bound value
        /// must be the element used for resource lookup.
        /// </summary>
        internal static class VideoOSToggleButtonSwitchBaseInternals
        {
            /// <summary>
            /// Values arrive as element, isMouseOver, isPressed, isEnabled; checked state is not an
            /// input, so only Off outline keys exist. For example, a disabled and hovered switch
            /// yields the OffDisabled key, because the disabled check comes first.
            /// </summary>
            public static IMultiValueConverter OutlineBrushConverter { get; } = new LambdaConverter4<DependencyObject, bool, bool, bool>(
                (self, isMouseOver, isPressed, isEnabled) =>
                {
                    // The empty start is always replaced by one of the four branches before the
                    // lookup runs.
                    var key = "";

                    if (!isEnabled)
                    {
                        key = "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchOutlineOffDisabledBrush";
                    }
                    else if (isPressed)
                    {
                        key = "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchOutlineOffPressedBrush";
                    }
                    else if (isMouseOver)
                    {
                        key = "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchOutlineOffHoveredBrush";
                    }
                    else
                    {
                        key = "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchOutlineOffIdleBrush";
                    }

                    // Lookup starts from the element given as the first value, so the brush comes
                    // from that element's resources.
                    return self.FindResource(key);
                }, nameof(OutlineBrushConverter));


            /// <summary>
            /// A fifth value, isChecked, picks the On or Off variant of each state. For example,
            /// enabled, not pressed, hovered and checked gives the OnHovered background key.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>(
                (self, isMouseOver, isPressed, isEnabled, isChecked) =>
                {
                    var key = "";

                    // Disabled outranks pressed, and pressed outranks hovered, so exactly one
                    // state key is chosen even when several flags are true.
                    if (!isEnabled)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOnDisabledBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOffDisabledBrush";
                    }
                    else if (isPressed)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOnPressedBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOffPressedBrush";
                    }
                    else if (isMouseOver)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOnHoveredBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOffHoveredBrush";
                    }
                    else
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOnIdleBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchBackgroundOffIdleBrush";
                    }

                    return self.FindResource(key);
                }, nameof(BackgroundBrushConverter));


            /// <summary>
            /// Uses the same state order and On/Off choice as the background converter, but over
            /// the dot keys, so for the same inputs the dot and background land on the same state
            /// and variant.
            /// </summary>
            public static IMultiValueConverter DotBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>(
                (self, isMouseOver, isPressed, isEnabled, isChecked) =>
                {
                    var key = "";

                    if (!isEnabled)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOnDisabledBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOffDisabledBrush";
                    }
                    else if (isPressed)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOnPressedBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOffPressedBrush";
                    }
                    else if (isMouseOver)
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOnHoveredBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOffHoveredBrush";
                    }
                    else
                    {
                        key = isChecked ?
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOnIdleBrush" :
                            "VideoOSResourceKeysInternalVideoOSToggleButtonSwitchDotOffIdleBrush";
                    }

                    return self.FindResource(key);
                }, nameof(DotBrushConverter));
        }
    }
}
