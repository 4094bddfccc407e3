/*
 * Connects server command service calls for restricted media to the RestrictedMedia playback and
 * live operations, and turns the returned data contracts into service result objects. Each create,
 * update, delete and live call runs through one of two CallWithExceptionHandling overloads. Each
 * overload creates empty fault and warning lists and hands them to a callback, which fills them
 * during the operation. Known exceptions become results with a status instead of propagating. On
 * the normal path, results are built from the same lists, and CalculateResultStatus compares the
 * fault count with the number of distinct requested devices. The two query methods skip the
 * wrapper: they pass errors to the web service exception handler and rethrow them.
 */
#pragma warning disable SYSLIB0004, SYSLIB0005
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Calbevia.EventServer.Common.RestApi;
using Newtonsoft.Json;
using VideoOS.Common.SharedTimeProfile.Configuration.ModelBuilder;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.Management.Server.Configuration.Models;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.RestrictedMediaService.Client;
using VideoOS.Management.Server.RestrictedMediaService.Client.DataContracts;
using VideoOS.Management.Server.RestrictedMediaService.Client.DataTransferModels;
using VideoOS.Management.VmoClient.Core.RestrictedMedia;
using VideoOS.Platform.Client;
using VideoOS.WebService.Common.ServerCommandService;
using FaultDevice = VideoOS.Management.Server.BusinessObjects.FaultDevice;
using WarningDevice = VideoOS.Management.Server.BusinessObjects.WarningDevice;

namespace VideoOS.Management.Server
{
    internal static class ServerCommandServiceRestrictedMediaHandling
    {
        /// <summary>
        /// Sends the device GUIDs as strings and passes the same deviceIds array to the result
        /// builder, so faults on every distinct requested device give Failed rather than
        /// PartlySuccess.
        /// </summary>
        public static RestrictedMediaResult RestrictedMediaCreate(IGeminiRequestContext requestContext, Guid id, Guid[] deviceIds, string header, string description,
            DateTime startTime, DateTime endTime)
        {
            // The id and deviceIds passed here are reused by the catch branches. Error results
            // therefore carry only this id, and a devices-failed exception is judged against this
            // device list.
            return CallWithExceptionHandling(id, deviceIds, (faultDevices, warningDevices) =>
            {
                RestrictedMediaDataContract r = RestrictedMedia.CreatePlayback(requestContext, id.ToString(), deviceIds.Select(d => d.ToString()).ToArray(), 
                    header, description, startTime, endTime, faultDevices);
                return CreatePlaybackResult(r, faultDevices, warningDevices, deviceIds);
            });
        }

        public static RestrictedMediaResult RestrictedMediaUpdate(IGeminiRequestContext requestContext, Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove,
            string header, string description, DateTime startTime, DateTime endTime)
        {
            // Passing null instead of a device list means that a devices-failed exception with
            // faults recorded is reported as PartlySuccess, because there is no requested count to
            // compare with.
            return CallWithExceptionHandling(id, null, (faultDevices, warningDevices) =>
            {
                RestrictedMediaDataContract r = RestrictedMedia.UpdatePlayback(requestContext, id.ToString(),
                    deviceIdsToAdd.Select(d => d.ToString()).ToArray(), deviceIdsToRemove.Select(d => d.ToString()).ToArray(), 
                    header, description, startTime, endTime, faultDevices);

                // The status is PartialSuccess when faultDevices is not empty, otherwise Success.
                // CalculateResultStatus is used without a device list on this path.
                return new RestrictedMediaResult
                {
                    FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                    WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                    RestrictedMedia = ConvertVmo2ScsRestrictedMedia(r),
                    Status = CalculateResultStatus(faultDevices, null)
                };
            });
        }

        public static RestrictedMediaResult RestrictedMediaDelete(IGeminiRequestContext requestContext, Guid id)
        {
            return CallWithExceptionHandling(id, null, (faultDevices, warningDevices) =>
            {
                // Deletion returns nothing to convert. The result echoes only the id, with empty
                // fault and warning arrays and Success. A missing item comes back as Undefined
                // through the wrapper's ObjectNotFoundException branch.
                RestrictedMedia.DeletePlayback(requestContext, id.ToString());
                return new RestrictedMediaResult
                {
                    FaultDevices = Array.Empty<WebService.Common.ServerCommandService.FaultDevice>(),
                    WarningDevices = Array.Empty<WebService.Common.ServerCommandService.WarningDevice>(),
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = RestrictedMediaResultStatus.Success
                };
            });
        }

