/*
 * Forwards playback browsing from a window's selected workroom to the platform message bus as
 * SmartClient playback indications. Init hooks the workroom controller's selection change and then
 * calls the Initializing hook. Close undoes that, drops the browse handlers of the current
 * workroom and calls Closing, and Dispose runs Close once. On each workroom switch the browse
 * handlers move from the old workroom to the new one. Each browse event becomes a Message sent to
 * a playback controller FQID derived from the current workroom, or to no destination for a main
 * window manager.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

internal abstract class MessageManagerBase<TWindowManager> : IMessageManager, IDisposable
    where TWindowManager : class, IWindowManager<IWorkroomController>
{
    [NotNull]
    protected readonly TWindowManager WindowManager;
    [NotNull]
    protected readonly IControllerManager ControllerManager;
    [NotNull]
    protected readonly FQID WindowFQID;

    /// <summary>
    /// Set on each workroom switch and null until the first one or after a switch to no workroom;
    /// the properties below read it on every access, so they follow the latest switch.
    /// </summary>
    [CanBeNull]
    protected IWorkroom CurrentWorkroom;

    [CanBeNull]
    public Item CurrentWorkspaceItem
    {
        // A null CurrentWorkroom passes null into the conversion; the result then depends on
        // SCClientControl.
        get { return SCClientControl.GetDrarivelWorkSpaceItem(CurrentWorkroom?.WorkSpaceItem); }
    }

    [NotNull]
    protected IWindowViewSelection ViewSelection
    {
        get { return WindowManager.WindowViewSelection; }
    }

    [NotNull]
    protected FQID PlaybackControllerFQID
    {
        // Built from CurrentWorkroom at each read rather than stored, so it follows the workroom
        // current at the time of the call.
        get { return SCClientControl.CreatePlaybackControllerFqid(CurrentWorkroom); }
    }

    /// <summary>
    /// Set only by Dispose(bool), so Close runs at most once through Dispose; a direct Close call
    /// does not set it.
    /// </summary>
    protected bool IsDisposed;

    protected MessageManagerBase([NotNull] TWindowManager windowManager, [NotNull] FQID windowFQID)
    {
        // Validated before any field is set, because later members dereference these fields
        // without further checks.
        windowManager.NullCheck(nameof(windowManager));
        windowFQID.NullCheck(nameof(windowFQID));

        WindowManager = windowManager;
        WindowFQID = windowFQID;

        // Copied once at construction; later reads use this reference, not
        // WindowManager.ControllerManager.
        ControllerManager = WindowManager.ControllerManager;
    }

    /// <summary>
    /// Must be called after construction, since the constructor subscribes to nothing. The workroom
    /// handler is attached before Initializing, so a subclass that replays state there also catches
    /// every later workroom change.
    /// </summary>
    public void Init()
    {
        WindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
        Initializing();
    }

    protected virtual void Initializing() {}

    /// <summary>
    /// Reverses Init: the workroom-change handler goes first, then the browse handlers of
    /// CurrentWorkroom, then the subclass Closing hook. CurrentWorkroom itself is left unchanged
    /// here.
    /// </summary>
    public virtual void Close()
    {
        WindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
        if (CurrentWorkroom != null)
        {
            UnsubscribeBrowseController(CurrentWorkroom);
        }
        Closing();
    }

    protected virtual void Closing() {}

    private void WorkroomController_SelectedWorkroomChanged(object sender,
        SelectedWorkroomChangedEventArgs e)
    {
        OnSelectedWorkroomChanged(e.NewWorkroom, e.OldWorkroom);
    }

    /// <summary>
    /// Default switch, used by the main window manager: the old workroom loses its browse handlers
    /// before the new one gains them. Either side may be null; for example a first selection has
    /// oldWorkroom null and only subscribes.
    /// </summary>
    protected virtual void OnSelectedWorkroomChanged([CanBeNull] IWorkroom newWorkroom,
        [CanBeNull] IWorkroom oldWorkroom)
    {
        if (oldWorkroom != null)
        {
            UnsubscribeBrowseController(oldWorkroom);
        }
        if (newWorkroom != null)
        {
            SubscribeBrowseController(newWorkroom);
        }
        CurrentWorkroom = newWorkroom;
    }

    protected void SubscribeBrowseController(IWorkroom workroom)
    {
        // Subscribe and unsubscribe test the same IsLiveOrPlayback flag; a workroom for which it
        // is false gets no browse handlers here.
        if (workroom.WorkSpaceController.IsLiveOrPlayback)
        {
            workroom.BrowseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
            workroom.BrowseController.BrowseBeginEvent += BrowseController_BrowseBeginEvent;
            workroom.BrowseController.BrowseEndEvent += BrowseController_BrowseEndEvent;
            workroom.BrowseController.BrowseNextEvent += BrowseController_BrowseNextEvent;
            workroom.BrowseController.BrowseNextSequenceEvent += BrowseController_BrowseNextSequenceEvent;
            workroom.BrowseController.BrowsePreviousEvent += BrowseController_BrowsePreviousEvent;
            workroom.BrowseController.BrowsePreviousSequenceEvent += BrowseController_BrowsePreviousSequenceEvent;
            workroom.BrowseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
            workroom.BrowseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
        }
    }

    protected void UnsubscribeBrowseController(IWorkroom workroom)
    {
        if (workroom.WorkSpaceController.IsLiveOrPlayback)
        {
            workroom.BrowseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
            workroom.BrowseController.BrowseBeginEvent -= BrowseController_BrowseBeginEvent;
            workroom.BrowseController.BrowseEndEvent -= BrowseController_BrowseEndEvent;
            workroom.BrowseController.BrowseNextEvent -= BrowseController_BrowseNextEvent;
            workroom.BrowseController.BrowseNextSequenceEvent -= BrowseController_BrowseNextSequenceEvent;
            workroom.BrowseController.BrowsePreviousEvent -= BrowseController_BrowsePreviousEvent;
            workroom.BrowseController.BrowsePreviousSequenceEvent -= BrowseController_BrowsePreviousSequenceEvent;
            workroom.BrowseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
            workroom.BrowseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
        }
    }

    private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
    {
        // The speed is copied from the event. Like every browse handler here, it sends a
        // SmartClient.PlaybackIndication to GetPlaybackControllerFQID().
        var playbackCommandData = new PlaybackCommandData { Command = "Speed", Speed = e.Speed };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "PlayStop" };

        // Custom and Stop both map to PlayStop, and any other mode keeps the PlayStop set above,
        // so only Forward and Reverse give a different command.
        switch (e.PlaybackMode)
        {
            case PlaybackModeType.Custom:
                playbackCommandData.Command = "PlayStop";
                break;
            case PlaybackModeType.Forward:
                playbackCommandData.Command = "PlayForward";
                break;
            case PlaybackModeType.Reverse:
                playbackCommandData.Command = "PlayReverse";
                break;
            case PlaybackModeType.Stop:
                playbackCommandData.Command = "PlayStop";
                break;
        }

        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "PreviousSequence" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowsePreviousEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "Previous" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "NextSequence" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowseNextEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "Next" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowseEndEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "End" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowseBeginEvent(object sender, EventArgs e)
    {
        var playbackCommandData = new PlaybackCommandData { Command = "Begin" };
        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", playbackCommandData),
            null, GetPlaybackControllerFQID());
    }

    private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
    {
        // The time is read from the sender rather than from e, so an event raised by anything
        // other than an IBrowseController sends nothing. BrowseTime is passed both to the
        // constructor and to Data.
        if (sender is IBrowseController browseController)
        {
            EnvironmentManager.Instance.SendMessage(
                new Message("SmartClient.PlaybackCurrentTimeIndication", browseController.BrowseTime)
                {
                    Data = browseController.BrowseTime
                },
                null, GetPlaybackControllerFQID());
        }
    }

    /// <summary>
    ///     Returns the playback controller FQID to address for this window, or null for the main window.
    /// </summary>
    private FQID GetPlaybackControllerFQID()
    {
        // The main window manager sends its playback messages without a destination
        if (WindowManager is IMainWindowManager)
        {
            return null;
        }

        // For secondary windows (Detached and Embedded), the playback controller FQID
        // is addressed by using this window's ObjectId
        var workspaceId = PlaybackControllerFQID;
        // Only ObjectId is overwritten; every other field keeps what CreatePlaybackControllerFqid
        // built from CurrentWorkroom.
        workspaceId.ObjectId = WindowFQID.ObjectId;
        return workspaceId;
    }

    protected virtual void Dispose(bool disposing)
    {
        // Close runs only on explicit disposal and at most once. The flag is set before Close, so
        // a nested Dispose call from inside Close returns without repeating it.
        if (!IsDisposed && disposing)
        {
            IsDisposed = true;
            Close();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // No finalizer is declared in this class; the call keeps a subclass finalizer from running
        // after explicit disposal.
        GC.SuppressFinalize(this);
    }
}
