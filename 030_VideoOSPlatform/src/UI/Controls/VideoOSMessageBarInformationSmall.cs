using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the small Information message bar
    /// </summary>
    /// <remarks>
    /// This small Information message bar should be used as a notification the feature "[feature description]" has relevant information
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
    /// <VideoOSMessageBarInformationSmall MinWidth="280" MaxWidth="440" Title="This is the Information Small message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarInformationSmall.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Small Information message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ has relevant information." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarInformationSmall.IconTextSupplier>
    ///     <VideoOSMessageBarInformationSmall.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarInformationSmall.ActionList>
    /// </VideoOSMessageBarInformationSmall>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarInformationSmall : VideoOSMessageBarSmallBase
    {
        /// <summary>
        /// Runs once per type, before the first instance, so every Information Small bar shares one
        /// default style key.
        /// </summary>
        static VideoOSMessageBarInformationSmall()
        {
            // Points style lookup at this type rather than at the Small base. A matching theme
            // style is required, or the bar shows no Information look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarInformationSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarInformationSmall)));

            // Loads the theme resources from whichever themed control is used first. Since every
            // sibling also calls it, repeated calls must be harmless.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarInformationSmall()
        {
        }
    }
}
