/*
 * Exposes RestrictedMediaLive, client profile and preset operations of the server command service
 * through WCF's ClientBase, each in up to three shapes: a blocking call through Channel, a
 * Begin/End pair, and an event-based Async method. Each Async method builds its three delegates on
 * first use, caches them, and hands them to ClientBase.InvokeAsync with the arguments boxed into
 * an object array. InvokeAsync runs the OnBegin adapter, which unpacks that array in the same
 * order and calls the Begin method. On completion, OnEnd calls the End method and wraps any result
 * in an object array, and the OnCompleted handler raises the matching Completed event from the
 * InvokeAsyncCompletedEventArgs it receives.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;

namespace VideoOS.Common.Proxy.Server.WCF;

public partial class ServerCommandServiceClient : ClientBase<IServerCommandService>, IServerCommandService
{
    /// <summary>
    /// Starts a delete without blocking. The device ids travel as the only element of the argument
    /// array, and the three delegates are created on the first call and reused after that.
    /// </summary>
    public void RestrictedMediaLiveDeleteAsync(Guid[] deviceIds, object userState)
    {
        if (onBeginRestrictedMediaLiveDeleteDelegate == null)
        {
            onBeginRestrictedMediaLiveDeleteDelegate = OnBeginRestrictedMediaLiveDelete;
        }
        if (onEndRestrictedMediaLiveDeleteDelegate == null)
        {
            onEndRestrictedMediaLiveDeleteDelegate = OnEndRestrictedMediaLiveDelete;
        }
        if (onRestrictedMediaLiveDeleteCompletedDelegate == null)
        {
            onRestrictedMediaLiveDeleteCompletedDelegate = OnRestrictedMediaLiveDeleteCompleted;
        }
        // InvokeAsync creates an AsyncOperation for userState, so the completion callback is
        // posted to the caller's synchronization context when one exists, instead of running on
        // the I/O thread.
        InvokeAsync(onBeginRestrictedMediaLiveDeleteDelegate, new object[1] { deviceIds },
            onEndRestrictedMediaLiveDeleteDelegate, onRestrictedMediaLiveDeleteCompletedDelegate, userState);
    }    
    
    /// <summary>
    /// Blocking call: the caller's thread waits for the service's reply array, and a communication
    /// failure or service fault is thrown here.
    /// </summary>
    public RestrictedMediaLive[] RestrictedMediaLiveQueryAll()
    {
        return Channel.RestrictedMediaLiveQueryAll();
    }

    /// <summary>
    /// Hidden from default IntelliSense listings. The IAsyncResult returned here must be passed to
    /// EndRestrictedMediaLiveQueryAll to obtain the array or the error.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public IAsyncResult BeginRestrictedMediaLiveQueryAll(AsyncCallback callback, object asyncState)
    {
        return Channel.BeginRestrictedMediaLiveQueryAll(callback, asyncState);
    }
    
    /// <summary>
    /// Waits for the operation started by BeginRestrictedMediaLiveQueryAll to finish; a service
    /// fault surfaces in this call, not in Begin.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public RestrictedMediaLive[] EndRestrictedMediaLiveQueryAll(IAsyncResult result)
    {
        return Channel.EndRestrictedMediaLiveQueryAll(result);
    }

    /// <summary>
    /// Adapter with the BeginOperationDelegate shape. The query takes no arguments, so inValues is
    /// never read, which is why the Async method can pass null for it.
    /// </summary>
    private IAsyncResult OnBeginRestrictedMediaLiveQueryAll(object[] inValues, AsyncCallback callback, object asyncState)
    {
        return BeginRestrictedMediaLiveQueryAll(callback, asyncState);
    }

    /// <summary>
    /// Wraps the array in a one-element object array so that InvokeAsync can carry it as Results.
    /// If End throws, InvokeAsync catches the exception and reports it as Error instead.
    /// </summary>
    private object[] OnEndRestrictedMediaLiveQueryAll(IAsyncResult result)
    {
        RestrictedMediaLive[] retVal = EndRestrictedMediaLiveQueryAll(result);
        return new object[] { retVal };
    }

    /// <summary>
    /// Called when InvokeAsync posts completion, with state being the InvokeAsyncCompletedEventArgs
    /// it built. With no subscribers, the result and any error are silently dropped.
    /// </summary>
    private void OnRestrictedMediaLiveQueryAllCompleted(object state)
    {
        if (RestrictedMediaLiveQueryAllCompleted != null)
        {
            InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
            // The typed args receive the raw Results array along with Error, Cancelled and the
            // userState given at start, so handlers can match a reply to the call that caused it.
            RestrictedMediaLiveQueryAllCompleted(this, new RestrictedMediaLiveQueryAllCompletedEventArgs(e.Results, e.Error, e.Cancelled,
                e.UserState));
        }
    }    
    
    /// <summary>
    /// Passes a null userState; with null, overlapping calls can't be told apart in the Completed
    /// handler.
    /// </summary>
    public void RestrictedMediaLiveQueryAllAsync()
    {
        RestrictedMediaLiveQueryAllAsync(null);
    }
    
    /// <summary>
    /// Each delegate field is tested and filled only while it is still null, so later calls on this
    /// client reuse the same delegate instances.
    /// </summary>
    public void RestrictedMediaLiveQueryAllAsync(object userState)
    {
        if ((onBeginRestrictedMediaLiveQueryAllDelegate == null))
        {
            onBeginRestrictedMediaLiveQueryAllDelegate = new BeginOperationDelegate(OnBeginRestrictedMediaLiveQueryAll);
        }
        if ((onEndRestrictedMediaLiveQueryAllDelegate == null))
        {
            onEndRestrictedMediaLiveQueryAllDelegate = new EndOperationDelegate(OnEndRestrictedMediaLiveQueryAll);
        }
        if ((onRestrictedMediaLiveQueryAllCompletedDelegate == null))
        {
            onRestrictedMediaLiveQueryAllCompletedDelegate = new SendOrPostCallback(OnRestrictedMediaLiveQueryAllCompleted);
        }
        // The null argument array is acceptable because OnBeginRestrictedMediaLiveQueryAll ignores
        // inValues.
        InvokeAsync(onBeginRestrictedMediaLiveQueryAllDelegate, null, onEndRestrictedMediaLiveQueryAllDelegate,
            onRestrictedMediaLiveQueryAllCompletedDelegate, userState);
    }

    /// <summary>
    /// Passes token and withSetting to the service unchanged and blocks until the ClientProfile
    /// arrives or an exception is thrown.
    /// </summary>
    public ClientProfile GetClientProfile(string token, bool withSetting)
    {
        return Channel.GetClientProfile(token, withSetting);
    }

    /// <summary>
    /// Advanced pair for callers who manage their own IAsyncResult; the ClientProfile is obtained
    /// only through EndGetClientProfile.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public IAsyncResult BeginGetClientProfile(string token, bool withSetting, AsyncCallback callback, object asyncState)
    {
        return Channel.BeginGetClientProfile(token, withSetting, callback, asyncState);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public ClientProfile EndGetClientProfile(IAsyncResult result)
    {
        return Channel.EndGetClientProfile(result);
    }

    /// <summary>
    /// Unpacks the arguments in the order GetClientProfileAsync packed them. For example, {"abc",
    /// true} gives token "abc" and withSetting true. The bool cast unboxes, so a null or non-bool
    /// value at index 1 throws.
    /// </summary>
    private IAsyncResult OnBeginGetClientProfile(object[] inValues, AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        bool withSetting = ((bool)(inValues[1]));
        return BeginGetClientProfile(token, withSetting, callback, asyncState);
    }

    /// <summary>
    /// The ClientProfile becomes element 0 of the Results array handed to the completed args.
    /// </summary>
    private object[] OnEndGetClientProfile(IAsyncResult result)
    {
        ClientProfile retVal = EndGetClientProfile(result);
        return new object[] { retVal };
    }

    /// <summary>
    /// Runs with the InvokeAsyncCompletedEventArgs from InvokeAsync; if no handler is attached,
    /// nothing is raised and the profile is discarded.
    /// </summary>
    private void OnGetClientProfileCompleted(object state)
    {
        if (GetClientProfileCompleted != null)
        {
            InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
            GetClientProfileCompleted(this, new GetClientProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }    
    
    /// <summary>
    /// Forwards with a null userState.
    /// </summary>
    public void GetClientProfileAsync(string token, bool withSetting)
    {
        GetClientProfileAsync(token, withSetting, null);
    }
    
    /// <summary>
    /// Packs token first and withSetting second; that order is the contract OnBeginGetClientProfile
    /// relies on when it casts.
    /// </summary>
    public void GetClientProfileAsync(string token, bool withSetting, object userState)
    {
        if ((onBeginGetClientProfileDelegate == null))
        {
            onBeginGetClientProfileDelegate = new BeginOperationDelegate(OnBeginGetClientProfile);
        }
        if ((onEndGetClientProfileDelegate == null))
        {
            onEndGetClientProfileDelegate = new EndOperationDelegate(OnEndGetClientProfile);
        }
        if ((onGetClientProfileCompletedDelegate == null))
        {
            onGetClientProfileCompletedDelegate = new SendOrPostCallback(OnGetClientProfileCompleted);
        }
        InvokeAsync(onBeginGetClientProfileDelegate, new object[] { token, withSetting }, onEndGetClientProfileDelegate,
            onGetClientProfileCompletedDelegate, userState);
    }

    /// <summary>
    /// Same argument shape as GetClientProfile, but calls the service's GetClientProfile2 operation
    /// and returns its ClientProfile directly.
    /// </summary>
    public ClientProfile GetClientProfile2(string token, bool withSetting)
    {
        return Channel.GetClientProfile2(token, withSetting);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public IAsyncResult BeginGetClientProfile2(string token, bool withSetting, AsyncCallback callback, object asyncState)
    {
        return Channel.BeginGetClientProfile2(token, withSetting, callback, asyncState);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public ClientProfile EndGetClientProfile2(IAsyncResult result)
    {
        return Channel.EndGetClientProfile2(result);
    }

    /// <summary>
    /// The casts mirror the packing in GetClientProfile2Async. Swapping the two entries would raise
    /// InvalidCastException when InvokeAsync calls this adapter.
    /// </summary>
    private IAsyncResult OnBeginGetClientProfile2(object[] inValues, AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        bool withSetting = ((bool)(inValues[1]));
        return BeginGetClientProfile2(token, withSetting, callback, asyncState);
    }

    /// <summary>
    /// Wraps the single ClientProfile so it reaches GetClientProfile2CompletedEventArgs through
    /// Results.
    /// </summary>
    private object[] OnEndGetClientProfile2(IAsyncResult result)
    {
        ClientProfile retVal = EndGetClientProfile2(result);
        return new object[] { retVal };
    }

    /// <summary>
    /// Copies the completion data into the typed args only when GetClientProfile2Completed has
    /// subscribers.
    /// </summary>
    private void OnGetClientProfile2Completed(object state)
    {
        if (GetClientProfile2Completed != null)
        {
            InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
            GetClientProfile2Completed(
                this,
                new GetClientProfile2CompletedEventArgs(
                    e.Results,
                    e.Error,
                    e.Cancelled,
                    e.UserState));
        }
    }    
    
    public void GetClientProfile2Async(string token, bool withSetting)
    {
        GetClientProfile2Async(token, withSetting, null);
    }
    
    /// <summary>
    /// Uses its own three delegate fields and event, separate from the other profile variants, so
    /// results from different variants never reach each other's handlers.
    /// </summary>
    public void GetClientProfile2Async(string token, bool withSetting, object userState)
    {
        if ((onBeginGetClientProfile2Delegate == null))
        {
            onBeginGetClientProfile2Delegate = new BeginOperationDelegate(OnBeginGetClientProfile2);
        }
        if ((onEndGetClientProfile2Delegate == null))
        {
            onEndGetClientProfile2Delegate = new EndOperationDelegate(OnEndGetClientProfile2);
        }
        if ((onGetClientProfile2CompletedDelegate == null))
        {
            onGetClientProfile2CompletedDelegate = new SendOrPostCallback(OnGetClientProfile2Completed);
        }
        InvokeAsync(onBeginGetClientProfile2Delegate, new object[] { token, withSetting }, onEndGetClientProfile2Delegate, onGetClientProfile2CompletedDelegate, userState);
    }

    /// <summary>
    /// Third variant with the same arguments and return type, routed to the service's
    /// GetClientProfile3 operation.
    /// </summary>
    public ClientProfile GetClientProfile3(string token, bool withSetting)
    {
        return Channel.GetClientProfile3(token, withSetting);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetClientProfile3(string token, bool withSetting, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginGetClientProfile3(token, withSetting, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public ClientProfile EndGetClientProfile3(System.IAsyncResult result)
    {
        return Channel.EndGetClientProfile3(result);
    }

    /// <summary>
    /// Index 0 is the token and index 1 the boxed withSetting flag, as packed by
    /// GetClientProfile3Async.
    /// </summary>
    private System.IAsyncResult OnBeginGetClientProfile3(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        bool withSetting = ((bool)(inValues[1]));
        return BeginGetClientProfile3(token, withSetting, callback, asyncState);
    }
    
    private object[] OnEndGetClientProfile3(System.IAsyncResult result)
    {
        ClientProfile retVal = EndGetClientProfile3(result);
        return new object[] { retVal };
    }
    
    /// <summary>
    /// Raises GetClientProfile3Completed on the context captured by InvokeAsync; a failed call
    /// arrives here with Error set, not as a thrown exception.
    /// </summary>
    private void OnGetClientProfile3Completed(object state)
    {
        if ((GetClientProfile3Completed != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            GetClientProfile3Completed(this, new GetClientProfile3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }        
    
    public void GetClientProfile3Async(string token, bool withSetting)
    {
        GetClientProfile3Async(token, withSetting, null);
    }
    
    /// <summary>
    /// Example: GetClientProfile3Async("t", false, s) packs {"t", false}, and s comes back as
    /// UserState in GetClientProfile3Completed.
    /// </summary>
    public void GetClientProfile3Async(string token, bool withSetting, object userState)
    {
        if ((onBeginGetClientProfile3Delegate == null))
        {
            onBeginGetClientProfile3Delegate = new BeginOperationDelegate(OnBeginGetClientProfile3);
        }
        if ((onEndGetClientProfile3Delegate == null))
        {
            onEndGetClientProfile3Delegate = new EndOperationDelegate(OnEndGetClientProfile3);
        }
        if ((onGetClientProfile3CompletedDelegate == null))
        {
            onGetClientProfile3CompletedDelegate = new SendOrPostCallback(OnGetClientProfile3Completed);
        }
        InvokeAsync(onBeginGetClientProfile3Delegate, new object[] { token, withSetting }, onEndGetClientProfile3Delegate, onGetClientProfile3CompletedDelegate, userState);
    }

    /// <summary>
    /// Blocking call that returns the preset array the service reports for deviceId, sending token
    /// with the request.
    /// </summary>
    public PresetInfo[] GetPresets(string token, System.Guid deviceId)
    {
        return Channel.GetPresets(token, deviceId);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetPresets(string token, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginGetPresets(token, deviceId, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public PresetInfo[] EndGetPresets(System.IAsyncResult result)
    {
        return Channel.EndGetPresets(result);
    }

    /// <summary>
    /// deviceId is a boxed Guid at index 1; unboxing fails if the packing order changes or the slot
    /// holds null.
    /// </summary>
    private System.IAsyncResult OnBeginGetPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid deviceId = ((System.Guid)(inValues[1]));
        return BeginGetPresets(token, deviceId, callback, asyncState);
    }
    
    /// <summary>
    /// Wraps the preset array so it travels as element 0 of Results.
    /// </summary>
    private object[] OnEndGetPresets(System.IAsyncResult result)
    {
        PresetInfo[] retVal = EndGetPresets(result);
        return new object[] { retVal };
    }
    
    /// <summary>
    /// The typed args get the raw Results; if the call failed, Error carries the exception instead.
    /// </summary>
    private void OnGetPresetsCompleted(object state)
    {
        if ((GetPresetsCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            GetPresetsCompleted(this, new GetPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }       
    
    public void GetPresetsAsync(string token, System.Guid deviceId)
    {
        GetPresetsAsync(token, deviceId, null);
    }
    
    /// <summary>
    /// Example: GetPresetsAsync(t, d, s) packs {t, d}. OnBeginGetPresets reads them back, and s
    /// returns as UserState in GetPresetsCompleted.
    /// </summary>
    public void GetPresetsAsync(string token, System.Guid deviceId, object userState)
    {
        if ((onBeginGetPresetsDelegate == null))
        {
            onBeginGetPresetsDelegate = new BeginOperationDelegate(this.OnBeginGetPresets);
        }
        if ((onEndGetPresetsDelegate == null))
        {
            onEndGetPresetsDelegate = new EndOperationDelegate(this.OnEndGetPresets);
        }
        if ((onGetPresetsCompletedDelegate == null))
        {
            onGetPresetsCompletedDelegate = new SendOrPostCallback(this.OnGetPresetsCompleted);
        }
        InvokeAsync(onBeginGetPresetsDelegate, new object[] { token, deviceId }, onEndGetPresetsDelegate, onGetPresetsCompletedDelegate, userState);
    }

    /// <summary>
    /// Void operation that names the preset by id and its device by deviceId; success means that no
    /// exception was thrown.
    /// </summary>
    public void DeletePreset(string token, System.Guid id, System.Guid deviceId)
    {
        Channel.DeletePreset(token, id, deviceId);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginDeletePreset(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginDeletePreset(token, id, deviceId, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void EndDeletePreset(System.IAsyncResult result)
    {
        Channel.EndDeletePreset(result);
    }
    
    /// <summary>
    /// Three slots: token, preset id, device id. Both ids are Guids, so swapping them in
    /// DeletePresetAsync would pass the casts but send the wrong ids.
    /// </summary>
    private System.IAsyncResult OnBeginDeletePreset(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid id = ((System.Guid)(inValues[1]));
        System.Guid deviceId = ((System.Guid)(inValues[2]));
        return BeginDeletePreset(token, id, deviceId, callback, asyncState);
    }
    
    /// <summary>
    /// Void End: returns null, so there are no Results for this operation, and the completed
    /// handler uses AsyncCompletedEventArgs, which carries no result.
    /// </summary>
    private object[] OnEndDeletePreset(System.IAsyncResult result)
    {
        EndDeletePreset(result);
        return null;
    }
    
    /// <summary>
    /// Reports only the error, the cancelled flag and userState; subscribers detect success by
    /// Error being null.
    /// </summary>
    private void OnDeletePresetCompleted(object state)
    {
        if ((DeletePresetCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            DeletePresetCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
        }
    }    
    
    public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId)
    {
        DeletePresetAsync(token, id, deviceId, null);
    }
    
    /// <summary>
    /// Packs token, id and deviceId in the order OnBeginDeletePreset unpacks them.
    /// </summary>
    public void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId, object userState)
    {
        if ((onBeginDeletePresetDelegate == null))
        {
            onBeginDeletePresetDelegate = new BeginOperationDelegate(OnBeginDeletePreset);
        }
        if ((onEndDeletePresetDelegate == null))
        {
            onEndDeletePresetDelegate = new EndOperationDelegate(OnEndDeletePreset);
        }
        if ((onDeletePresetCompletedDelegate == null))
        {
            onDeletePresetCompletedDelegate = new SendOrPostCallback(OnDeletePresetCompleted);
        }
        InvokeAsync(onBeginDeletePresetDelegate, new object[] { token, id, deviceId }, onEndDeletePresetDelegate, onDeletePresetCompletedDelegate, userState);
    }

    /// <summary>
    /// Sends newName as given and returns nothing; a service fault is thrown to the caller.
    /// </summary>
    public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName)
    {
        Channel.UpdatePresetName(token, id, deviceId, newName);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginUpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginUpdatePresetName(token, id, deviceId, newName, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void EndUpdatePresetName(System.IAsyncResult result)
    {
        Channel.EndUpdatePresetName(result);
    }
    
    /// <summary>
    /// Four slots: token, id, deviceId, newName. The two strings and the two Guids share types in
    /// pairs, so a mix-up in the order would still cast without error.
    /// </summary>
    private System.IAsyncResult OnBeginUpdatePresetName(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid id = ((System.Guid)(inValues[1]));
        System.Guid deviceId = ((System.Guid)(inValues[2]));
        string newName = ((string)(inValues[3]));
        return BeginUpdatePresetName(token, id, deviceId, newName, callback, asyncState);
    }
    
    /// <summary>
    /// Returns null like the other void operations; an exception from End becomes the Error of
    /// UpdatePresetNameCompleted.
    /// </summary>
    private object[] OnEndUpdatePresetName(System.IAsyncResult result)
    {
        EndUpdatePresetName(result);
        return null;
    }
    
    /// <summary>
    /// Raises a plain AsyncCompletedEventArgs, because a rename yields no value.
    /// </summary>
    private void OnUpdatePresetNameCompleted(object state)
    {
        if ((UpdatePresetNameCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            UpdatePresetNameCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
        }
    }        
    
    public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName)
    {
        UpdatePresetNameAsync(token, id, deviceId, newName, null);
    }
    
    /// <summary>
    /// Packs all four arguments in the order OnBeginUpdatePresetName expects.
    /// </summary>
    public void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState)
    {
        if ((onBeginUpdatePresetNameDelegate == null))
        {
            onBeginUpdatePresetNameDelegate = new BeginOperationDelegate(this.OnBeginUpdatePresetName);
        }
        if ((onEndUpdatePresetNameDelegate == null))
        {
            onEndUpdatePresetNameDelegate = new EndOperationDelegate(this.OnEndUpdatePresetName);
        }
        if ((onUpdatePresetNameCompletedDelegate == null))
        {
            onUpdatePresetNameCompletedDelegate = new SendOrPostCallback(this.OnUpdatePresetNameCompleted);
        }
        InvokeAsync(onBeginUpdatePresetNameDelegate, new object[] { token, id, deviceId, newName }, onEndUpdatePresetNameDelegate, onUpdatePresetNameCompletedDelegate, userState);
    }

    /// <summary>
    /// Takes no position argument: only the token and the preset and device ids are sent to the
    /// service.
    /// </summary>
    public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId)
    {
        Channel.UpdatePresetPosition(token, id, deviceId);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginUpdatePresetPosition(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginUpdatePresetPosition(token, id, deviceId, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void EndUpdatePresetPosition(System.IAsyncResult result)
    {
        Channel.EndUpdatePresetPosition(result);
    }
    
    /// <summary>
    /// Reads back token, id and deviceId from the slots filled by UpdatePresetPositionAsync.
    /// </summary>
    private System.IAsyncResult OnBeginUpdatePresetPosition(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid id = ((System.Guid)(inValues[1]));
        System.Guid deviceId = ((System.Guid)(inValues[2]));
        return BeginUpdatePresetPosition(token, id, deviceId, callback, asyncState);
    }
    
    /// <summary>
    /// Completes the call and supplies no results; any fault surfaces from EndUpdatePresetPosition
    /// and is caught by InvokeAsync.
    /// </summary>
    private object[] OnEndUpdatePresetPosition(System.IAsyncResult result)
    {
        EndUpdatePresetPosition(result);
        return null;
    }
    
    /// <summary>
    /// Without subscribers, the completion and any error from the position update are ignored.
    /// </summary>
    private void OnUpdatePresetPositionCompleted(object state)
    {
        if ((UpdatePresetPositionCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            UpdatePresetPositionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
        }
    }        
    
    public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId)
    {
        UpdatePresetPositionAsync(token, id, deviceId, null);
    }
    
    /// <summary>
    /// Builds the delegates on first use, then starts the call with a three-element argument array.
    /// </summary>
    public void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState)
    {
        if ((onBeginUpdatePresetPositionDelegate == null))
        {
            onBeginUpdatePresetPositionDelegate = new BeginOperationDelegate(this.OnBeginUpdatePresetPosition);
        }
        if ((onEndUpdatePresetPositionDelegate == null))
        {
            onEndUpdatePresetPositionDelegate = new EndOperationDelegate(this.OnEndUpdatePresetPosition);
        }
        if ((onUpdatePresetPositionCompletedDelegate == null))
        {
            onUpdatePresetPositionCompletedDelegate = new SendOrPostCallback(this.OnUpdatePresetPositionCompleted);
        }
        InvokeAsync(onBeginUpdatePresetPositionDelegate, new object[] { token, id, deviceId }, onEndUpdatePresetPositionDelegate, onUpdatePresetPositionCompletedDelegate, userState);
    }

    /// <summary>
    /// Blocking call that returns the Guid the service hands back after creating a preset named
    /// name on deviceId.
    /// </summary>
    public System.Guid CreatePreset(string token, System.Guid deviceId, string name)
    {
        return Channel.CreatePreset(token, deviceId, name);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCreatePreset(string token, System.Guid deviceId, string name, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginCreatePreset(token, deviceId, name, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public System.Guid EndCreatePreset(System.IAsyncResult result)
    {
        return Channel.EndCreatePreset(result);
    }
    
    /// <summary>
    /// Slots: token, deviceId, name; this mirrors the array built in CreatePresetAsync.
    /// </summary>
    private System.IAsyncResult OnBeginCreatePreset(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid deviceId = ((System.Guid)(inValues[1]));
        string name = ((string)(inValues[2]));
        return BeginCreatePreset(token, deviceId, name, callback, asyncState);
    }
    
    /// <summary>
    /// The returned Guid is boxed into a one-element array so CreatePresetCompletedEventArgs can
    /// receive it through Results.
    /// </summary>
    private object[] OnEndCreatePreset(System.IAsyncResult result)
    {
        System.Guid retVal = EndCreatePreset(result);
        return new object[] { retVal };
    }
    
    /// <summary>
    /// Passes Results through even when Error is set, leaving it to the args object and its
    /// subscribers how a failed result is handled.
    /// </summary>
    private void OnCreatePresetCompleted(object state)
    {
        if ((CreatePresetCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            CreatePresetCompleted(this, new CreatePresetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }        
    
    public void CreatePresetAsync(string token, System.Guid deviceId, string name)
    {
        CreatePresetAsync(token, deviceId, name, null);
    }
    
    /// <summary>
    /// userState is returned unchanged in CreatePresetCompleted, which lets a caller match each new
    /// Guid to its own request.
    /// </summary>
    public void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState)
    {
        if ((onBeginCreatePresetDelegate == null))
        {
            onBeginCreatePresetDelegate = new BeginOperationDelegate(OnBeginCreatePreset);
        }
        if ((onEndCreatePresetDelegate == null))
        {
            onEndCreatePresetDelegate = new EndOperationDelegate(OnEndCreatePreset);
        }
        if ((onCreatePresetCompletedDelegate == null))
        {
            onCreatePresetCompletedDelegate = new SendOrPostCallback(OnCreatePresetCompleted);
        }
        InvokeAsync(onBeginCreatePresetDelegate, new object[] { token, deviceId, name }, onEndCreatePresetDelegate, onCreatePresetCompletedDelegate, userState);
    }

    /// <summary>
    /// Sends the ids array as given, together with deviceId; its element order is what the service
    /// receives.
    /// </summary>
    public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids)
    {
        Channel.OrderPresets(token, deviceId, ids);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginOrderPresets(string token, System.Guid deviceId, System.Guid[] ids, System.AsyncCallback callback, object asyncState)
    {
        return Channel.BeginOrderPresets(token, deviceId, ids, callback, asyncState);
    }
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void EndOrderPresets(System.IAsyncResult result)
    {
        Channel.EndOrderPresets(result);
    }

    /// <summary>
    /// Index 2 holds the Guid array. This is a reference cast, so a null entry passes through as a
    /// null ids argument instead of throwing.
    /// </summary>
    private System.IAsyncResult OnBeginOrderPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
    {
        string token = ((string)(inValues[0]));
        System.Guid deviceId = ((System.Guid)(inValues[1]));
        System.Guid[] ids = ((System.Guid[])(inValues[2]));
        return BeginOrderPresets(token, deviceId, ids, callback, asyncState);
    }

    /// <summary>
    /// Void End: returns null, so OrderPresetsCompleted reports no result, only the completion
    /// state.
    /// </summary>
    private object[] OnEndOrderPresets(System.IAsyncResult result)
    {
        EndOrderPresets(result);
        return null;
    }

    /// <summary>
    /// Raises OrderPresetsCompleted with the error, the cancelled flag and userState when a handler
    /// is attached.
    /// </summary>
    private void OnOrderPresetsCompleted(object state)
    {
        if ((OrderPresetsCompleted != null))
        {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            OrderPresetsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
        }
    }        
    
    public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids)
    {
        OrderPresetsAsync(token, deviceId, ids, null);
    }
    
    /// <summary>
    /// Packs token, deviceId and ids for OnBeginOrderPresets, and reports the outcome through
    /// OrderPresetsCompleted on the captured context.
    /// </summary>
    public void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState)
    {
        if ((onBeginOrderPresetsDelegate == null))
        {
            onBeginOrderPresetsDelegate = new BeginOperationDelegate(this.OnBeginOrderPresets);
        }
        if ((onEndOrderPresetsDelegate == null))
        {
            onEndOrderPresetsDelegate = new EndOperationDelegate(this.OnEndOrderPresets);
        }
        if ((onOrderPresetsCompletedDelegate == null))
        {
            onOrderPresetsCompletedDelegate = new SendOrPostCallback(this.OnOrderPresetsCompleted);
        }
        InvokeAsync(onBeginOrderPresetsDelegate, new object[] { token, deviceId, ids }, onEndOrderPresetsDelegate, onOrderPresetsCompletedDelegate, userState);
    }
}
