/*
 * Holds the editable state of an evidence lock for a dialog and hands it to an
 * IEvidenceLockManager to create a lock or update one. Choosing a retention option computes an
 * expiry from the tag time. The expiry setter accepts a value only while that computation runs or
 * when the option is user-defined. IsNever follows whether the expiry equals the Never sentinel.
 * The begin and end setters keep the period ordered by pulling the other date along. All
 * constructors go through the internal one; the public ones describe either a blank new lock or an
 * existing MarkedData entry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
  public class EvidenceLockViewModel : ValidatingViewModel
  {
    public static readonly string RetentionOptionPropertyName =
      GetPropertyName((EvidenceLockViewModel evl) => evl.RetentionOption);
    public static readonly string RetentionExpiryPropertyName =
      GetPropertyName((EvidenceLockViewModel evl) => evl.RetentionExpiry);
    public static readonly string BeginDatePropertyName = 
      GetPropertyName((EvidenceLockViewModel evl) => evl.BeginDate);
    public static readonly string EndDatePropertyName = 
      GetPropertyName((EvidenceLockViewModel evl) => evl.EndDate);
    
    /// <summary>
    /// Sentinel expiry for indefinite retention; IsNever is true only when the expiry equals it.
    /// </summary>
    private static readonly DateTime Never = DateTime.MaxValue.ToUniversalTime();

    private string _headline;
    private string _description;
    private RetentionOptionViewModel _retentionOption;
    private readonly ValidatingObservableCollection<DeviceViewModel> _deviceCollection;
    private readonly DateTime _tagTime;
    private DateTime _beginDate;
    private DateTime _endDate;
    private DateTime _retentionExpiry;
    private bool _isNever;
    private readonly MarkedData _originalMarkedData;
    /// <summary>
    /// True only while the RetentionOption setter stores its computed expiry, so the
    /// RetentionExpiry setter accepts the value even for fixed options.
    /// </summary>
    private bool _settingExpiryFromRetentionOption;

    internal EvidenceLockViewModel(
      string headline,
      string description,
      IEnumerable<DeviceViewModel> devices,
      DateTime retentionExpiry,
      RetentionOptionViewModel retentionOption,
      DateTime tagTime,
      DateTime beginTime,
      DateTime endTime,
      MarkedData originalMarkedData)
    {
      Headline = headline;
      Description = description;
      // These go through the setters, so ordering applies: EndDate still holds its default when
      // BeginDate is set, so EndDate first copies BeginDate, and if endTime is before beginTime,
      // BeginDate is then pulled down to endTime.
      BeginDate = beginTime;
      EndDate = endTime;
      _originalMarkedData = originalMarkedData;
      // Distinct drops duplicate device entries before the collection is built.
      _deviceCollection = new ValidatingObservableCollection<DeviceViewModel>(devices.Distinct());
      _tagTime = tagTime;
      // Expiry and option are written to the fields directly, so no expiry is computed and the
      // setter's guard is bypassed.
      _retentionExpiry = retentionExpiry;
      _retentionOption = retentionOption;
      UpdateIsNever(retentionExpiry);
    }

    /// <summary>
    /// A new lock starts with a MinValue expiry, no retention option and no original data.
    /// </summary>
    public EvidenceLockViewModel(
      string headline,
      string description,
      IEnumerable<DeviceViewModel> devices,
      DateTime beginTime,
      DateTime endTime,
      DateTime tagTime) : this(headline, description, devices, DateTime.MinValue, null, tagTime, beginTime, endTime, null)
    {
      
    }

    /// <summary>
    /// The entry of an existing lock, for its edit dialog: its devices are looked up in the server
    /// configuration.
    /// </summary>
    public EvidenceLockViewModel(IServerConfiguration serverConfiguration, MarkedData originalMarkedData)
      : this(originalMarkedData.Header, originalMarkedData.Description, originalMarkedData.DeviceIds.Select(id => serverConfiguration.GetDevice(id)).ToViewModels(),
        originalMarkedData.RetentionExpire, new RetentionOptionViewModel(originalMarkedData.RetentionOption), originalMarkedData.TagTime, originalMarkedData.StartTime, originalMarkedData.EndTime, originalMarkedData)
    {
    }

    /// <summary>
    /// May return null
    /// </summary>
    public VideoOS.Shared.ServerAPI.MarkedData OriginalMarkedData
    {
      get { return _originalMarkedData; }
    }

    public RetentionOptionViewModel RetentionOption
    {
      get { return _retentionOption; }
      set
      {
        // Kept so an option whose expiry was not taken can be restored.
        var originalRetentionOption = RetentionOption;

        if (SetProperty(ref _retentionOption, value)) {
          try {
            _settingExpiryFromRetentionOption = true;

            if (_retentionOption != null) {
              DateTime? expiry = null;
              // Fixed options count from the tag time, not from now; for example, Weeks with 2
              // units gives the tag time plus 14 days.
              switch (_retentionOption.RetentionOptionType) {
                case Shared.ServerAPI.RetentionOptionType.Days:
                  expiry = TagTime.AddDays(_retentionOption.RetentionUnits);
                  break;
                case Shared.ServerAPI.RetentionOptionType.Weeks:
                  expiry = TagTime.AddDays(_retentionOption.RetentionUnits * 7);
                  break;
                case Shared.ServerAPI.RetentionOptionType.Months:
                  expiry = TagTime.AddMonths(_retentionOption.RetentionUnits);
                  break;
                case Shared.ServerAPI.RetentionOptionType.Years:
                  expiry = TagTime.AddYears(_retentionOption.RetentionUnits);
                  break;
                case Shared.ServerAPI.RetentionOptionType.UserDefined:
                  expiry = RetentionExpiry;
                  // A user-defined choice keeps the current expiry unless it is a sentinel
                  // (MinValue from a new lock, or MaxValue/Never from an indefinite one), in which
                  // case it defaults to one day from now in UTC.
                  if (expiry == DateTime.MinValue || expiry == DateTime.MaxValue || expiry == Never) {
                    expiry = DateTime.UtcNow.AddDays(1.0);
                  }
                  break;
                case Shared.ServerAPI.RetentionOptionType.Indefinite:
                  expiry = Never;
                  break;
              }

              // An option type that matches no case leaves expiry null, and the current expiry
              // stays as it is.
              if (expiry != null) {
                RetentionExpiry = expiry.Value;

                // The stored expiry is read back and compared with the computed one; the restore
                // is posted to the synchronization context so that it runs after this setter
                // returns.
                if (RetentionExpiry != expiry.Value &&
                    _retentionOption != RetentionOptionViewModel.UserDefined) {
                  // invalid fixed date, revert
                  // must wait till current set property cycle has finished running
                  Task.Factory.RunOnCurrentSynchronizationContext(() =>
                  {
                    // The field is set through SetProperty directly, so the restore computes no
                    // new expiry.
                    SetProperty(ref _retentionOption, originalRetentionOption);
                  });
                }
              }
            }
          }
          finally {
            // Reset in finally so an exception cannot leave the expiry setter open for every
            // option.
            _settingExpiryFromRetentionOption = false;
          }
        }
      }
    }

    public DateTime RetentionExpiry
    {
      get { return _retentionExpiry; }
      set
      {
        // Otherwise the assignment is silently ignored. For example, an edit while Days is
        // selected keeps the computed expiry.
        if (_settingExpiryFromRetentionOption || (RetentionOption != null && RetentionOption.RetentionOptionType == Shared.ServerAPI.RetentionOptionType.UserDefined)) {
          SetProperty(ref _retentionExpiry, value);
          UpdateIsNever(RetentionExpiry);
        } 
      }
    }

    public bool IsNever
    {
      get { return _isNever; }
      private set { SetProperty(ref _isNever, value); }
    }

    public DateTime TagTime
    {
      get { return _tagTime; }
    }

    public string Headline
    {
      get { return _headline; }
      set { SetProperty(ref _headline, value); }
    }

    public string Description
    {
      get { return _description; }
      set { SetProperty(ref _description, value); }
    }

    public ValidatingObservableCollection<DeviceViewModel> DeviceCollection
    {
      get { return _deviceCollection; }
    }

    public IEnumerable<CameraViewModel> CameraCollection
    {
      // Only the devices that are cameras, filtered each time it is read.
      get { return _deviceCollection.OfType<CameraViewModel>(); }
    }

    public DateTime BeginDate
    {
      get { return _beginDate; }
      set
      {
        // Runs only on a real change. The EndDate setter then finds the dates ordered, so the pull
        // stops after one step; for example, a begin of 10:00 against an end of 9:00 moves the end
        // to 10:00.
        if (SetProperty(ref _beginDate, value)) {
          if (BeginDate > EndDate) {
            EndDate = BeginDate;
          }
        }
      }
    }

    public DateTime EndDate
    {
      get { return _endDate; }
      set
      {
        // The mirror rule: an end moved before the begin pulls the begin down to it.
        if (SetProperty(ref _endDate, value)) {
          if (BeginDate > EndDate) {
            BeginDate = EndDate;
          }
        }
      }
    }

    /// <summary>
    /// Builds a new device collection holding the same device view models, and shares the option
    /// and original data. It uses the internal constructor, so the expiry is copied rather than
    /// recomputed.
    /// </summary>
    public EvidenceLockViewModel Clone()
    {
      return new EvidenceLockViewModel(Headline, Description, DeviceCollection, RetentionExpiry, RetentionOption, TagTime, BeginDate, EndDate, OriginalMarkedData);
    }
    
    
    /// <summary>
    /// Sends the original entry along with the edited fields and the device ids; the original is
    /// null for a lock made with the six-argument constructor. The result is the manager's answer.
    /// </summary>
    public bool ProcessUpdate(
      IEvidenceLockManager evidenceLockManager, 
      VideoOS.UI.Common.Controllers.IWindowContext windowContext,
      bool autoCloseOnSuccess)
    {
      return evidenceLockManager.ProcessUpdate(
        windowContext,
        autoCloseOnSuccess,
        OriginalMarkedData,
        Headline, 
        Description,
        BeginDate,
        EndDate,
        RetentionExpiry,
        new RetentionOption(RetentionOption),
        DeviceCollection.Select(d => d.DeviceId));
    }

    /// <summary>
    /// Like ProcessUpdate but without the original entry, since the lock does not exist yet.
    /// </summary>
    public bool ProcessCreate(
      IEvidenceLockManager evidenceLockManager,
      VideoOS.UI.Common.Controllers.IWindowContext windowContext,
      bool autoCloseOnSuccess)
    {
      return evidenceLockManager.ProcessCreate(
        windowContext,
        autoCloseOnSuccess,
        Headline,
        Description,
        BeginDate,
        EndDate,
        RetentionExpiry,
        new RetentionOption(RetentionOption),
        DeviceCollection.Select(d => d.DeviceId));
    }

    private void UpdateIsNever(DateTime retentionExpiry)
    {
      IsNever = Never == retentionExpiry;
    }
  }
}
