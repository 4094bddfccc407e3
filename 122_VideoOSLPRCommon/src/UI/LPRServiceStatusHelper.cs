/*
 * Turns one status response from the LPR service into localized display strings and flags, once,
 * in the constructor; the static AreStatusErrorsEqual compares only the error parts of two
 * responses. The constructor reads the response in three stages: a null response, service-level
 * errors chosen by priority, or a per-source tally when the service reports no errors. A separate
 * stage then fills uptime, CPU, memory, plate count and one status model per video source, but
 * only when the response carries a Status block. Message texts come from the resource managers in
 * the given culture, while numbers and dates are formatted with the current thread culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Common.UI.Resources;

namespace VideoOS.LPR.Common.UI
{
    /// <summary>
    /// Readonly helper class that creates human readabe strings from <see cref="GetStatusResp"/>.
    /// <para>The helper class is immutable when constructed.</para>
    /// </summary>
    public class LPRServiceStatusHelper
    {
        #region Public properties

        /// <summary>
        /// Error-, warning- or ok-text describing the status.
        /// </summary>
        public string StatusText { get; private set; }

        /// <summary>
        /// Flag representing if an error is present or not.
        /// </summary>
        public bool Error { get; private set; }

        /// <summary>
        /// Flag representing if a warning is present or not.
        /// </summary>
        public bool Warning { get; private set; }

        /// <summary>
        /// String representing LPR Server uptime
        /// </summary>
        public string UptimeText { get; private set; }

        /// <summary>
        /// String representing the LPR Server CPU usage
        /// </summary>
        public string CpuUsageText { get; private set; }

        /// <summary>
        /// String representing the available memory in the LPR Server
        /// </summary>
        public string MemoryAvailableText { get; private set; }


        /// <summary>
        /// String representing the total amount of detected license plate since LPR Server started.
        /// </summary>
        public string LicensePlatesDetectedText { get; private set; }

        /// <summary>
        /// Immutable read-only list of <see cref="LPRServiceStatus.VideoSourceStatusModel"/> with information for each video source.
        /// </summary>
        public ReadOnlyCollection<LPRServiceStatus.VideoSourceStatusModel> VideoSourceStatusModels { get; private set; }

        #endregion

        #region .ctor

        /// <summary>
        /// Helper class for abstracting the parsing of the <see cref="GetStatusResp"/>.<br/>
        /// <para>The object is immutable and can be freely accessed from any thread.</para>
        /// </summary>
        /// <param name="statusResponse">The status response as received from the LPR service.</param>
        /// <param name="culture">Language for the generated strings.</param>
        public LPRServiceStatusHelper(GetStatusResp statusResponse, CultureInfo culture)
        {
            // Every text starts empty and both flags start false, so an early return or a missing
            // Status block leaves blank text rather than null; VideoSourceStatusModels gets no
            // default here.
            StatusText = string.Empty;
            Error = false;
            Warning = false;
            UptimeText = string.Empty;
            CpuUsageText = string.Empty;
            MemoryAvailableText = string.Empty;
            LicensePlatesDetectedText = string.Empty;

            // No response at all is reported as an error and ends the constructor, so every other
            // text stays empty and VideoSourceStatusModels stays null.
            if (statusResponse == null)
            {
                Error = true;
                StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusWebServiceNotRespondingError", culture);
                return;
            }

            // Any service-level error wins over the per-source tally below, so video sources are
            // not counted when one is present.
            if (statusResponse.Errors != ServiceErrors.None)
            {
                Error = true;
                // Only one message is shown, picked by the order of these checks; if both
                // SurveillanceSystemConnectionError and WebServiceError are set, only the
                // connection message appears.
                if (statusResponse.Errors.HasFlag(ServiceErrors.SurveillanceSystemConnectionError))
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusSurveillanceSystemConnectionError", culture);
                }
                else if (statusResponse.Errors.HasFlag(ServiceErrors.WebServiceError))
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusWebServiceError", culture);
                }
                else if (statusResponse.Errors.HasFlag(ServiceErrors.LicensePlatesPollError))
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusLicensePlatesPollError", culture);
                }
                else if (statusResponse.Errors.HasFlag(ServiceErrors.RunningOnOtherSystem))
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusLPRServerRegisteredOnAnotherSystem", culture);
                }
                else
                {
                    // Reached when the error bits match none of the four flags tested above.
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusUnknownError", culture);
                } 
            }
            else
            {
                // A source counts as faulty or running by its error name alone; warnings and None
                // both count as running here.
                int runningVideoSources = 0;
                int faulty = 0;
                if (statusResponse.VideoSourceStatuses != null)
                {
                    foreach (VideoSourceStatus vss in statusResponse.VideoSourceStatuses)
                    {
                        var error = vss.Errors;
                        // Classification uses the enum value's name, so ErrorCameraNotAvailable is
                        // faulty while WarningUnspecified and None are running; a value with no
                        // name formats as digits and so counts as running.
                        if (error.ToString().StartsWith("Error", StringComparison.Ordinal))
                        {
                            faulty++;
                        }
                        else
                        {
                            runningVideoSources++;
                        }
                    }
                }
                
                // One faulty source is enough for a warning; an empty or null source list falls
                // through to the "no video sources" message.
                if (faulty > 0)
                {
                    Warning = true;
                    // The format receives the running count and the total; for example, 3 running
                    // and 1 faulty yields the arguments 3 and 4.
                    StatusText = string.Format(CultureInfo.CurrentCulture,
                            ClientStrings.ResourceManager.GetString("ServiceStatusVideoSourcesRunning", culture),
                            runningVideoSources, faulty + runningVideoSources);
                }
                else if(runningVideoSources > 0)
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusOK", culture);
                }
                else
                {
                    StatusText = ClientStrings.ResourceManager.GetString("ServiceStatusOKNoVideoSources", culture);
                }
            }

            // Uptime and the per-source models depend on this block, so when Status is null
            // VideoSourceStatusModels is never assigned and stays null.
            if (statusResponse.Status != null)
            {
                // calculate the time span from service start time to now
                TimeSpan uptime = DateTime.UtcNow - statusResponse.Status.ServiceStartTime.ToUniversalTime();
                // drop fractions of a second
                uptime    = new TimeSpan(uptime.Days, uptime.Hours, uptime.Minutes, uptime.Seconds);
                // ToUniversalTime leaves a Utc start time unchanged and treats Local or
                // Unspecified as local time. A start of 10:00:00.750 with now at 12:30:05.900
                // gives 02:30:05.150, truncated to 02:30:05, which the "c" format prints as
                // 02:30:05, or as 1.02:30:05 once a day has passed.
                UptimeText = uptime.ToString("c", CultureInfo.CurrentCulture);

                CpuUsageText             = string.Format(CultureInfo.CurrentCulture, Strings.ServiceStatusCpuUsageText, statusResponse.Status.MachineCpuUsed); // CPU Used is an integer between 0 and 100 already.
                // For example, 2147483648 bytes divided by 1048576 (1024 × 1024) gives 2048.0.
                MemoryAvailableText      = string.Format(CultureInfo.CurrentCulture, Strings.ServiceStatusMemoryAvailableText, (statusResponse.Status.MachineMemoryAvailable / 1048576.0)); // Convert from bytes to megabytes.
                LicensePlatesDetectedText = statusResponse.Status.TotalDetectedLicensePlates.ToString(CultureInfo.CurrentCulture);

                // build a list of VideoSourceStatusModel
                List<LPRServiceStatus.VideoSourceStatusModel> videoSourceStatusModelList = new List<LPRServiceStatus.VideoSourceStatusModel>();
                if (statusResponse.VideoSourceStatuses != null)
                {
                    foreach (VideoSourceStatus vss in statusResponse.VideoSourceStatuses)
                    {
                        // Name becomes the display text, and ErrorText is overwritten by every
                        // branch of the switch below.
                        LPRServiceStatus.VideoSourceStatusModel model = new LPRServiceStatus.VideoSourceStatusModel { Text = vss.Name, ErrorText = string.Empty };
                        VideoSourceError errors = vss.Errors;
                        switch (errors)
                        {
                            // Values not listed here, including combined or unnamed values, fall
                            // through to the None branch and are shown as Ok with a frame rate.
                            default:
                            case VideoSourceError.None:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Ok;
                                string fps = ClientStrings.ResourceManager.GetString("VideoSourceStatusFPS", culture);
                                // Each detail text is prefixed with "- " so it reads as a suffix
                                // to the source name.
                                model.ErrorText = "- " + string.Format(CultureInfo.CurrentCulture, fps, vss.FrameRate);
                                break;
                            case VideoSourceError.ErrorUnspecified:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorUnspecified", culture);
                                break;
                            case VideoSourceError.WarningUnspecified:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Warning;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusWarningUnspecified", culture);
                                break;
                            case VideoSourceError.WarningIntradaProcessWarning:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Warning;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusWarningIntradaProcessWarning", culture);
                                break;
                            case VideoSourceError.ErrorCameraNotAvailable:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorCameraNotAvailable", culture);
                                break;
                            case VideoSourceError.ErrorVideoSourceLicenseInvalid:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorVideoSourceLicenseInvalid", culture);
                                break;
                            case VideoSourceError.ErrorVideoSourceLicenseExpired:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorVideoSourceLicenseExpired", culture);
                                break;
                            case VideoSourceError.ErrorCountryModuleLicenseInvalid:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorCountryModuleLicenseInvalid", culture);
                                break;
                            case VideoSourceError.ErrorCountryModuleLicenseExpired:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorCountryModuleLicenseExpired", culture);
                                break;
                            case VideoSourceError.ErrorFailedToStartIntradaProcess:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorFailedToStartIntradaProcess", culture);
                                break;
                            case VideoSourceError.ErrorFailedToStartIntradaProcessNoCountry:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorFailedToStartIntradaProcessNoCountry", culture);
                                break;
                            case VideoSourceError.ErrorIntradaProcessError:
                                model.State = LPRServiceStatus.VideoSourceStatusModelState.Error;
                                model.ErrorText = "- " + ClientStrings.ResourceManager.GetString("VideoSourceStatusErrorIntradaProcessError", culture);
                                break;
                        }

                        videoSourceStatusModelList.Add(model);
                    }
                }

                // The list is wrapped rather than exposed, so callers cannot add or remove models;
                // the order matches VideoSourceStatuses.
                VideoSourceStatusModels = new ReadOnlyCollection<LPRServiceStatus.VideoSourceStatusModel>(videoSourceStatusModelList);
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Helper method to compare two status responses, to discover whether the responses contain the same set of errors or warnings.
        /// <para>This is used to reduce chatter when polling server for an error state frequently.</para>
        /// </summary>
        /// <param name="statusResponse1">First <see cref="GetStatusResp"/>.</param>
        /// <param name="statusResponse2">Second <see cref="GetStatusResp"/></param>
        /// <returns><see langword="true"/> if error states are equal.</returns>
        public static bool AreStatusErrorsEqual(GetStatusResp statusResponse1, GetStatusResp statusResponse2)
        {
            // Covers two nulls, which compare as equal, as well as the same object passed twice.
            if (ReferenceEquals(statusResponse1, statusResponse2))
            {
                return true;
            }

            // Check service errors
            if (statusResponse1 == null || statusResponse2 == null || statusResponse1.Errors != statusResponse2.Errors)
            {
                // A single null, or different service-level error bits, means the error states
                // differ; the per-source comparison only runs once the service errors match.
                return false;
            }

            // Check video source errors
            if (ReferenceEquals(statusResponse1.VideoSourceStatuses, statusResponse2.VideoSourceStatuses))
            {
                // The same array instance, or both arrays null, needs no per-source check.
                return true;
            }

            // Lengths must match so that the lookup loop below can prove a one-to-one match by Id.
            // For example, two sources against three returns false here.
            if (statusResponse1.VideoSourceStatuses == null || statusResponse2.VideoSourceStatuses == null || statusResponse1.VideoSourceStatuses.Length != statusResponse2.VideoSourceStatuses.Length)
            {
                return false;
            }

            // The comparison is by source Id, so the two arrays may list sources in different
            // orders. Dictionary.Add throws an ArgumentException if the first response holds two
            // sources with the same Id.
            Dictionary<Guid, VideoSourceStatus> statuses1 = new Dictionary<Guid, VideoSourceStatus>();
            foreach (VideoSourceStatus vss1 in statusResponse1.VideoSourceStatuses)
            {
                statuses1.Add(vss1.Id, vss1);
            }

            // Every source in the second response must exist in the first, with identical error
            // bits. With equal lengths this also rules out a source being present in only one
            // response.
            foreach (VideoSourceStatus vss2 in statusResponse2.VideoSourceStatuses)
            {
                // Detect if a new video source is added to the list since previous time.
                if (!statuses1.TryGetValue(vss2.Id, out VideoSourceStatus vss1) || vss1.Errors != vss2.Errors)
                {
                    // This fires for a source Id that is missing from the first response, or for
                    // the same source with a changed error value.
                    return false;
                }
            }

            // All Ids matched and every source's error value is unchanged; frame rates and names
            // are ignored, so only a change in error state counts.
            return true;
        }

        #endregion
    }
}
