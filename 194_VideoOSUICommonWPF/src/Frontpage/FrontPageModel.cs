using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  /// <summary>
  /// The FrontPageModel class handles frontpage
  /// </summary>
  public class FrontPageModel : INotifyPropertyChanged
  {
    private FrontPageWindow _frontPageWindow;
    private Visibility _progressbarVisibility = Visibility.Hidden;
    private Visibility _poweredByCalbeviaVisibility = Visibility.Collapsed;
    private bool _fadeEnabled = true;
    private string _buildNumber;
    private string _title;
    private ImageSource _backgroundImage;
    private ImageSource _productImage;
    private Visibility _closeXButtonVisibility;
    private StatusMessageType _statusMessageType;
    private string _message;
    private double _progress;
    private bool _isStatusMessageTooltipEnabled;
    private ResourceDictionary _themeDictionary;

    /// <summary>
    /// Constructor
    /// </summary>
    public FrontPageModel()
    {
      // The default command lets the close button work from the start; EnableUserClosing recreates
      // the same command.
      CloseCommand = new DelegateCommand(_ => Shutdown());

      // Built-in placeholder images are shown until the caller supplies its own.
      BackgroundImage = Util.LoadImage("Frontpage.resources.DesignTimeLoginBackground.png");
      ProductImage = Util.LoadImage("Frontpage.resources.DesignTimeLoginProductName.png");
    }

    /// <summary>
    /// Theme dictionary set by the Client or mobile application only. No one else should use this. (DRARIVEL-39999)
    /// </summary>
    public ResourceDictionary ThemeDictionary
    {
      get => _themeDictionary;
      set => _themeDictionary = value;

    }

    /// <summary>
    /// Direction of language. Set by the Client or mobile application only. No one else should use this. (DRARIVEL-39999)
    /// </summary>
    public string LangDir { get; set; }

    /// <summary>
    /// Used by Client or mobile applications only.
    /// Set to false to disable fade-in effect when opening the window.
    /// Window can be opened before the effect is completed by calling Close().
    /// Closing cannot be interrupted.
    /// Default true.
    /// </summary>
    public bool FadeEnabled
    {
      get => _fadeEnabled;
      set => _fadeEnabled = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public event EventHandler<HelpRequestedEventArgs> HelpRequestEvent;
    public event EventHandler CloseEvent;

    /// <summary>
    /// Specifies the way to close and shut down the current login.
    /// Set value to null to block the use of the UI button.
    /// Close() can always be used from code (DRARIVEL-40048).
    /// Default: Is set on construction so the UI button can be used.
    /// 
    /// This can also be controlled using DisableUserClosing() and EnableUserClosing().
    /// </summary>
    public ICommand CloseCommand
    {
      get => _closeCommand;
      set
      {
        _closeCommand = value;
        FirePropertyChanged("CloseCommand");
      }
    }
    private ICommand _closeCommand;

    public ImageSource BackgroundImage
    {
      get
      {
        return _backgroundImage;
      }
      set
      {
        // Reference comparison, so assigning the same image again raises no change notification.
        if (_backgroundImage != value)
        {
          _backgroundImage = value;
          FirePropertyChanged("BackgroundImage");
        }
      }
    }

    public ImageSource ProductImage
    {
      get
      {
        return _productImage;
      }
      set
      {
        if (_productImage != value)
        {
          _productImage = value;
          FirePropertyChanged("ProductImage");
        }
      }
    }

    public string BuildNumber
    {
      get
      {
        return _buildNumber;
      }
      set
      {
        if (_buildNumber != value)
        {
          _buildNumber = value;
          FirePropertyChanged("BuildNumber");
        }
      }
    }

    /// <summary>
    /// The build details that go with the build number, as text for the clipboard.
    /// </summary>
    public string BuildInfoClipboardText { get; set; }

    public string Title
    {
      get
      {
        return _title;
      }
      set
      {
        if (_title != value)
        {
          _title = value;
          FirePropertyChanged("Title");
        }
      }
    }

    /// <summary>
    /// The Sub ViewModel that will be shown below the Product Name header ImageSource.
    /// </summary>
    public ISubViewModel SubViewModel
    {
      get
      {
        return _subViewModel;
      }
      set
      {
        if (_subViewModel != value)
        {
          if (_subViewModel != null)
          {
            _subViewModel.CloseRequested -= _subViewModel_Closed;
            _subViewModel.StatusChanged -= _subViewModel_StatusChanged;
          }
          _subViewModel = value;
          // The new value is subscribed only when it is not null.
          if (_subViewModel != null)
          {
            _subViewModel.CloseRequested += _subViewModel_Closed;
            _subViewModel.StatusChanged += _subViewModel_StatusChanged;

            // Visibility is copied once when the view model is assigned; later changes on the view
            // model are not tracked.
            ProgressbarVisibility = SubViewModel.ProgressbarVisible
              ? Visibility.Visible
              : Visibility.Hidden;
            PoweredByCalbeviaVisibility =  SubViewModel.PoweredByCalbeviaVisible
              ? Visibility.Visible
              : Visibility.Collapsed;
          }

          FirePropertyChanged("SubViewModel");
        }
      }
    }
    private ISubViewModel _subViewModel;

    /// <summary>
    /// "Powered by Calbevia" is visible if value is Visibility.Visible.
    /// Is set from the SubViewModel.
    /// </summary>
    public Visibility PoweredByCalbeviaVisibility
    {
      get
      {
        return _poweredByCalbeviaVisibility;
      }
      set
      {
        if (_poweredByCalbeviaVisibility != value)
        {
          _poweredByCalbeviaVisibility = value;
          FirePropertyChanged("PoweredByCalbeviaVisibility");
        }
      }
    }

    public Visibility CloseXButtonVisibility
    {
      get
      {
        return _closeXButtonVisibility;
      }
      set
      {
        if (_closeXButtonVisibility != value)
        {
          _closeXButtonVisibility = value;
          FirePropertyChanged("CloseXButtonVisibility");
        }
      }
    }

    public Visibility ProgressbarVisibility
    {
      get
      {
        return _progressbarVisibility;
      }
      set
      {
        if (_progressbarVisibility != value)
        {
          _progressbarVisibility = value;
          FirePropertyChanged("ProgressbarVisibility");
        }
      }
    }

    public StatusMessageType StatusMessageType
    {
      get
      {
        return _statusMessageType;
      }
      set
      {
        if (_statusMessageType != value)
        {
          _statusMessageType = value;
          FirePropertyChanged("StatusMessageType");
        }
      }
    }

    public string Message
    {
      get
      {
        return _message;
      }
      set
      {
        if (_message != value)
        {
          _message = value;
          FirePropertyChanged("Message");
        }
      }
    }

    public double Progress
    {
      get
      {
        return _progress;
      }
      set
      {
        if (_progress != value)
        {
          _progress = value;
          FirePropertyChanged("Progress");
        }
      }
    }

    /// <summary>
    /// Allow tooltip to be displayed in the "Status Message" label. Default False.
    /// Won't be displayed if the text is not cut.
    /// </summary>
    public bool IsStatusMessageTooltipEnabled
    {
      get
      {
        return _isStatusMessageTooltipEnabled;
      }
      set
      {
        if (_isStatusMessageTooltipEnabled != value)
        {
          _isStatusMessageTooltipEnabled = value;
          FirePropertyChanged("IsStatusMessageTooltipEnabled");
        }
      }
    }

    /// <summary>
    /// Disable the user from closing it by the close X button. This is enabled by default.
    /// Calling Close() from code can always be used.
    /// </summary>
    public void DisableUserClosing()
    {
      // If no window exists yet, only the command and button state change; the Closing handler is
      // not attached, so a window shown later can still be closed from its frame.
      if (_frontPageWindow != null)
      {
        // Any existing copy is removed first, so the handler is attached only once.
        _frontPageWindow.Closing -= _frontPageWindow_Closing;
        _frontPageWindow.Closing += _frontPageWindow_Closing;
      }
      CloseXButtonVisibility = Visibility.Hidden;
      // Setting the command to null also disables any UI button bound to CloseCommand.
      CloseCommand = null;
    }

    /// <summary>
    ///  Enable the user from closing it by the close X button.
    /// </summary>
    public void EnableUserClosing()
    {
      if (_frontPageWindow != null)
      {
        _frontPageWindow.Closing -= _frontPageWindow_Closing;
      }
      CloseXButtonVisibility = Visibility.Visible;
      CloseCommand = new DelegateCommand(_ => Shutdown());
    }

    private void _frontPageWindow_Closing(object sender, CancelEventArgs e)
    {
      // A null CloseCommand is the marker for disabled user closing, so any close that does not
      // come through Close() is cancelled.
      if (CloseCommand == null)
      {
        e.Cancel = true;
      }
    }

    public void Show()
    {
      // Show() does nothing if a window already exists, even if it is hidden.
      if (_frontPageWindow == null)
      {
        _frontPageWindow = new FrontPageWindow(this);

        if (_themeDictionary != null)
        {
          // The same dictionary instance is merged into each new window and removed again in
          // Close().
          _frontPageWindow.Resources.MergedDictionaries.Add(_themeDictionary);
        }
        _frontPageWindow.Show();
        // Setting Topmost on and then off brings the new window to the front without leaving it
        // always on top.
        _frontPageWindow.Topmost = true;
        _frontPageWindow.Topmost = false;
      }
    }

    public void ShowDialog()
    {
      if (_frontPageWindow == null)
      {
        _frontPageWindow = new FrontPageWindow(this);

        if (_themeDictionary != null)
        {
          _frontPageWindow.Resources.MergedDictionaries.Add(_themeDictionary);
        }
      }
      // Unlike Show(), this also shows an existing window, and it blocks until the window closes.
      _frontPageWindow.ShowDialog();
    }

    public void Close()
    {
      // Clears the fade so a later open skips the fade-in; Close() has no guard and works even
      // while user closing is disabled.
      FadeEnabled = false;
      if (_frontPageWindow != null)
      {
        // Detach the cancelling handler first, otherwise Close() below would be cancelled when
        // user closing is disabled.
        _frontPageWindow.Closing -= _frontPageWindow_Closing;

        if (_themeDictionary != null)
        {
          _frontPageWindow.Resources.MergedDictionaries.Remove(_themeDictionary);
        }

        _frontPageWindow.Shutdown();
        _frontPageWindow.Close();
        // Dropping the window lets a later Show() or ShowDialog() build a fresh one; calling
        // Close() again with no window does nothing.
        _frontPageWindow = null;
      }
    }

    /// Called from the front page window after its initial appearance.
    /// If the _subViewModel.AutoLogin is true, this will trigger initial Connect.
    internal void AutoLogin()
    {
      // Throws if no SubViewModel has been assigned yet.
      if (_subViewModel.AutoLogin)
      {
        _subViewModel.Connect();
      }
    }

    private void Shutdown()
    {
      // Listeners get CloseEvent before the window is torn down, so they still see the open state.
      if (CloseEvent != null)
      {
        CloseEvent(this, new EventArgs());
      }
      Close();
    }

    private void FirePropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    internal void FireHelpRequested()
    {
      if (SubViewModel != null)
      {
        var helpTagId = SubViewModel.HelpTagId;
        // A negative HelpTagId means the current view has no help, so no event is raised.
        if (helpTagId > -1)
        {
          if (HelpRequestEvent != null)
          {
            // The window may be null here if the screen is not open.
            var control = _frontPageWindow;
            var dir = LangDir;
            HelpRequestEvent(this, new HelpRequestedEventArgs(helpTagId, control, dir));
          }
        }
      }
    }

    /// <summary>
    /// A close request from the view model goes through the same path as the close button, so
    /// CloseEvent always fires first.
    /// </summary>
    private void _subViewModel_Closed(object sender, EventArgs e)
    {
      Shutdown();
    }

    private void _subViewModel_StatusChanged(object sender, StatusEventArgs e)
    {
      Message = e.Message;
      StatusMessageType = e.StatusMessageType;

      // Only the view model clears its password; this model holds no password.
      if (e.ClearPassword)
      {
        SubViewModel.ClearPassword();
      }
      var loginE = e as LoginStatusEventArgs;
      if (loginE != null)
      {
        // A status without a progress value leaves the progress bar where it was.
        if (loginE.Progress != null)
        {
          // Progress is stored as given, with no clamping to a range.
          Progress = (double)loginE.Progress;
        }
      }
    }
  }
}
