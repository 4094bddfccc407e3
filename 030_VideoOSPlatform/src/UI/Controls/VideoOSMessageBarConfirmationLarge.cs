using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the large Confirmation message bar
    /// </summary>
    /// <remarks>
    /// This Large Confirmation message bar should be used as a confirmation the feature "[feature description]" was successful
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
    /// <![CDATA[<VideoOSMessageBarConfirmationLarge MinWidth="280" MaxWidth="640" Title="This is the Confirmation Large message bar" Content="The first item in the action list takes focus by default." DismissButtonEnabled="True" DismissCommand="{Binding SetDismissedCommand}">
    ///     <VideoOSMessageBarConfirmationLarge.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Large Confirmation message bar" IconTextSupplierContent="This message bar should be used as a confirmation the feature “[feature description]“ was successful." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Init text supplier for dismiss button container, Inline action list, Dismiss button with command support." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarConfirmationLarge.IconTextSupplier>
    ///     <VideoOSMessageBarConfirmationLarge.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarConfirmationLarge.ActionList>
    /// </VideoOSMessageBarConfirmationLarge>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarConfirmationLarge : VideoOSMessageBarLargeBase
    {
        /// <summary>
        /// Runs once per concrete type, before the first instance or static member is used, so
        /// every instance of this bar gets its look from the same default style setup.
        /// </summary>
        static VideoOSMessageBarConfirmationLarge()
        {
            // Without this override WPF would look up the default style of the base class, and
            // this bar would render with no Confirmation-specific look. The type is used as its
            // own style key, so the theme dictionary must hold a style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarConfirmationLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarConfirmationLarge)));

            // Theming is started here as well as in every sibling control, so the first control
            // that is used starts it, whichever one that is. Because each control calls it, the
            // call has to be idempotent.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarConfirmationLarge()
        {
        }
    }
}
