/*
 * Adds a Normal/Error state to the drop-down base and supplies the multi-value converter that
 * turns that state plus interaction flags into a border brush. The converter takes, in order, the
 * element itself, IsEnabled, mouse-over, open, focused and State. It picks a resource key from
 * these and resolves it with FindResource on that element. As a result the brush comes from
 * whatever resources are reachable from the control at conversion time.
 */
using System;
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    public abstract class VideoOSDropDownBorderedBase : VideoOSDropDownBase
    {
        #region Fields
        /// <summary>
        /// Defaults to Normal. It changes the border only through BorderBrushConverter, which reads
        /// it as its sixth input.
        /// </summary>
        public static readonly DependencyProperty StateProperty
            = DependencyProperty.Register(
                "State",
                typeof(States),
                typeof(VideoOSDropDownBase),
                new PropertyMetadata(States.Normal));
        #endregion

        #region Constructors
        internal VideoOSDropDownBorderedBase()
        {
        }
        #endregion

        #region Properties
        public States State
        {
            get => (States)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }
        #endregion

        #region Enums
        public enum States
        {
            Normal,
            Error
        }
        #endregion

        internal static class VideoOSDropDownBorderedBaseInternals
        {
            #region Properties
            /// <summary>
            /// Within each state the priority is disabled, then open or focused, then hovered, else
            /// idle. Example: State Error with isEnabled true, isMouseOver true, isOpen false and
            /// isFocused true gives the Error focused key, because focus is checked before hover. A
            /// disabled control keeps the disabled key even when it is open.
            /// </summary>
            public static IMultiValueConverter BorderBrushConverter { get; } = new LambdaConverter6<DependencyObject, bool, bool, bool, bool, States>((self, isEnabled, isMouseOver, isOpen, isFocused, state) =>
            {
                string key;

                switch (state)
                {
                    case States.Normal:
                        key = "VideoOSResourceKeysInternalVideoOSDropDownBorderNormalIdleBrush";

                        if (!isEnabled)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderNormalDisabledBrush";
                        }
                        else if (isOpen || isFocused)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderNormalFocusedBrush";
                        }
                        else if (isMouseOver)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderNormalHoveredBrush";
                        }
                        break;
                    case States.Error:
                        key = "VideoOSResourceKeysInternalVideoOSDropDownBorderErrorIdleBrush";

                        if (!isEnabled)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderErrorDisabledBrush";
                        }
                        else if (isOpen || isFocused)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderErrorFocusedBrush";
                        }
                        else if (isMouseOver)
                        {
                            key = "VideoOSResourceKeysInternalVideoOSDropDownBorderErrorHoveredBrush";
                        }
                        break;
                    default:
                        // A State value outside the two declared members, such as a cast integer,
                        // throws instead of falling back to a default brush.
                        throw new ArgumentOutOfRangeException(nameof(state), state, null);
                }
                // FindResource searches upward from the element and throws if the key is not
                // found, so every key listed above must be reachable from the control.
                return self.FindResource(key);
            }, "BorderBrushConverter");
            #endregion
        }
    }
}
