using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the medium Information message bar
    /// </summary>
    /// <remarks>
    /// This Medium Information message bar should be used as a notification the feature "[feature description]" has relevant information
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
    /// <VideoOSMessageBarInformationMedium MinWidth="280" MaxWidth="440" Title="This is the Information Medium message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarInformationMedium.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Medium Information message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ has relevant information." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list, No dismiss button." IconTextSupplierLowestContent="Recommendations are: Title is no longer than 100 characters including spaces (up to two lines) Content is no longer than 100 characters including spaces (up to three lines) Action items are no longer than 15 characters including spaces (up to one line)" />
    ///     </VideoOSMessageBarInformationMedium.IconTextSupplier>
    ///     <VideoOSMessageBarInformationMedium.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarInformationMedium.ActionList>
    /// </VideoOSMessageBarInformationMedium>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarInformationMedium : VideoOSMessageBarMediumBase
    {
        /// <summary>
        /// Runs once for this type before any instance exists, so the style key is set before the
        /// first template lookup.
        /// </summary>
        static VideoOSMessageBarInformationMedium()
        {
            // Keys the default style to this concrete type. Without it the Medium base style would
            // apply and the Information colours would be lost. The theme needs a style keyed by
            // this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarInformationMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarInformationMedium)));

            // Starts theming here as well, so the bar is themed even if it is the first control
            // the application uses. The call is repeated by every sibling control and must be
            // idempotent.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarInformationMedium()
        {
        }
    }
}
