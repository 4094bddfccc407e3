/*
 * Wraps the recorder's SOAP command service so drivers can send PTZ, preset, lens and sequence
 * requests for a device by its identifier. Every public call goes through CallWithRetry, which
 * holds one lock across the call, so calls never overlap and the proxy is never swapped while
 * another call is using it. A failed SOAP or web call disposes the proxy, builds a new one against
 * the info provider's host and then runs the same call once more. Relative moves are first turned
 * into a named move, then reduced to unit direction and speed values and converted into the
 * service's argument arrays.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Web.Services.Protocols;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;

namespace VideoOS.ICPSyvenexDriver.Proxies.Recorder
{
    internal class RecorderCommandServiceWrapper : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Replaced by Initialize after each failed first attempt, so read it only inside the
        /// lambdas passed to CallWithRetry and never keep a reference of your own.
        /// </summary>
        private RecorderCommandService _recorderCommandService;
        private bool _disposedValue;
        /// <summary>
        /// The last pan, tilt and zoom values and speeds that Move sent. Move compares against
        /// these to skip identical requests. Calls to PtzMoveStart from outside Move do not update
        /// them.
        /// </summary>
        private double _lastPan;
        private double _lastTilt;
        private double _lastZoom;
        private double _lastPanSpeed;
        private double _lastTiltSpeed;
        private double _lastZoomSpeed;
            
        private readonly IInfoProvider _infoProvider;
        /// <summary>
        /// Held across both attempts in CallWithRetry, so the proxy replacement done by Initialize
        /// cannot happen while another thread is inside a call.
        /// </summary>
        private readonly object _proxyLock = new object();
        /// <summary>
        /// Relative path appended to the info provider's host and port, under the scheme that the
        /// provider's Uri carries.
        /// </summary>
        private static string _path = "recordercommandservice/recordercommandservice.asmx";

        #endregion

        #region Enums 

        /// <summary>
        /// FindCommandData returns these member names as strings, and UpdateMoveArgumentsByType
        /// parses them back, so renaming a member changes both sides. Home is parsed but has no
        /// case, so it leaves the arguments unchanged.
        /// </summary>
        private enum PtzMoveRelativeType
        {
            Up, 
            Upright,
            Right,
            Downright,
            Down,
            DownLeft,
            Left,
            UpLeft,
            Home,
            ZoomIn,
            ZoomOut
        }

        /// <summary>
        /// Each constant equals its own name. The names are not members of PtzMoveRelativeType, so
        /// UpdateMoveArgumentsByType leaves their movement values as they are.
        /// </summary>
        private static class LensCommandData
        {
            public const string BrightnessDown = nameof(BrightnessDown);
            public const string ShutterReset = nameof(ShutterReset);
            public const string ShutterDown = nameof(ShutterDown);
            public const string IrisUp = nameof(IrisUp);
            public const string IrisReset = nameof(IrisReset);
            public const string IrisDown = nameof(IrisDown);
            public const string GainUp = nameof(GainUp);
            public const string GainReset = nameof(GainReset);
            public const string ShutterUp = nameof(ShutterUp);
            public const string GainDown = nameof(GainDown);
            public const string FocusUp = nameof(FocusUp);
            public const string FocusStop = nameof(FocusStop);
            public const string FocusDownStart = nameof(FocusDownStart);
            public const string FocusDown = nameof(FocusDown);
            public const string FocusAuto = nameof(FocusAuto);
            public const string BrightnessUp = nameof(BrightnessUp);
            public const string BrightnessReset = nameof(BrightnessReset);
            public const string FocusUpStart = nameof(FocusUpStart);
        }

        #endregion

        #region Public methods

        public RecorderCommandServiceWrapper(IInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
            // Must follow the assignment above, because Initialize reads the provider's Uri to
            // build the proxy URL.
            Initialize();
        }
        
        public SequenceEntry[] SequencesGetAroundWithSpan(Guid syvenexDeviceId, Guid sequenceType, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            // Returns null when both attempts fail or the driver has stopped, so callers must
            // handle a null array.
            return CallWithRetry(() => _recorderCommandService.SequencesGetAroundWithSpan(_infoProvider.QueryToken(), syvenexDeviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter));
        }

        public void PtzMoveRelative(Guid syvenexDeviceId, PtzArgs ptzArguments, bool ptzSupportDiagonal)
        {
            // A null result means no pan, tilt, zoom or lens movement could be named, and then no
            // request is sent at all.
            var commandData = FindCommandData(ptzArguments, ptzSupportDiagonal);
            if (commandData != null)
            {
                // Changes the caller's own PtzArgs in place. For example, Pan = 0.3 with no tilt
                // becomes "Right", so Pan and PanSpeed are both set to 1 before the conversion.
                UpdateMoveArgumentsByType(ptzArguments, commandData);
                var newPtzArgs = ConvertPtzArgsToServiceArguments(ptzArguments);
                CallWithRetry(() =>
                {
                    _recorderCommandService.PTZMoveRelative(_infoProvider.QueryToken(),
                        syvenexDeviceId, newPtzArgs);
                });
            }
        }

        public void PtzMoveAbsolute(Guid syvenexDeviceId, PtzArgs ptzArguments)
        {
            var newPtzArgs = ConvertPtzArgsToServiceArguments(ptzArguments);
            CallWithRetry(() =>
            {
                _recorderCommandService.PTZMoveAbsolute(_infoProvider.QueryToken(), syvenexDeviceId, newPtzArgs);
            });
        }

        public PtzArgs PtzGetAbsolutePosition(Guid syvenexDeviceId)
        {
            // The token is fetched inside the lambda, so the retry after Initialize also gets a
            // fresh token.
            var ptzArgs = CallWithRetry(() => _recorderCommandService.PTZGetAbsolutePosition(_infoProvider.QueryToken(), syvenexDeviceId));
            // Null here covers two cases: the service returned no position, or both attempts
            // failed and CallWithRetry returned the default.
            if (ptzArgs != null)
            {
                return ConvertServiceArgumentsToPtzArgs(ptzArgs);
            }
            else
            {
                return null;
            }
        }

        public void PtzRectangle(Guid syvenexDeviceId, double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight)
        {
            CallWithRetry(() =>
            {
                // The service takes the image size first and then the edges in the order left,
                // top, bottom, right. The order differs from this method's parameters, so keep the
                // mapping when editing either side.
                _recorderCommandService.PTZRectangle(_infoProvider.QueryToken(), syvenexDeviceId, imageWidth, imageHeight, positionLeft, positionTop, positionBottom, positionRight);
            });
        }

        public void PtzCenter(Guid syvenexDeviceId, double positionX, double positionY, double imageWidth, double imageHeight, double zoom)
        {
            CallWithRetry(() =>
            {
                // Image size comes first, then the point and then the zoom, as in PtzRectangle.
                _recorderCommandService.PTZCenter(_infoProvider.QueryToken(), syvenexDeviceId, imageWidth, imageHeight, positionX, positionY, zoom);
            });
        }

        public void PtzMoveHome(Guid syvenexDeviceId)
        {
            CallWithRetry(() =>
            {
                _recorderCommandService.PTZMoveHome(_infoProvider.QueryToken(), syvenexDeviceId);
            });
        }

        public void PresetMoveTo(Guid syvenexDeviceId, string presetName)
        {
            CallWithRetry(() => 
            {
                _recorderCommandService.PresetMoveTo(_infoProvider.QueryToken(), syvenexDeviceId, presetName);
            });
        }

        public void PtzMoveStop(Guid syvenexDeviceId)
        {
            CallWithRetry(() =>
            {
                _recorderCommandService.PTZMoveStop(_infoProvider.QueryToken(), syvenexDeviceId);
            });
        }

        public void Move(Guid syvenexDeviceId, PtzArgs ptzArguments)
        {
            // Skips the start request when all six values are within double.Epsilon of the last
            // ones sent. For example, two calls in a row with Pan 0.5 and PanSpeed 1 send only the
            // first. The cache is updated before the call, so a failed send is not retried by the
            // next identical call.
            if (Math.Abs(ptzArguments.PanSpeed - _lastPanSpeed) > double.Epsilon ||
                Math.Abs(ptzArguments.TiltSpeed - _lastTiltSpeed) > double.Epsilon ||
                Math.Abs(ptzArguments.ZoomSpeed - _lastZoomSpeed) > double.Epsilon ||
                Math.Abs(ptzArguments.Pan - _lastPan) > double.Epsilon ||
                Math.Abs(ptzArguments.Tilt - _lastTilt) > double.Epsilon ||
                Math.Abs(ptzArguments.Zoom - _lastZoom) > double.Epsilon)
            {
                _lastPan = ptzArguments.Pan;
                _lastTilt = ptzArguments.Tilt;
                _lastZoom = ptzArguments.Zoom;
                _lastPanSpeed = ptzArguments.PanSpeed;
                _lastTiltSpeed = ptzArguments.TiltSpeed;
                _lastZoomSpeed = ptzArguments.ZoomSpeed;
                PtzMoveStart(syvenexDeviceId, ptzArguments);
            }

            string lensCommand = null;
            // Auto focus takes priority. Otherwise the sign of the focus movement picks the
            // command: -0.4 gives FocusUpStart, 0 gives FocusStop and 0.7 gives FocusDownStart.
            // When focus is neither auto nor available, no second request follows.
            if (ptzArguments.GetAuto("focus"))
                lensCommand = LensCommandData.FocusAuto;
            else if (ptzArguments.Available("focus"))
            {
                switch (Math.Sign(ptzArguments.GetMovement("focus")))
                {
                    case -1:
                        lensCommand = LensCommandData.FocusUpStart;
                        break;
                    case 0:
                        lensCommand = LensCommandData.FocusStop;
                        break;
                    case 1:
                        lensCommand = LensCommandData.FocusDownStart;
                        break;
                }
            }

            if (lensCommand != null)
            {
                // The second request uses a new argument set that holds only focus entries, so it
                // carries no pan, tilt or zoom values and does not repeat the move sent above.
                ptzArguments = new PtzArgs();
                ptzArguments.SetMovement("focus", 0);
                ptzArguments.SetSpeed("focus", 0);
                ptzArguments.SetAuto("focus", true);
                PtzMoveStart(syvenexDeviceId, ptzArguments);
            }
        }

        public void PtzMoveStart(Guid syvenexDeviceId, PtzArgs ptzArguments)
        {
            var newPtzArgs = ConvertPtzArgsToServiceArguments(ptzArguments);
            CallWithRetry(() =>
            {
                _recorderCommandService.PTZMoveStart(_infoProvider.QueryToken(), syvenexDeviceId, newPtzArgs);
            });
        }

        /// <summary>
        /// The command string is passed through unchanged. Any failure is swallowed by
        /// CallWithRetry, so callers get no sign of whether it arrived.
        /// </summary>
        public void SendDriverCommand(Guid syvenexDeviceId, string command)
        {
            CallWithRetry(() =>
            {
                _recorderCommandService.SendDriverCommand(_infoProvider.QueryToken(), syvenexDeviceId, command);
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Performs the provided call and if it fails for any known reason it will recreate the proxy and tries once more. 
        /// </summary>
        private void CallWithRetry(Action call)
        {
            // Adapts a void call to the generic overload by returning a dummy value, so both
            // overloads share the same lock and retry rules.
            CallWithRetry(() =>
            {
                call();
                return false;
            });
        }

        /// <summary>
        /// Performs the provided call and if it fails for any known reason it will recreate the proxy and tries once more. 
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            // Only SoapException, WebException and ICPDriverStoppedException are caught. Any other
            // exception leaves through the lock statement, which releases the lock, with no retry
            // and no proxy rebuild.
            if (call == null) throw new ArgumentNullException(nameof(call));
            lock (_proxyLock)
            {
                // Returning from inside the try skips the retry path entirely. Only the two caught
                // transport errors fall through to Initialize.
                try
                {
                    return call();

                }
#pragma warning disable 168
                catch (SoapException ex)
                {
                }
                catch (WebException ex)
                {
                }
                catch (ICPDriverStoppedException ex)
                {
                    return default(TResult);    // When driver is stopped we have no hope of getting a response.                   
                }

                // Something went wrong - recreate the proxy and try once more.
                Initialize();

                // The second attempt runs on the new proxy. Because the lambda calls QueryToken
                // again, it also uses a token fetched after the failure.
                try
                {
                    return call();
                }
                catch (SoapException ex)
                {
                    // Do nothing as this is the last time we have.
                }
                catch (WebException ex)
                {
                    // Do nothing as this is the last time we have.
                }
                catch (ICPDriverStoppedException ex)
                {
                }

                // Reached when both attempts failed or the driver stopped during the retry.
                // Reference results become null and value results become their default, for
                // example false or zero.
                return default(TResult);
#pragma warning restore 168
            }
        }

        /// <summary>
        /// Creates a proxy and initializes the url according to the configured info provider.
        /// </summary>
        private void Initialize()
        {
            // The old proxy is disposed before it is replaced. The null check covers the first
            // call from the constructor, when no proxy exists yet.
            _recorderCommandService?.Dispose();
            _recorderCommandService = new RecorderCommandService();
            // Keeps the scheme, host and port of the provider's Uri but replaces its path with
            // _path, so any path or query on the provider's Uri is dropped.
            _recorderCommandService.Url = new UriBuilder(_infoProvider.Uri.Scheme, _infoProvider.Uri.Host, _infoProvider.Uri.Port, _path).Uri.AbsoluteUri; 
        }

        /// <summary>
        /// Rebuilds the driver's PtzArgs from the service's arrays. Any null array is skipped, so a
        /// missing section leaves those names unset instead of throwing.
        /// </summary>
        private static PtzArgs ConvertServiceArgumentsToPtzArgs(PTZArgs ptzArgs)
        {
            var ptzArguments = new PtzArgs();
            if (ptzArgs.movement != null)
            {
                foreach (var movement in ptzArgs.movement)
                {
                    ptzArguments.SetMovement(movement.name, movement.value);
                }
            }

            if (ptzArgs.speed != null)
            {
                foreach (var speedArgs in ptzArgs.speed)
                {
                    ptzArguments.SetSpeed(speedArgs.name, speedArgs.value);
                }
            }

            if (ptzArgs.automatic != null)
            {
                foreach (var automaticArgs in ptzArgs.automatic)
                {
                    ptzArguments.SetAuto(automaticArgs.name, automaticArgs.value);
                }
            }

            // The Normalized flag is copied unchanged, so the values keep whatever scale the
            // service reported.
            ptzArguments.Normalized = ptzArgs.Normalized;

            return ptzArguments;
        }

        /// <summary>
        /// Produces arrays that are never null: an argument set with no speeds, for example, yields
        /// an empty speed array, not a missing one.
        /// </summary>
        private static PTZArgs ConvertPtzArgsToServiceArguments(PtzArgs ptzArguments)
        {
            var newPtzArgs = new PTZArgs();
            var movementList = new ArrayList();
            // The list elements are cast here, so every entry must be a PtzPairDouble, or the loop
            // throws InvalidCastException.
            foreach (PtzPairDouble movement in ptzArguments.GetMovementList())
            {
                var newMovement = new PTZPairDouble();
                newMovement.name = movement.Name;
                newMovement.value = movement.Value;
                movementList.Add(newMovement);
            }
            newPtzArgs.movement = (PTZPairDouble[])movementList.ToArray(typeof(PTZPairDouble));

            var speedList = new ArrayList();
            foreach (PtzPairDouble speed in ptzArguments.GetSpeedList())
            {
                var newSpeed = new PTZPairDouble();
                newSpeed.name = speed.Name;
                newSpeed.value = speed.Value;
                speedList.Add(newSpeed);
            }
            newPtzArgs.speed = (PTZPairDouble[])speedList.ToArray(typeof(PTZPairDouble));

            var automaticList = new ArrayList();
            foreach (PtzPairBoolean automatic in ptzArguments.GetAutomaticList())
            {
                var newAutomatic = new PTZPairBoolean();
                newAutomatic.name = automatic.Name;
                newAutomatic.value = automatic.Value;
                automaticList.Add(newAutomatic);
            }
            newPtzArgs.automatic = (PTZPairBoolean[])automaticList.ToArray(typeof(PTZPairBoolean));

            newPtzArgs.Normalized = ptzArguments.Normalized;

            return newPtzArgs;
        }

        /// <summary>
        /// Sets unit direction and unit speed for the named move. Negative tilt means up and
        /// negative zoom means zoom out, matching FindCommandData. Parsing ignores case. Lens names
        /// such as IrisUp are not in the enum, so they keep their own movement unchanged.
        /// </summary>
        private static void UpdateMoveArgumentsByType(PtzArgs ptzArguments, string ptzMoveType)
        {
           // Names that do not parse, such as the lens command names, return here without changing
           // anything. The case-insensitive parse also accepts "upright" for Upright.
           if (!Enum.TryParse(ptzMoveType, true, out PtzMoveRelativeType moveType))
               return;
           switch (moveType)
            {
                case PtzMoveRelativeType.Up:
                    ptzArguments.Tilt = -1;
                    ptzArguments.TiltSpeed = 1;
                    break;
                case PtzMoveRelativeType.Upright:
                    ptzArguments.Tilt = -1;
                    ptzArguments.TiltSpeed = 1;
                    ptzArguments.Pan = 1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.Right:
                    ptzArguments.Pan = 1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.Downright:
                    ptzArguments.Tilt = 1;
                    ptzArguments.TiltSpeed = 1;
                    ptzArguments.Pan = 1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.Down:
                    ptzArguments.Tilt = 1;
                    ptzArguments.TiltSpeed = 1;
                    break;
                case PtzMoveRelativeType.DownLeft:
                    ptzArguments.Tilt = 1;
                    ptzArguments.TiltSpeed = 1;
                    ptzArguments.Pan = -1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.Left:
                    ptzArguments.Pan = -1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.UpLeft:
                    ptzArguments.Tilt = -1;
                    ptzArguments.TiltSpeed = 1;
                    ptzArguments.Pan = -1;
                    ptzArguments.PanSpeed = 1;
                    break;
                case PtzMoveRelativeType.ZoomIn:
                    ptzArguments.Zoom = 1;
                    ptzArguments.ZoomSpeed = 1;
                    break;
                case PtzMoveRelativeType.ZoomOut:
                    ptzArguments.Zoom = -1;
                    ptzArguments.ZoomSpeed = 1;
                    break;
                // Home and any later enum members end up here and leave the arguments unchanged.
                default: return;
            }
        }
        
        /// <summary>
        /// Checks in this order: pan only, tilt only, diagonal (only when ptzSupportDiagonal is
        /// true), then zoom. With both pan and tilt available but no diagonal support, only zoom is
        /// checked. Pan 0.5 with Tilt -0.2 and diagonal support gives "Upright".
        /// </summary>
        private static string FindCommandData(PtzArgs ptzArguments, bool ptzSupportDiagonal = false)
        {
            string commandData = null;
            // A pan-only request with Pan exactly 0 names no move here. The zoom branch is then
            // skipped by the else chain, so only the lens lookup below can still produce a
            // command.
            if (ptzArguments.PanAvailable && !ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0)
                {
                    commandData = PtzMoveRelativeType.Left.ToString();
                }
                else if (ptzArguments.Pan > 0)
                {
                    commandData = PtzMoveRelativeType.Right.ToString();
                }
            }
            else if (ptzArguments.TiltAvailable && !ptzArguments.PanAvailable)
            {
                if (ptzArguments.Tilt < 0)
                {
                    commandData = PtzMoveRelativeType.Up.ToString();
                }
                else if (ptzArguments.Tilt > 0)
                {
                    commandData = PtzMoveRelativeType.Down.ToString();
                }
            }
            else if (ptzSupportDiagonal && ptzArguments.PanAvailable && ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0 && ptzArguments.Tilt < 0)
                {
                    commandData = PtzMoveRelativeType.UpLeft.ToString();
                }
                else if (ptzArguments.Pan > 0 && ptzArguments.Tilt < 0)
                {
                    commandData = PtzMoveRelativeType.Upright.ToString();
                }
                else if (ptzArguments.Pan < 0 && ptzArguments.Tilt > 0)
                {
                    commandData = PtzMoveRelativeType.DownLeft.ToString();
                }
                else if (ptzArguments.Pan > 0 && ptzArguments.Tilt > 0)
                {
                    commandData = PtzMoveRelativeType.Downright.ToString();
                }
            }
            else if (ptzArguments.ZoomAvailable)
            {
                if (ptzArguments.Zoom < 0)
                {
                    commandData = PtzMoveRelativeType.ZoomOut.ToString();
                }
                else if (ptzArguments.Zoom > 0)
                {
                    commandData = PtzMoveRelativeType.ZoomIn.ToString();
                }
            }
            // Runs on every path, but only fills in a command when no pan, tilt or zoom move was
            // found.
            commandData = FindCommandDataByMovementName(ptzArguments, commandData);
            return commandData;
        }

        /// <summary>
        /// Checks iris, then gain, shutter and brightness, and uses the first one available. A
        /// value of 0 selects the reset command, not no command. For example, gain -2 with iris
        /// unavailable gives GainDown. Returns null when none of the four is available.
        /// </summary>
        private static string FindCommandDataByMovementName(PtzArgs ptzArguments, string commandData)
        {
            if (commandData == null)
            {
                if (ptzArguments.Available("iris"))
                {
                    double ptzIrisValue = ptzArguments.GetMovement("iris");
                    if (ptzIrisValue < 0)
                    { commandData = LensCommandData.IrisDown; }
                    else if(ptzIrisValue > 0)
                    { commandData = LensCommandData.IrisUp; }
                    else
                    { commandData = LensCommandData.IrisReset; }
                }
                else if (ptzArguments.Available("gain"))
                {
                    Double ptzGainValue = ptzArguments.GetMovement("gain");
                    if (ptzGainValue < 0)
                    { commandData = LensCommandData.GainDown; }
                    else if(ptzGainValue > 0)
                    { commandData = LensCommandData.GainUp; }
                    else
                    { commandData = LensCommandData.GainReset; }
                }
                else if (ptzArguments.Available("shutter"))
                {
                    double ptzShutterValue = ptzArguments.GetMovement("shutter");
                    if(ptzShutterValue < 0)
                    { commandData = LensCommandData.ShutterDown; }
                    else if (ptzShutterValue > 0)
                    { commandData = LensCommandData.ShutterUp; }
                    else
                    { commandData = LensCommandData.ShutterReset; }
                }
                else if (ptzArguments.Available("brightness"))
                {
                    double ptzBrightnessValue = ptzArguments.GetMovement("brightness");
                    if(ptzBrightnessValue < 0)
                    { commandData = LensCommandData.BrightnessDown; }
                    else if(ptzBrightnessValue > 0)
                    { commandData = LensCommandData.BrightnessUp; }
                    else
                    { commandData = LensCommandData.BrightnessReset; }
                }
            }

            return commandData;
        }

        /// <summary>
        /// The flag makes repeated Dispose calls harmless. With disposing false nothing is
        /// released, because the proxy is a managed object and there is no finalizer here.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if( !_disposedValue )
            {
                if( disposing )
                {
                    _recorderCommandService.Dispose();
                }

                _disposedValue = true;
            }
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Disposes the current proxy, which may be a replacement that CallWithRetry built after a
        /// failure.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
        }

        #endregion 
    }
}
