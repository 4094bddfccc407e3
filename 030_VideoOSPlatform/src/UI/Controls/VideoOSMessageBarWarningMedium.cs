using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the medium Warning message bar
    /// </summary>
    /// <remarks>
    /// This Medium Warning message bar should be used as a notification the feature "[feature description]" requires the user to take action
    /// Supported features:
    /// Die-on-focus-removal and fade-out after idle time
    /// IconTextSupplierProperty copyable text supplier for icon-based tool tip
    /// Online action list
    /// No dismiss button
    /// Remarks: The displayed text should be localizable
    /// - Recommendations are:
    /// - TitleProperty is no longer than 100 characters including spaces (up to two lines)
    /// - ContentProperty is no longer than 100 characters including spaces (up to three lines)
    /// - Actions items are no longer than 15 characters including spaces (up to one line)
    /// </remarks>
    /// <example>
    /// The example in the source code can give examples of how to use this class or instantiate it.
    /// <code>
    /// ... in xaml...
    /// <![CDATA[
    /// <VideoOSMessageBarWarningMedium MinWidth="280" MaxWidth="440" Title="This is the Warning Medium message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarWarningMedium.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Medium Warning message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ requires the user to take action." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list, No dismiss button." IconTextSupplierLowestContent="Recommendations are: Title is no longer than 100 characters including spaces (up to two lines) Content is no longer than 100 characters including spaces (up to three lines) Action items are no longer than 15 characters including spaces (up to one line)" />
    ///     </VideoOSMessageBarWarningMedium.IconTextSupplier>
    ///     <VideoOSMessageBarWarningMedium.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarWarningMedium.ActionList>
    /// </VideoOSMessageBarWarningMedium>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarWarningMedium : VideoOSMessageBarMediumBase
    {
        /// <summary>
        /// Runs once for this type before any instance exists, so the style key is in place before
        /// templates are applied.
        /// </summary>
        static VideoOSMessageBarWarningMedium()
        {
            // Makes WPF look up the style keyed by this type. Without it the bar shows the Medium
            // base style with no Warning styling. A matching theme style has to exist.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarWarningMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarWarningMedium)));

            // Starts theming even when this is the first control created. Because every sibling
            // control repeats the call, it must be idempotent.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarWarningMedium()
        {
        }
    }
}
