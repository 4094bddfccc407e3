/*
 * Shared base for the small, medium and large checkbox controls. It adds two integer line-limit
 * dependency properties, a hand-cursor default, its own automation peer, and multi-value
 * converters that pick theme brushes by interaction state. Each converter takes the element plus
 * mouse-over, pressed, enabled and, for two of them, checked flags, and resolves a resource key
 * through FindResource. FindResource throws when a key is missing, so every key named here must
 * exist in the loaded theme resources.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    ///     A CheckBox allowing you to select one or more items from a list of items. A CheckBox supports
    ///     interactions with the mouse and has three states: checked, unchecked and indeterminate.
    /// </summary>
    /// <remarks>Since it is used for multi-selection, it will typically only be used in a ListBox.</remarks>
    public abstract class VideoOSCheckBoxBase : CheckBox
    {
        /// <summary>
        ///     Identifies the <see cref="MinLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLinesProperty;

        /// <summary>
        ///     Identifies the <see cref="MaxLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty;

        /// <summary>
        ///     Gets or sets the minimum visible height of the CheckBox.
        /// </summary>
        public int MinLines
        {
            get => (int)GetValue(MinLinesProperty);
            set => SetValue(MinLinesProperty, value);
        }

        /// <summary>
        ///     Gets or sets the maximum visible height of the CheckBox.
        /// </summary>
        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        static VideoOSCheckBoxBase()
        {
            // The defaults of 1 and int.MaxValue mean at least one line and no upper limit unless
            // a value is set. Both properties are registered with typeof(int), which the getters'
            // casts rely on.
            MinLinesProperty = DependencyProperty.Register(nameof(MinLines), typeof(int), typeof(VideoOSCheckBoxBase), new PropertyMetadata(1));
            MaxLinesProperty = DependencyProperty.Register(nameof(MaxLines), typeof(int), typeof(VideoOSCheckBoxBase), new PropertyMetadata(int.MaxValue));

            // CheckBox don't support text selection, so we just assume this to always be what's wanted
            CursorProperty.OverrideMetadata(typeof(VideoOSCheckBoxBase), new FrameworkPropertyMetadata(Cursors.Hand));
        }

        /// <summary>
        /// The internal constructor means only types in this assembly can derive, even though the
        /// class is public and abstract.
        /// </summary>
        internal VideoOSCheckBoxBase()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Supplies a control-specific automation peer in place of the one CheckBox would
            // create.
            return new VideoOSCheckBoxBaseAutomationPeer(this);
        }

        /// <summary>
        /// Static converter instances shared by every checkbox; each conversion resolves a brush
        /// from the element passed in.
        /// </summary>
        internal static class VideoOSCheckBoxBaseInternals
        {
            /// <summary>
            /// Precedence is disabled, then pressed, then hovered, then idle, and the checked state
            /// is not consulted. A disabled control that is also pressed therefore gets the
            /// disabled outline. The second constructor argument is the converter's own name.
            /// </summary>
            public static System.Windows.Data.IMultiValueConverter OutlineBrushConverter { get; } = new Converters.LambdaConverter4<DependencyObject, bool ,bool, bool>((self, isMouseOver, isPressed, isEnabled) => self.FindResource(!isEnabled
                    ? "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedOutlineDisabledBrush"
                    : isPressed
                        ? "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedOutlinePressedBrush"
                        : isMouseOver
                            ? "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedOutlineHoveredBrush"
                            : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedOutlineIdleBrush"), nameof(OutlineBrushConverter));

            /// <summary>
            /// Uses the same precedence as the outline, with the checked flag choosing between
            /// selected and deselected keys at each level. Enabled, pressed and checked gives the
            /// selected pressed background; enabled, idle and unchecked gives the deselected idle
            /// background.
            /// </summary>
            public static System.Windows.Data.IMultiValueConverter BackgroundBrushConverter { get; } = new Converters.LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) => self.FindResource(!isEnabled
                    ? isChecked
                        ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedBackgroundDisabledBrush"
                        : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedBackgroundDisabledBrush"
                    : isPressed
                        ? isChecked
                            ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedBackgroundPressedBrush"
                            : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedBackgroundPressedBrush"
                        : isMouseOver
                            ? isChecked
                                ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedBackgroundHoveredBrush"
                                : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedBackgroundHoveredBrush"
                            : isChecked
                                ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedBackgroundIdleBrush"
                                : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedBackgroundIdleBrush"), nameof(BackgroundBrushConverter));

            /// <summary>
            /// Uses the same decision tree as the background converter but resolves tick brushes.
            /// An unchecked tick still gets its own deselected brush for each state.
            /// </summary>
            public static System.Windows.Data.IMultiValueConverter TickBrushConverter { get; } = new Converters.LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) => self.FindResource(!isEnabled
                    ? isChecked
                        ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedTickDisabledBrush"
                        : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedTickDisabledBrush"
                    : isPressed
                        ? isChecked
                            ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedTickPressedBrush"
                            : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedTickPressedBrush"
                        : isMouseOver
                            ? isChecked
                                ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedTickHoveredBrush"
                                : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedTickHoveredBrush"
                            : isChecked
                                ? "VideoOSResourceKeysInternalVideoOSCheckBoxSelectedTickIdleBrush"
                                : "VideoOSResourceKeysInternalVideoOSCheckBoxDeselectedTickIdleBrush"), nameof(TickBrushConverter));
        }
    }
}
