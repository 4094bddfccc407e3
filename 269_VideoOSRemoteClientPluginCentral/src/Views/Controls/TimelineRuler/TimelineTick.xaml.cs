/*
 * Shows a tick's time and date in two text blocks, formatted through a time zone manager resolved
 * at construction. Both a change to TickDateTime and the manager's TimeZoneChanged event re-render
 * the texts through UpdateDateAndTime. Dispose removes the event subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.TimelineRuler
{
  /// <inheritdoc />
  public partial class TimelineTick : UserControl, IDisposable
  {
    public static readonly DependencyProperty MarkerAlignmentProperty = DependencyProperty.Register(nameof(MarkerAlignment), typeof(HorizontalAlignment), typeof(TimelineTick), new UIPropertyMetadata(HorizontalAlignment.Center));
    /// <summary>
    /// The callback runs only when the value actually changes. The texts therefore stay unset until
    /// TickDateTime first gets a value other than DateTime.MinValue.
    /// </summary>
    public static readonly DependencyProperty TickDateTimeProperty = DependencyProperty.Register(nameof(TickDateTime), typeof(DateTime), typeof(TimelineTick), new PropertyMetadata(DateTime.MinValue, PropertyChangedCallback));
    private readonly ITimeZoneManager _timeZoneManager;
    private bool _disposed;

    private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is TimelineTick tick)
      {
        string propertyName = e.Property.Name;

        // Switches on the property name so one static callback could serve more properties; only
        // TickDateTime is handled now.
        switch (propertyName)
        {
          case nameof(TickDateTime):
            tick.UpdateDateAndTime(tick, (DateTime)e.NewValue);
            break;
        }
      }
    }

    /// <inheritdoc />
    public HorizontalAlignment MarkerAlignment
    {
      get => (HorizontalAlignment)GetValue(MarkerAlignmentProperty);
      set => SetValue(MarkerAlignmentProperty, value);
    }

    /// <inheritdoc />
    public DateTime TickDateTime
    {
      get => (DateTime)GetValue(TickDateTimeProperty);
      set => SetValue(TickDateTimeProperty, value);
    }

    /// <inheritdoc />
    public TimelineTick()
    {
      InitializeComponent();
      _timeZoneManager = ResolveTimeZoneManager();
      // The manager's event holds a reference to this tick until Dispose unsubscribes it.
      _timeZoneManager.TimeZoneChanged += TimeZoneManagerOnTimeZoneChanged;
    }

    private void TimeZoneManagerOnTimeZoneChanged(object sender, EventArgs e)
    {
      // Re-formats the current value so the shown time follows the new time zone.
      UpdateDateAndTime(this, TickDateTime);
    }

    private ITimeZoneManager ResolveTimeZoneManager()
    {
      return NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);
    }

    private void UpdateDateAndTime(TimelineTick tick, DateTime dateTime)
    {
      // The texts are written to the passed tick but formatted with this instance's manager. Both
      // callers pass the same instance, so they match.
      tick.TbTime.Text = _timeZoneManager.ConvertAndFormat("T", dateTime);
      tick.TbDate.Text = _timeZoneManager.ConvertAndFormat("d", dateTime);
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
      if (_disposed || !disposing)
      {
        return;
      }

      _disposed = true;
      // Runs once; the _disposed flag stops a second unsubscribe.
      _timeZoneManager.TimeZoneChanged -= TimeZoneManagerOnTimeZoneChanged;
    }
  }
}