        public static WebService.Common.ServerCommandService.RestrictedMedia[] QueryAll(IGeminiRequestContext requestContext)
        {
            try
            {
                // The conversion runs inside the try because ToArray forces the lazy Select. A
                // contract whose id is not GUID text therefore fails here and goes through the
                // handler too.
                return RestrictedMedia.QueryAllPlayback(requestContext).Select(ConvertVmo2ScsRestrictedMedia).ToArray();
            }
            catch (Exception ex)
            {
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex, null);
                // The bare throw rethrows the original exception with its stack, so callers of the
                // query methods see exceptions rather than status codes.
                throw;
            }
        }

        public static RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(IGeminiRequestContext requestContext, Guid[] deviceIds, DateTime startTime)
        {
            // Live calls use the device-only overload, because live restrictions are identified by
            // device rather than by a restricted media id.
            return CallWithExceptionHandling(deviceIds, (faultDevices, warningDevices) =>
            {
                RestrictedMediaLiveDataContract[] r = RestrictedMedia.EnterLive(requestContext, deviceIds.Select(d => d.ToString()).ToArray(), startTime, faultDevices);
                return CreateLiveResult(r, faultDevices, warningDevices, deviceIds);
            });
        }

        public static RestrictedMediaResult RestrictedMediaLiveModeExit(IGeminiRequestContext requestContext, Guid id, Guid[] deviceIds, string header, string description,
            DateTime startTime, DateTime endTime)
        {
            // Ends live mode for the devices and produces a playback restriction under the given
            // id. The result therefore has the playback shape and is judged against the same
            // device list.
            return CallWithExceptionHandling(id, deviceIds, (faultDevices, warningDevices) =>
            {
                RestrictedMediaDataContract r = RestrictedMedia.ExitLive(requestContext, id.ToString(), deviceIds.Select(d => d.ToString()).ToArray(), header, description, 
                    startTime, endTime, faultDevices);

                return CreatePlaybackResult(r, faultDevices, warningDevices, deviceIds);
            });
        }

        public static RestrictedMediaLiveResult RestrictedMediaLiveUpdate(IGeminiRequestContext requestContext, Guid[] deviceIds, DateTime startTime)
        {
            return CallWithExceptionHandling(deviceIds, (faultDevices, warningDevices) =>
            {
                RestrictedMediaLiveDataContract[] r = RestrictedMedia.UpdateLive(requestContext, deviceIds.Select(d => d.ToString()).ToArray(), startTime, faultDevices);
                return CreateLiveResult(r, faultDevices, warningDevices, deviceIds);
            });
        }

        public static RestrictedMediaLiveResult RestrictedMediaLiveDelete(IGeminiRequestContext requestContext, Guid[] deviceIds)
        {
            return CallWithExceptionHandling(deviceIds, (faultDevices, warningDevices) =>
            {
                // The device ids returned by DeleteLive become entries with only DeviceId set. The
                // status is still computed against the full requested list, not against the
                // returned ids.
                var deletedLive = RestrictedMedia.DeleteLive(requestContext, deviceIds.Select(d => d.ToString()).ToArray(), faultDevices);

                return new RestrictedMediaLiveResult
                {
                    FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                    WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                    RestrictedMedia = ConvertDeviceIdsToRestrictedMediaLive(deletedLive),
                    Status = CalculateResultStatus(faultDevices, deviceIds)
                };
            });
        }

