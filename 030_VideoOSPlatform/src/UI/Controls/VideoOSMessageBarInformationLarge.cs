using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the large Information message bar
    /// </summary>
    /// <remarks>
    /// This Large Information message bar should be used as a notification the feature "[feature description]" has relevant information
    /// Supported features:
    /// Die-on-focus-removal and fade-out after idle time
    /// IconTextSupplierProperty copyable text supplier for icon-based tool tip
    /// Inline action list
    /// Dismiss button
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
    /// <VideoOSMessageBarInformationLarge MinWidth="280" MaxWidth="640" Title="This is the Information Large message bar" Content="The first item in the action list takes focus by default." DismissButtonEnabled="True" DismissCommand="{Binding SetDismissedCommand}">
    ///     <VideoOSMessageBarInformationLarge.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Large Information message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ has relevant information." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Init text supplier for dismiss button container, Inline action list, Dismiss button with command support." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarInformationLarge.IconTextSupplier>
    ///     <VideoOSMessageBarInformationLarge.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarInformationLarge.ActionList>
    /// </VideoOSMessageBarInformationLarge>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarInformationLarge : VideoOSMessageBarLargeBase
    {
        /// <summary>
        /// Runs once per type, before the first instance is used, so every Information Large bar
        /// shares the same style setup.
        /// </summary>
        static VideoOSMessageBarInformationLarge()
        {
            // Makes default style lookup use this type as its key. If it were removed, the bar
            // would render with the Large base style instead of the Information style. The theme
            // dictionaries must contain a style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarInformationLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarInformationLarge)));

            // Every control repeats this call, so the theme resources load whichever control is
            // created first. A second call must have no effect.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarInformationLarge()
        {
        }
    }
}
