using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the large Error message bar
    /// </summary>
    /// <remarks>
    /// This Large Error message bar should be used as a notification the feature "[feature description]" failed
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
    /// <![CDATA[<VideoOSMessageBarErrorLarge MinWidth="280" MaxWidth="640" Title="This is the Error Large message bar" Content="The first item in the action list takes focus by default." DismissButtonEnabled="True" DismissCommand="{Binding SetDismissedCommand}">
    ///     <VideoOSMessageBarErrorLarge.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Large Error message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ failed." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Init text supplier for dismiss button container, Inline action list, Dismiss button with command support." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarErrorLarge.IconTextSupplier>
    ///     <VideoOSMessageBarErrorLarge.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarErrorLarge.ActionList>
    /// </VideoOSMessageBarErrorLarge>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarErrorLarge : VideoOSMessageBarLargeBase
    {
        /// <summary>
        /// Runs once per type before the first use, so all Error Large instances share the default
        /// style key that is set here.
        /// </summary>
        static VideoOSMessageBarErrorLarge()
        {
            // Makes WPF look up a style keyed by this exact type. Without it the bar inherits the
            // base style and shows no Error styling. The theme dictionaries must provide that
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarErrorLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarErrorLarge)));

            // Each themed control starts theming from its own static constructor, so the order in
            // which controls are first used does not matter. Repeated calls must have no further
            // effect.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarErrorLarge()
        {
        }
    }
}
