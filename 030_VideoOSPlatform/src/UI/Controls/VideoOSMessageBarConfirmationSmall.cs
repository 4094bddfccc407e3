using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the small Confirmation message bar
    /// </summary>
    /// <remarks>
    /// This small Confirmation message bar should be used as a confirmation the feature "[feature description]" was successful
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
    /// <VideoOSMessageBarConfirmationSmall MinWidth="280" MaxWidth="440" Title="This is the Confirmation Small message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarConfirmationSmall.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Small Confirmation message bar" IconTextSupplierContent="This message bar should be used as a confirmation the feature “[feature description]“ was successful." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarConfirmationSmall.IconTextSupplier>
    ///     <VideoOSMessageBarConfirmationSmall.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarConfirmationSmall.ActionList>
    /// </VideoOSMessageBarConfirmationSmall>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarConfirmationSmall : VideoOSMessageBarSmallBase
    {
        /// <summary>
        /// Runs once for this type, before any instance exists, so the style key is set before the
        /// first template lookup.
        /// </summary>
        static VideoOSMessageBarConfirmationSmall()
        {
            // Points default style lookup at this type rather than at the Small base. A theme
            // style keyed by this type is needed, or the bar shows without its Confirmation look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarConfirmationSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarConfirmationSmall)));

            // Makes sure the theme resources are loaded even when this is the first themed control
            // created. Because every sibling control repeats this call, it must be safe to run
            // more than once.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarConfirmationSmall()
        {
        }
    }
}
