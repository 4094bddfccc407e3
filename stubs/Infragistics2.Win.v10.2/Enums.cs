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
        TabPageControl
    }

    public enum UIElementButtonStyle
    {
        Default,
        VisualStudio2005GradientHotTrack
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
}
