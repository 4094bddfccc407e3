using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the large Warning message bar
    /// </summary>
    /// <remarks>
    /// This Large Warning message bar should be used as a notification the feature "[feature description]" requires the user to take action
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
    /// <![CDATA[<VideoOSMessageBarWarningLarge MinWidth="280" MaxWidth="640" Title="This is the Warning Large message bar" Content="The first item in the action list takes focus by default." DismissButtonEnabled="True" DismissCommand="{Binding SetDismissedCommand}">
    ///     <VideoOSMessageBarWarningLarge.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Large Warning message bar" IconTextSupplierContent="This message bar should be used as a notification the feature “[feature description]“ requires the user to take action." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Init text supplier for dismiss button container, Inline action list, Dismiss button with command support." IconTextSupplierLowestContent="" />
    ///     </VideoOSMessageBarWarningLarge.IconTextSupplier>
    ///     <VideoOSMessageBarWarningLarge.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarWarningLarge.ActionList>
    /// </VideoOSMessageBarWarningLarge>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarWarningLarge : VideoOSMessageBarLargeBase
    {
        /// <summary>
        /// Runs once per type, before the first use, so every Warning Large bar shares the style
        /// key set here.
        /// </summary>
        static VideoOSMessageBarWarningLarge()
        {
            // Keys the default style to this exact type. If it were removed, the Large base style
            // would apply and the Warning look would be lost. The theme must provide a style keyed
            // by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarWarningLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarWarningLarge)));

            // Each themed control starts theming itself, so it does not matter which control is
            // used first. The call must be safe to repeat.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarWarningLarge()
        {
        }
    }
}
