using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A representation of the medium Confirmation message bar
    /// </summary>
    /// <remarks>
    /// This Medium Confirmation message bar should be used as a confirmation the feature "[feature description]" was successful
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
    /// <![CDATA[<VideoOSMessageBarConfirmationMedium MinWidth="280" MaxWidth="440" Title="This is the Confirmation Medium message bar" Content="The first item in the action list takes focus by default.">
    ///     <VideoOSMessageBarConfirmationMedium.IconTextSupplier>
    ///         <UI:MessageBarIconTextSupplier IconTextSupplierTitle="Medium Confirmation message bar" IconTextSupplierContent="This message bar should be used as a confirmation the feature “[feature description]“ was successful." IconTextSupplierLowerContent="Supported features are: Die-on-focus-removal, fade-out after idle time, Init text supplier, Online action list, No dismiss button." IconTextSupplierLowestContent="Recommendations are: Title is no longer than 100 characters including spaces (up to two lines) Content is no longer than 100 characters including spaces (up to three lines) Action items are no longer than 15 characters including spaces (up to one line)" />
    ///     </VideoOSMessageBarConfirmationMedium.IconTextSupplier>
    ///     <VideoOSMessageBarConfirmationMedium.ActionList>
    ///         <Button Content="Button 1" Margin="0,0,5,0" />
    ///         <Button Content="Button 2" Margin="0,0,5,0" />
    ///         <Button Content="Button 3" Margin="0,0,5,0" />
    ///         <Button Content="Button 4" Margin="0,0,5,0" />
    ///     </VideoOSMessageBarConfirmationMedium.ActionList>
    /// </VideoOSMessageBarConfirmationMedium>]]>
    /// </code>
    /// </example>
    public sealed class VideoOSMessageBarConfirmationMedium : VideoOSMessageBarMediumBase
    {
        /// <summary>
        /// Runs once per concrete type, before the first instance is created, so every instance of
        /// this bar shares the same default style key.
        /// </summary>
        static VideoOSMessageBarConfirmationMedium()
        {
            // This keys the default style to this exact type. If it were removed, the bar would
            // fall back to the base style and lose its Confirmation colours and its Medium layout.
            // The theme dictionaries must define a style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMessageBarConfirmationMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSMessageBarConfirmationMedium)));

            // Every control in this set starts the theming system from its own static constructor,
            // so whichever one is used first brings the theme resources in. Calling it a second
            // time has to be harmless.
            ThemeManager.InitializeThemingSystem();
        }

        /// <inheritdoc />
        public VideoOSMessageBarConfirmationMedium()
        {
        }
    }
}
