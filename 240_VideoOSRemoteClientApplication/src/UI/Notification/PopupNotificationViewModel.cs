/*
 * Wraps an INotification for display. It copies the timestamp, title, content and options command,
 * and keeps a formatted timestamp text that a weak time zone change listener refreshes. Closed
 * fires when either the source notification closes or CloseCommand runs.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
#nullable enable
namespace VideoOS.RemoteClient.Application.UI.Notification
{
  public sealed class PopupNotificationViewModel : 
    ViewModelBase,
    IWeakEventListener,
    INotification
  {
    private readonly ITimeZoneManager _timeZoneManager;
    private string _timestampText;

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event EventHandler Closed = (EventHandler) ((a, b) => { });

    public PopupNotificationViewModel(ITimeZoneManager timeZoneManager, INotification original)
    {
      this._timeZoneManager = timeZoneManager;
      // Registered as a weak listener, so the time zone manager does not keep this view model
      // alive.
      TimeZoneChangedManager.AddListener(this._timeZoneManager, (IWeakEventListener) this);
      this.TimeStamp = original.TimeStamp;
      this.Title = original.Title;
      // A missing options command becomes DelegateCommand.Empty, so bindings still get a command.
      this.OptionsCommand = original.OptionsCommand ?? DelegateCommand.Empty;
      this.Content = original.Content;
      this.UpdateTimeStampText();
      // The source's Closed is re-raised with this view model as sender, which lets the element
      // remove the matching list entry.
      original.Closed += (EventHandler) ((s, e) => this.Closed((object) this, EventArgs.Empty));
      this.CloseCommand = (ICommand) new DelegateCommand((Action<object>) (o => this.Closed((object) this, EventArgs.Empty)));
    }

    public DateTime TimeStamp { get; }

    public string Title { get; }

    public ICommand OptionsCommand { get; }

    public object? Content { get; }

    public ICommand CloseCommand { get; }

    public string TimestampText
    {
      get => this._timestampText;
      set => this.SetProperty<string>(ref this._timestampText, value, (Expression<Func<string>>) (() => this.TimestampText), nameof (TimestampText));
    }

    private void UpdateTimeStampText() => this.TimestampText = this._timeZoneManager.ConvertAndFormat("T", this.TimeStamp);

    bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
      // Events from any other manager are reported as not handled.
      if (!(managerType == typeof (TimeZoneChangedManager)))
        return false;
      this.UpdateTimeStampText();
      return true;
    }
  }
}