        public static RestrictedMediaLive[] QueryAllLive(IGeminiRequestContext requestContext)
        {
            try
            {
                // The lazy conversion is not involved here, because the converter materialises a
                // list eagerly. Both the query and the conversion failures reach the handler
                // below.
                return ConvertVmo2ScsRestrictedMediaLive(RestrictedMedia.QueryAllLive(requestContext));
            }
            catch (Exception ex)
            {
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex, null);
                throw;
            }
        }

        #region Private Methods

        /// <summary>
        /// Wraps a playback operation so that expected domain exceptions become a
        /// RestrictedMediaResult carrying the caller's id. Unexpected exceptions are handed to the
        /// exception handler and rethrown.
        /// </summary>
        private static RestrictedMediaResult CallWithExceptionHandling(Guid id, Guid[] deviceIds, Func<List<FaultDevice>, List<WarningDevice>, RestrictedMediaResult> callback)
        {
            // Because these lists are created here and shared with the callback, faults the
            // operation recorded before throwing are still visible to the catch blocks below.
            var faultDevices = new List<FaultDevice>();
            var warningDevices = new List<WarningDevice>();
            try
            {
                return callback.Invoke(faultDevices, warningDevices);
            }
            catch (ObjectNotFoundException)
            {
                // Undefined with null lists reports that the target object was not found. Only the
                // caller's id is echoed.
                return new RestrictedMediaResult
                {
                    FaultDevices = null,
                    WarningDevices = null,
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = RestrictedMediaResultStatus.Undefined
                };
            }
            catch (RestrictedMediaDevicesFailedException)
            {
                // The status depends on deviceIds. Create and LiveModeExit pass their list: if all
                // distinct devices faulted the status is Failed, otherwise PartlySuccess. Update
                // and Delete pass null, so any fault gives PartlySuccess. With no faults recorded,
                // the status is Success.
                return new RestrictedMediaResult
                {
                    FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                    WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = CalculateResultStatus(faultDevices, deviceIds)
                };
            }
            catch (RestrictedMediaFailedException)
            {
                // The status is Failed no matter how many faults were collected, but the collected
                // faults and warnings are still returned to the caller.
                return new RestrictedMediaResult
                {
                    FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                    WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = RestrictedMediaResultStatus.Failed
                };
            }
            catch (FeatureNotLicensedException)
            {
                return new RestrictedMediaResult
                {
                    FaultDevices = null,
                    WarningDevices = null,
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = RestrictedMediaResultStatus.FeatureNotLicensed
                };
            }
            catch (UnauthorizedAccessException)
            {
                // Faults recorded before the authorization failure are kept. An empty list becomes
                // null rather than an empty array, and warnings are dropped.
                return new RestrictedMediaResult
                {
                    FaultDevices = (faultDevices.Count > 0) ? FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices) : null,
                    WarningDevices = null,
                    RestrictedMedia = new WebService.Common.ServerCommandService.RestrictedMedia { Id = id },
                    Status = RestrictedMediaResultStatus.Unauthorized
                };
            }
            catch (Exception ex)
            {
                // Anything not matched above is passed to the web service exception handler and
                // then rethrown unchanged by the bare throw.
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex, null);
                throw;
            }
        }

        /// <summary>
        /// Shared success builder for the create and live-exit paths. The status uses the requested
        /// deviceIds, so a Failed status is possible here as well.
        /// </summary>
        private static RestrictedMediaResult CreatePlaybackResult(RestrictedMediaDataContract restrictedMedia, List<FaultDevice> faultDevices, List<WarningDevice> warningDevices, Guid[] deviceIds)
        {
            return new RestrictedMediaResult
            {
                FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                RestrictedMedia = ConvertVmo2ScsRestrictedMedia(restrictedMedia),
                Status = CalculateResultStatus(faultDevices, deviceIds)
            };
        }

        /// <summary>
        /// new Guid(string) throws FormatException for text that is not a GUID, and Select throws
        /// ArgumentNullException on null DeviceIds. Either one fails the whole call, through the
        /// caller's general handler.
        /// </summary>
        private static WebService.Common.ServerCommandService.RestrictedMedia ConvertVmo2ScsRestrictedMedia(RestrictedMediaDataContract restrictedMedia)
        {
            return new WebService.Common.ServerCommandService.RestrictedMedia
            {
                Id = new Guid(restrictedMedia.Id),
                DeviceIds = restrictedMedia.DeviceIds.Select(d => new Guid(d)).ToArray(),
                LastModified = restrictedMedia.LastModified,
                UserName = restrictedMedia.UserName,
                Header = restrictedMedia.Header,
                Description = restrictedMedia.Description,
                StartTime = restrictedMedia.StartTime,
                EndTime = restrictedMedia.EndTime,
            };
        }

        /// <summary>
        /// Mirrors the playback overload, but the error results echo the requested devices as live
        /// entries with only DeviceId set. A null deviceIds gives a null RestrictedMedia.
        /// </summary>
        private static RestrictedMediaLiveResult CallWithExceptionHandling(Guid[] deviceIds, Func<List<FaultDevice>, List<WarningDevice>, RestrictedMediaLiveResult> callback)
        {
            var faultDevices = new List<FaultDevice>();
            var warningDevices = new List<WarningDevice>();
            try
            {
                return callback.Invoke(faultDevices, warningDevices);
            }
            catch (ObjectNotFoundException)
            {
                return new RestrictedMediaLiveResult
                {
                    FaultDevices = null,
                    WarningDevices = null,
                    RestrictedMedia = ConvertDeviceIdsToRestrictedMediaLive(deviceIds),
                    Status = RestrictedMediaResultStatus.Undefined
                };
            }
            catch (RestrictedMediaDevicesFailedException)
            {
                return new RestrictedMediaLiveResult
                {
                    FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                    RestrictedMedia = ConvertDeviceIdsToRestrictedMediaLive(deviceIds),
                    Status = CalculateResultStatus(faultDevices, deviceIds)
                };
            }
            catch (FeatureNotLicensedException)
            {
                return new RestrictedMediaLiveResult
                {
                    FaultDevices = null,
                    WarningDevices =null,
                    RestrictedMedia = ConvertDeviceIdsToRestrictedMediaLive(deviceIds),
                    Status = RestrictedMediaResultStatus.FeatureNotLicensed
                };
            }
            catch (UnauthorizedAccessException)
            {
                return new RestrictedMediaLiveResult
                {
                    FaultDevices = null,
                    WarningDevices = null,
                    RestrictedMedia = ConvertDeviceIdsToRestrictedMediaLive(deviceIds),
                    Status = RestrictedMediaResultStatus.Unauthorized
                };
            }
            catch (Exception ex)
            {
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex, null);
                throw;
            }
        }

        /// <summary>
        /// Live counterpart of CreatePlaybackResult. It converts every returned live contract and
        /// judges the status against the requested device ids.
        /// </summary>
        private static RestrictedMediaLiveResult CreateLiveResult(RestrictedMediaLiveDataContract[] restrictedMedia, List<FaultDevice> faultDevices, List<WarningDevice> warningDevices, Guid[] deviceIds)
        {
            return new RestrictedMediaLiveResult
            {
                FaultDevices = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices),
                WarningDevices = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices),
                RestrictedMedia = ConvertVmo2ScsRestrictedMediaLive(restrictedMedia),
                Status = CalculateResultStatus(faultDevices, deviceIds)
            };
        }

        /// <summary>
        /// Example: with 2 faults and deviceIds {a, b, b}, there are 2 distinct devices, so the
        /// status is Failed. With deviceIds {a, b, c} the status is PartlySuccess. With null
        /// deviceIds it is PartlySuccess. With no faults it is always Success.
        /// </summary>
        private static RestrictedMediaResultStatus CalculateResultStatus(List<FaultDevice> faultDevices, IEnumerable<Guid> deviceIds)
        {
            if (faultDevices.Count > 0)
            {
                // Distinct keeps repeated ids in a request from inflating the count. It does not
                // check that the faulted devices are the same ones that were requested; it
                // compares counts only.
                return (deviceIds == null || faultDevices.Count != deviceIds.Distinct().Count()) ? RestrictedMediaResultStatus.PartlySuccess : RestrictedMediaResultStatus.Failed;
            }

            return RestrictedMediaResultStatus.Success;
        }

        private static RestrictedMediaLive[] ConvertVmo2ScsRestrictedMediaLive(RestrictedMediaLiveDataContract[] restrictedMediaLiveDataContractCollection)
        {
            var restrictedMediaLiveCollection = new List<RestrictedMediaLive>();
            // Keeps the input order. ToList throws on a null array, and a DeviceId that is not
            // GUID text throws FormatException.
            restrictedMediaLiveDataContractCollection.ToList().ForEach(rm => restrictedMediaLiveCollection.Add(new RestrictedMediaLive()
            {
                DeviceId = new Guid(rm.DeviceId),
                LastModified = rm.LastModified,
                UserName = rm.UserName,
                StartTime = rm.StartTime
            }));
            return restrictedMediaLiveCollection.ToArray();
        }

        private static RestrictedMediaLive[] ConvertDeviceIdsToRestrictedMediaLive(IEnumerable<Guid> deviceIds)
        {
            // The null-conditional operator makes a null input yield null rather than an empty
            // array. The live error branches rely on this when deviceIds is null.
            return deviceIds?.Select(id => new RestrictedMediaLive() { DeviceId = id }).ToArray();
        }

        #endregion Private Methods

    }

    /// <summary>
    /// Custom exception for granular TBAC logic.
    /// </summary>
    [Serializable]
    public class TimeBasedUnauthorizedAccessException : Exception
    {
        /// <summary>
        /// Uses the resource message VMO61008 by default. Because this type derives from Exception
        /// rather than UnauthorizedAccessException, the wrappers' Unauthorized branches do not
        /// match it. Thrown inside a callback, it would reach the general handler and be rethrown.
        /// </summary>
        public TimeBasedUnauthorizedAccessException() : this(VmoResources.VMO61008)
        {
        }

        public TimeBasedUnauthorizedAccessException(string message) : base(message)
        {
        }

        public TimeBasedUnauthorizedAccessException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo during deserialization, which the
        /// [Serializable] attribute on this type requires for formatter-based serialization.
        /// </summary>
        protected TimeBasedUnauthorizedAccessException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
