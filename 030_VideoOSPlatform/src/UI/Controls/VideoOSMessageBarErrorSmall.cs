using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the small Error message bar
    /// </summary>
    /// <remarks>
    /// This small Error message bar should be used as a notification the feature "[feature description]" failed
    /// Supported features:
    /// Die-on-focus-removal and fade-out after idle time
    /// IconTextSupplierProperty copyable text supplier for icon-based tool tip
    /// Online action list, others not supported
    /// No dismiss button, others not supported
    /// Remarks: The displayed text should be localizable
    /// - Recommendations are:
    /// - TitleProperty is no longer than 100 characters including spaces (up to two lines)
    /// - ContentProperty is no longer than 100 characters including spaces (up to three lines)
    /// </remarks>
    /// <example>
    /// The example in the source code can give examples of how to use this class or instantiate it.
    /// <code>
    /// ... in xaml...
    /// <![CDATA[
    /// <VideoOSMessageBarErrorSmall MinWidth="280" MaxWidth="440" Title="This is the Error Small message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarErrorSmall.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Small Error message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ failed." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarErrorSmall.IconTextSupplier>
    ///     <VideoOSMessageBarErrorSmall.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarErrorSmall.ActionList>
    /// </VideoOSMessageBarErrorSmall>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarErrorSmall : VideoOSMessageBarSmallBase
    {
        /// <summary>
        /// Runs once, before any instance is made, so that the style key is settled for every Error
        /// Small bar.
        /// </summary>
        static VideoOSMessageBarErrorSmall()
        {
            // Points style lookup at this exact type. Without it the Small base style would apply
            // and the Error look would be lost. The theme must hold a style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarErrorSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarErrorSmall)));

            // Ensures the theme resources exist no matter which themed control is used first.
            // Because each sibling calls it as well, the call must be idempotent.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarErrorSmall()
        {
        }
    }
}
