using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes;

/// <summary>
/// Tile UI contract. Included is the include check box state, and IncludeViewItemToggledEvent is
/// raised when the user toggles it.
/// </summary>
public interface IContentHolderControlBase
{
    bool Hidden { get; set; }

    event EventHandler IncludeViewItemToggledEvent;

    bool Included { get; set; }

    bool IsIncludeCheckBoxEnabled { get; set; }

    /// <summary>
    /// Write only, so callers cannot read the visibility back from here.
    /// </summary>
    bool IsIncludeCheckBoxVisible { set; }

    bool IsToolbarCollapsed { get; set; }

    event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<bool>> MouseOverContentChanged;

    bool MouseOver { get; set; }

    event EventHandler TooltipClicked;

    bool ShowToolBar { get; set; }

    bool ToolBarEnabledByContentGrid { get; set; }

    bool UseGridSpacer { get; }

    /// <summary>
    /// Only adds to the collection
    /// the sliding will be taken care of in Skin or SkinFacade
    /// </summary>
    /// <param name="frameworkElement"></param>
    void AddSlideUpControl(FrameworkElement frameworkElement);

    void MouseEnterLeaveHandling();

    /// <summary>
    /// This method is assuming that when it is called, the ContentHolder Tooltip shall be updated, the method can also take care of the fact that the ContentHolder Tooltip might not be visible (IsVisible==false)
    /// </summary>
    /// <param name="tooltipKeyboardInput"></param>
    void NewKeyboardInputForContentHolderTooltip(string tooltipKeyboardInput);

    /// <summary>
    /// Only removes it from the the collection
    /// the sliding will be taken care of in Skin or SkinFacade
    /// </summary>
    /// <param name="frameworkElement"></param>
    void RemoveSlideUpControl(FrameworkElement frameworkElement);

    void SetContentHolderTooltipVisible(bool tooltipIsVisisble);

    void SetContentToolbarViewModel(ContentHolderToolbarViewModel _model);

    void SetShortcutIndex(string shortcutIndex);

    void ShowType(bool show);

    void ThemeCheckBox();

    void ThemeTooltip();

    /// <summary>
    /// Takes both a Windows Forms image and a WPF image, one for each UI technology.
    /// </summary>
    void TypeImage(Image imageForms, BitmapImage imageWpf);

    void Close();
    void Invalidate();
    void ShowErrorMessage(string errorMessage);
}
