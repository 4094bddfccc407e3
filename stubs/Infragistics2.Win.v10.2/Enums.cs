// Stand-in for Infragistics.Win's style enumerations that designer code sets.
namespace Infragistics.Win
{
    public enum DropDownStyle
    {
        Default,
        DropDown,
        DropDownList
    }

    public enum HAlign
    {
        Default,
        Left,
        Center,
        Right
    }

    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        TabPageControl,
        Dotted,
        Raised,
        RaisedFlat,
        Rounded1,
        Rounded4Fixed,
        Etched
    }

    public enum VAlign
    {
        Default,
        Top,
        Middle,
        Bottom
    }

    public enum UIElementButtonStyle
    {
        Default,
        VisualStudio2005GradientHotTrack,
        FlatBorderless,
        Borderless,
        Office2007RibbonTab
    }
}

namespace Infragistics.Win.UltraWinTabs
{
    /// <summary>Which scroll buttons a tab row shows.</summary>
    public enum TabScrollButtons
    {
        Default,
        None
    }

    /// <summary>The side of its control where the tab row stands, and where the row starts.</summary>
    public enum TabOrientation
    {
        Default,
        TopLeft,
        BottomLeft,
        LeftTop,
        RightTop
    }
}

namespace Infragistics.Win
{
    /// <summary>A setting that is on, off, or taken from the level above.</summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}

namespace Infragistics.Win
{
    /// <summary>How an editor completes the text that is typed from its list.</summary>
    public enum AutoCompleteMode
    {
        Default,
        None,
        Append,
        Suggest,
        SuggestAppend
    }

    /// <summary>How column headers are drawn.</summary>
    public enum HeaderStyle
    {
        Default,
        Standard,
        XPThemed,
        WindowsXPCommand
    }

    /// <summary>How a text that does not fit is cut.</summary>
    public enum TextTrimming
    {
        Default,
        None,
        Character,
        Word,
        EllipsisCharacter,
        EllipsisWord
    }
}

namespace Infragistics.Win
{
    /// <summary>When an editor shows its buttons.</summary>
    public enum ButtonDisplayStyle
    {
        Always,
        Never,
        OnMouseEnter,
        OnMouseEnterOrFocus,
        OnFocus
    }
}

namespace Infragistics.Win
{
    public enum Alpha
    {
        Default,
        Opaque,
        Transparent,
        UseAlphaLevel
    }

    /// <summary>How a background runs from BackColor to BackColor2.</summary>
    public enum GradientStyle
    {
        Default,
        None,
        Vertical,
        Horizontal,
        DiagonalForward,
        VerticalReverse
    }

    /// <summary>What area a gradient background spans.</summary>
    public enum GradientAlignment
    {
        Default,
        Element,
        Client,
        Form
    }

    /// <summary>The order of a value list's items.</summary>
    public enum ValueListSortStyle
    {
        None,
        Ascending,
        Descending
    }
}
