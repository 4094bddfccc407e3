using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the medium Error message bar
    /// </summary>
    /// <remarks>
    /// This Medium Error message bar should be used as a notification the feature "[feature description]" failed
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
    /// <![CDATA[<VideoOSMessageBarErrorMedium MinWidth="280" MaxWidth="440" Title="This is the Error Medium message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarErrorMedium.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Medium Error message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ failed." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list, No dismiss button." IconTextSupplierLowestContent="Recommendations are: Title is no longer than 100 characters including spaces (up to two lines) Content is no longer than 100 characters including spaces (up to three lines) Action items are no longer than 15 characters including spaces (up to one line)" />
    ///     </VideoOSMessageBarErrorMedium.IconTextSupplier>
    ///     <VideoOSMessageBarErrorMedium.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarErrorMedium.ActionList>
    /// </VideoOSMessageBarErrorMedium>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarErrorMedium : VideoOSMessageBarMediumBase
    {
        /// <summary>
        /// Runs once for this type, before the first instance, so the default style key is in place
        /// before any template is applied.
        /// </summary>
        static VideoOSMessageBarErrorMedium()
        {
            // Keys the default style to this type. If the override were removed, the bar would
            // render with the Medium base style and lose its Error look. A matching style has to
            // exist in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarErrorMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarErrorMedium)));

            // Starts theming from here too, so the bar is themed even when it is the first control
            // created. All sibling controls make this call, so it must tolerate being repeated.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarErrorMedium()
        {
        }
    }
}
