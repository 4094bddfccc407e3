using System.Diagnostics.CodeAnalysis;
using System.Windows;

// WARNING: There is almost always no need to edit this file, and doing so will almost always result in incompatibilities between
//          old versions of your plugin and new versions of MeltaLio Smart Client

namespace VideoOS.Platform.Search.FilterConfigurations
{
    /// <summary>
    /// Describes extra requirements for how and where the edit control for a filter needs to be displayed.
    /// </summary>
    /// <remarks>
    /// The points below are to give some context for when the modes are applicable.
    /// The modes are / will be applied unconditionally, and must therefore not have any externally visible side-effects,
    /// so we cannot make it dependent on things like which window contains the control.
    /// If the implementation of your control already has a fixed width, you don't need this setting, as that behavior is that of the "FixedWidth" mode.
    /// If the implementation of your control already stretches to the size of its parent, you don't need this setting, as that behavior is that of the "SnapToParentWidth" mode.
    /// If your control doesn't have a fixed way of determining its size *and* you don't need [some of the] MeltaLio Smart Client(s) to operate in "mini-mode", we suggest that you use the "None" option and use standard WinForms/WPF layouting to specify your size requirements.
    /// </remarks>
    public enum EditControlDisplayMode
    {
        /// <summary>
        /// No additional layout requirements. Use the DesiredLayoutSize property of WPF to determine/influence the size.
        /// </summary>
        None,

        /// <summary>
        /// The width of the control will be fixed and independent from its parent (except in cases where the parent window/popup becomes too small)
        /// </summary>
        FixedWidth,

        /// <summary>
        /// The width of the control will synchronize with its parents width (this will include scaling down to accommodate for the width of the parents icon and stuff)
        /// </summary>
        SnapToParentWidth,

        /// <summary>
        /// Same as FixedWidth, but additional requirements are applied if the size of the popup is limited
        /// </summary>
        InPopupFixedWidth,

        /// <summary>
        /// Same as SnapToParentWidth, but additional requirements are applied if the size of the popup is limited
        /// </summary>
        InPopupSnapToParentWidth,

        /// <summary>
        /// The control is displayed in its own dialog. It will be provided with the full dialog width with maybe a small margin and depending on the window tells the height that is should have.
        /// Additionally the control has a "TitleContent" that will be displayed in the main window header with a (perhaps) convenient title and associated data.
        /// A good example of where this mode is appropriate is text filters with lots of different options that will not have a neat fixed/stretchable width.
        /// Does not apply to the mobile clients.
        /// </summary>
        InDialog,

        OnScopeChangeOrShow,

        Both,

        /// <summary>
        /// The selection is shown as text.
        /// </summary>
        Text,

        /// <summary>
        /// Only the edit control's content is shown, without a header
        /// </summary>
        OnlyContent,

        // Modes of another version that the centralized search (269) checks and remaps; no filter of this version sets them.
        Advanced,
        Requested,
        Basic,
        Default,
        DropDown,
        Control,
        TogglableControl,
        InlineSelect,
        InlineMultiSelect,
        FixedSizeExtended,
        invertInline
    }
}
