/*
 * Collects incoming notifications in an observable list and shows them in one
 * PopupNotificationWindow. The window is created on the first addition and closed when the list
 * empties or the user logs out. The constructor registers this element as the controller behind
 * NotificationControllerProxy, and AddNotification wraps each notification in a
 * PopupNotificationViewModel on the UI thread. The window uses this element as its DataContext.
 * Closing the window clears the list, and closing a view model removes it from the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
#nullable enable
namespace VideoOS.RemoteClient.Application.UI.Notification
{
  public class PopupNotificationElement : FrameworkElement, INotificationController
  {
    /// <summary>
    /// Reuses Popup.IsOpen as the owner property. It is set true when the window is created and
    /// false when the window starts closing.
    /// </summary>
    public static readonly DependencyProperty IsOpenProperty = System.Windows.Controls.Primitives.Popup.IsOpenProperty.AddOwner(typeof (PopupNotificationElement));
    /// <summary>
    /// Null while no window is shown. It is reset in the window's Closing handler.
    /// </summary>
    private PopupNotificationWindow _notificationWindow;
    private readonly ObservableCollection<PopupNotificationViewModel> _notificationList;
    private readonly ICommand _closeOlderThanFiveCommand;
    private readonly ITimeZoneManager _timeZoneManager;

    public PopupNotificationElement()
    {
      this._notificationList = new ObservableCollection<PopupNotificationViewModel>();
      this._closeOlderThanFiveCommand = (ICommand) new DelegateCommand((Action<object>) (o => this.CloseOlderThanFive()));
      this._timeZoneManager = NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);
      NotificationControllerProxy notificationControllerProxy = NotRecommendedIoCUtils.ResolveDependency<NotificationControllerProxy>(true);
      // Without a registered proxy, nothing routes notifications to this element through the
      // proxy.
      if (notificationControllerProxy != null)
        notificationControllerProxy.Controller = (INotificationController) this;
      this.Loaded += new RoutedEventHandler(this.PopupNotificationElement_Loaded);
      this.Unloaded += new RoutedEventHandler(this.PopupNotificationElement_Unloaded);
    }

    public ObservableCollection<PopupNotificationViewModel> NotificationList => this._notificationList;

    public ICommand CloseOlderThanFiveCommand => this._closeOlderThanFiveCommand;

    private void PopupNotificationElement_Loaded(object sender, RoutedEventArgs e)
    {
      // Attached on Loaded and detached on Unloaded, so the list drives the window only while the
      // element is loaded.
      this._notificationList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.notificationList_CollectionChanged);
      Application.ControllerManager.ApplicationController.LoginStateChangedEvent += new LoginStateChangedEventHandler(this.ApplicationController_LoginStateChangedEvent);
    }

    public bool IsOpen
    {
      get => (bool) this.GetValue(PopupNotificationElement.IsOpenProperty);
      set => this.SetValue(PopupNotificationElement.IsOpenProperty, (object) value);
    }

    public void AddNotification(INotification notificationObject)
    {
      // Marshalled to the element's dispatcher. Notifications that arrive while logged out are
      // dropped.
      this.Dispatcher.BeginInvokeOrCall((Action) (() =>
      {
        if (!Application.ControllerManager.ApplicationController.LoggedIn)
          return;
        PopupNotificationViewModel notificationViewModel = new PopupNotificationViewModel(this._timeZoneManager, notificationObject);
        // The view model raises Closed from its close command or when the source notification
        // closes. Removing it from the list can close the window.
        notificationViewModel.Closed += (EventHandler) ((s, e) => this._notificationList.Remove(notificationViewModel));
        this._notificationList.Add(notificationViewModel);
      }));
    }

    private void ApplicationController_LoginStateChangedEvent(
      object sender,
      LoginStateChangedEventArgs e)
    {
      if (e.LoggedIn)
        return;
      this.CloseWindow();
    }

    private void PopupNotificationElement_Unloaded(object sender, RoutedEventArgs e)
    {
      this._notificationList.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.notificationList_CollectionChanged);
      Application.ControllerManager.ApplicationController.LoginStateChangedEvent -= new LoginStateChangedEventHandler(this.ApplicationController_LoginStateChangedEvent);
    }

    private void CloseWindow()
    {
      if (this._notificationWindow == null)
        return;
      this._notificationWindow.Close();
    }

    private void notificationList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (!this.IsLoaded)
        return;
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        // Only an addition made while no window exists creates one. Later additions only flash a
        // minimized window.
        if (this._notificationWindow == null)
        {
          this._notificationWindow = new PopupNotificationWindow();
          this._notificationWindow.DataContext = (object) this;
          this._notificationWindow.Closing += new CancelEventHandler(this._notificationWindow_Closing);
          Application.ControllerManager.ThemeController.AddWpfControl((Window) this._notificationWindow, true);
          DispatcherExtension.BeginInvoke(this.Dispatcher, (Action) (() => this._notificationWindow.Show()));
          this.SetCurrentValue(PopupNotificationElement.IsOpenProperty, (object) true);
        }
        else if (this._notificationWindow.WindowState == WindowState.Minimized)
          this._notificationWindow.Flash();
      }
      // Runs for every action, so removing the last item closes the window, and that close
      // triggers the Closing handler below.
      if (this._notificationList.Count != 0 || this._notificationWindow == null)
        return;
      this._notificationWindow.Close();
    }

    private void _notificationWindow_Closing(
      object sender,
      System.ComponentModel.CancelEventArgs e)
    {
      this.SetCurrentValue(PopupNotificationElement.IsOpenProperty, (object) false);
      this._notificationWindow.Closing -= new CancelEventHandler(this._notificationWindow_Closing);
      this._notificationWindow = (PopupNotificationWindow) null;
      // Any way the window closes discards the remaining notifications. The window field is
      // already null, so the Reset caused by Clear does not close it again.
      if (this._notificationList.Count <= 0)
        return;
      this._notificationList.Clear();
    }

    private void CloseOlderThanFive()
    {
      DateTime utcNow = DateTime.UtcNow;
      // Walks backwards so RemoveAt does not shift items not yet visited. Example: at 12:10 UTC an
      // item stamped 12:04 is removed and one stamped 12:06 stays.
      for (int index = this._notificationList.Count - 1; index >= 0; --index)
      {
        if (utcNow - this._notificationList[index].TimeStamp > TimeSpan.FromMinutes(5.0))
          this._notificationList.RemoveAt(index);
      }
    }
  }
}
