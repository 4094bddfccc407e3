using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the small Warning message bar
    /// </summary>
    /// <remarks>
    /// This small Warning message bar should be used as a notification the feature "[feature description]" requires the user to take action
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
    /// <VideoOSMessageBarWarningSmall MinWidth="280" MaxWidth="440" Title="This is the Warning Small message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarWarningSmall.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Small Warning message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ requires the user to take action." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarWarningSmall.IconTextSupplier>
    ///     <VideoOSMessageBarWarningSmall.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarWarningSmall.ActionList>
    /// </VideoOSMessageBarWarningSmall>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarWarningSmall : VideoOSMessageBarSmallBase
    {
        /// <summary>
        /// Runs once per type, before the first instance, so the style key is shared by every
        /// Warning Small bar.
        /// </summary>
        static VideoOSMessageBarWarningSmall()
        {
            // Points default style lookup at this type instead of at the Small base. The theme has
            // to hold a style keyed by this type, or the Warning look is missing.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarWarningSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarWarningSmall)));

            // Loads the theme resources from whichever themed control is first used. Repeated
            // calls from the sibling controls must have no effect.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarWarningSmall()
        {
        }
    }
}
