/*
 * Hosts a smart map control and keeps it on the currently focused search result, outlining that
 * result's item. The map control is created once, on load, from the factory. Its five display
 * options live in plain fields and are copied onto it whenever one changes and once it exists.
 * Load, visibility changes, the map's MapInitialized event and focus changes all go through
 * UpdateFocusedSearchResult. That method does nothing until the map is initialized and visible,
 * and nothing after disposal. Dispose sets a flag that stops pending updates, then unhooks and
 * disposes the map control.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SmartMap
{
  /// <inheritdoc cref="IDisposable" />
  public partial class SmartMapPreview : IDisposable
  {
    /// <summary>
    /// One shared outline list, with a single semi-transparent entry, applied to whichever item is
    /// focused.
    /// </summary>
    private static readonly List<ItemOutline> FocusedItemOutlines = new List<ItemOutline>
    {
      new ItemOutline(10, Color.FromArgb(0x98, 0x4A, 0xA8, 0xFF)),
    };

    public static readonly DependencyProperty SmartMapControlFactoryProperty = DependencyProperty.Register(nameof(SmartMapControlFactory), typeof(ISmartMapControlFactory), typeof(SmartMapPreview), new PropertyMetadata(null));
    public static readonly DependencyProperty WorkroomProperty = DependencyProperty.Register(nameof(Workroom), typeof(IWorkroom), typeof(SmartMapPreview), new PropertyMetadata(null));
    /// <summary>
    /// The callback passes both new and old values on; the `as` casts give null for a cleared
    /// value.
    /// </summary>
    public static readonly DependencyProperty FocusedSearchResultProperty = DependencyProperty.Register(nameof(FocusedSearchResult), typeof(ISearchResultDataWrapper), typeof(SmartMapPreview), new PropertyMetadata(null, (o, args) =>
    {
      ((SmartMapPreview)o).FocusedSearchResultChanged(args.NewValue as ISearchResultDataWrapper, args.OldValue as ISearchResultDataWrapper);
    }));

    /// <summary>
    /// Defaults: location selection, back and home buttons shown; re-center button and
    /// recenter-on-navigation off. These reach the map only through MapPropertiesUpdated.
    /// </summary>
    private bool __isLocationSelectionVisible = true;
    private bool __isBackButtonVisible = true;
    private bool __isHomeButtonVisible = true;
    private bool __isReCenterButtonVisible = false;
    private bool __shouldRecenterOnNavigation = false;

    [CanBeNull]
    private ISmartMapControl _smartMapControl;

    /// <summary>
    /// Set only by the MapInitialized handler; until then every focus update is skipped.
    /// </summary>
    private bool _mapInitialized;
    private bool _disposed;

    /// <inheritdoc />
    public ISmartMapControlFactory SmartMapControlFactory
    {
      get => (ISmartMapControlFactory)GetValue(SmartMapControlFactoryProperty);
      set => SetValue(SmartMapControlFactoryProperty, value);
    }

    /// <inheritdoc />
    public IWorkroom Workroom
    {
      get => (IWorkroom)GetValue(WorkroomProperty);
      set => SetValue(WorkroomProperty, value);
    }

    /// <inheritdoc />
    public ISearchResultDataWrapper FocusedSearchResult
    {
      get => (ISearchResultDataWrapper)GetValue(FocusedSearchResultProperty);
      set => SetValue(FocusedSearchResultProperty, value);
    }

    /// <inheritdoc />
    public bool IsLocationSelectionVisible
    {
      get => __isLocationSelectionVisible;
      set
      {
        __isLocationSelectionVisible = value;
        // Setting any one option pushes all five; this does nothing before the map control exists.
        MapPropertiesUpdated();
      }
    }

    /// <inheritdoc />
    public bool IsBackButtonVisible 
    { 
      get => __isBackButtonVisible; 
      set
      {
        __isBackButtonVisible = value;
        MapPropertiesUpdated();
      }
    }

    /// <inheritdoc />
    public bool IsHomeButtonVisible 
    { 
      get => __isHomeButtonVisible; 
      set
      {
        __isHomeButtonVisible = value;
        MapPropertiesUpdated();
      }
    }

    /// <inheritdoc />
    public bool IsReCenterButtonVisible 
    { 
      get => __isReCenterButtonVisible; 
      set
      {
        __isReCenterButtonVisible = value;
        MapPropertiesUpdated();
      }
    }

    /// <inheritdoc />
    public bool ShouldRecenterOnNavigation 
    { 
      get => __shouldRecenterOnNavigation; 
      set
      {
        __shouldRecenterOnNavigation = value;
        MapPropertiesUpdated();
      }
    }

    /// <inheritdoc />
    public SmartMapPreview()
    {
      InitializeComponent();
    }

    private async void SmartMapPreview_OnLoaded(object sender, RoutedEventArgs e)
    {
      // The null check stops a second Loaded from creating another map. If there is no factory or
      // CanCreate is false, the preview stays empty.
      if (_smartMapControl is null && SmartMapControlFactory is { CanCreate: true })
      {
        _smartMapControl = SmartMapControlFactory.Create(Workroom);

        _smartMapControl.MapInitialized += SmartMapControlOnMapInitialized;

        MapContainer.Content = _smartMapControl.UserControl;

        MapPropertiesUpdated();
        // This returns early unless MapInitialized has already fired; otherwise the first real
        // navigation comes from that handler.
        await UpdateFocusedSearchResult(FocusedSearchResult, null);
      }
    }

    private async void SmartMapPreview_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Updates made while hidden are skipped, so the focus is re-applied when the control becomes
      // visible; on becoming hidden this returns early.
      await UpdateFocusedSearchResult(FocusedSearchResult, null);
    }

    private async void SmartMapControlOnMapInitialized(object sender, EventArgs e)
    {
      // The flag is set before the update so the guard in UpdateFocusedSearchResult lets it
      // through.
      _mapInitialized = true;
      await UpdateFocusedSearchResult(FocusedSearchResult, null);
    }

    private void MapPropertiesUpdated()
    {
      if (_smartMapControl is null)
      {
        return;
      }
      
      _smartMapControl.IsLocationSelectionVisible = IsLocationSelectionVisible;
      _smartMapControl.IsBackButtonVisible = IsBackButtonVisible;
      _smartMapControl.IsHomeButtonVisible = IsHomeButtonVisible;
      _smartMapControl.IsReCenterButtonVisible = IsReCenterButtonVisible;
      _smartMapControl.ShouldRecenterOnNavigation = ShouldRecenterOnNavigation;
      
    }

    private async void FocusedSearchResultChanged(ISearchResultDataWrapper focusedSearchResult, ISearchResultDataWrapper oldFocusedSearchResult)
    {
      await UpdateFocusedSearchResult(focusedSearchResult, oldFocusedSearchResult);
    }

    private async Task UpdateFocusedSearchResult(ISearchResultDataWrapper focusedSearchResult, ISearchResultDataWrapper oldFocusedSearchResult)
    {
      if (_disposed || !_mapInitialized || _smartMapControl is null || !IsVisible)
      {
        return;
      }
      
      // Outlines and the error text are reset on every run so nothing from the previous focus
      // remains.
      _smartMapControl.ClearAllItemOutlines();
      ErrorText.Visibility = Visibility.Hidden;

      if (focusedSearchResult is not null)
      {
        // setting a new mapkey will reset the layers, save the current layers before setting the map key
        var originalLayerFeatures = _smartMapControl.GetFeatures(focusedSearchResult.Item.FQID.Kind);

        // While this awaits, the focus may change again or the control may be disposed.
        var navigateAndSelect = await _smartMapControl.NavigateAndSelectAsync(focusedSearchResult.Item.FQID);
        // If a newer result was focused meanwhile, this older run stops here. That keeps it from
        // overwriting the newer run's error text, layers and outline. The check compares
        // references, not contents.
        if (_disposed || !ReferenceEquals(focusedSearchResult, FocusedSearchResult))
        {
          return;
        }
        // On failure the map goes home and the error shows, but layers are still restored and the
        // item is still outlined.
        if (!navigateAndSelect)
        {
          _smartMapControl.NavigateToHome();
          ErrorText.Visibility = Visibility.Visible;
        }

        // restore the layers from before
        _smartMapControl.SetFeatures(focusedSearchResult.Item.FQID.Kind, originalLayerFeatures);

        _smartMapControl.SetItemOutlines(focusedSearchResult.Item.FQID, FocusedItemOutlines);
      }
      else
      {
        // With no focused result, the map goes home and no outline is drawn, since outlines were
        // cleared above.
        _smartMapControl.NavigateToHome();
      }
    }

    /// <inheritdoc />
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls do nothing, and the finalizer path (disposing false) releases nothing.
      if (_disposed || !disposing)
      {
        return;
      }

      // Set first so that any update resuming after its await sees it and stops.
      _disposed = true;

      if (_smartMapControl is not null)
      {
        // Unhooked before disposal so the map cannot start another update through this control.
        _smartMapControl.MapInitialized -= SmartMapControlOnMapInitialized;

        _smartMapControl?.Dispose();
      }
    }
  }
}
