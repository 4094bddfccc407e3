/*
 * Stacks image viewer panels in one grid so they overlap. The active viewer is brought to the
 * front by z-index while the others stay loaded underneath.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Plugin.Carrousel.Wpf;

public partial class CarouselContentHolderWpf : ICarouselContentHolderControl
{
    public CarouselContentHolderWpf()
    {
        InitializeComponent();
    }

    public void AddImageViewerControl(IImageViewerControlWithOverlay imageViewer)
    {
        _mainGrid.Children.Add(imageViewer.WpfPanel);
    }

    public void SetActiveImageViewerControl(IImageViewerControlWithOverlay imageViewer)
    {
        // The active panel gets 1 and every other child gets 0, so one panel draws on top.
        Panel.SetZIndex(imageViewer.WpfPanel, 1);

        foreach (var child in _mainGrid.Children)
        {
            if (child != imageViewer.WpfPanel)
                Panel.SetZIndex((UIElement)child, 0);
        }
    }
}
