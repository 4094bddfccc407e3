/*
 * Builds a read-only incident report window. The static LoadCompleteIncidentInformation fetches an
 * incident by id through the DAL, then fills in its calls, sequences, comments and activity logs
 * with one filtered list request each. The constructor passes the loaded incident to the report
 * control and forwards the control's Close action as this window's MyActionChosen event. A missing
 * or unreadable incident yields an error message and no report. Failed child lists are reported
 * together in one message, but the incident is still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentCall;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.Enums.Filtering;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Interfaces.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentReport;
using VideoOS.UI.Common.WPF.Converters;
using VideoOS.UI.Common.WPF.MessageBox;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentReport
{
    public partial class Window_IncidentReport_details : Window
    {
        public delegate void MyActionChosenEventHandler(UserControl_Report_IncidentDetail.MyActions inMyAction);

        public event MyActionChosenEventHandler MyActionChosen;

        public void NotifyMyActionChosen(UserControl_Report_IncidentDetail.MyActions inMyAction)
        {
            MyActionChosen?.Invoke(inMyAction);
        }


        public Window_IncidentReport_details(DtoIncident inIncident)
        {
            InitializeComponent();
            
            // A null incident maps to id -1, which makes the loader return null at once.
            DtoIncident tIncident = LoadCompleteIncidentInformation(inIncident?.Id ?? -1);
            // On failure the constructor returns before subscribing to the control, so the control
            // gets no incident and its Close action is not forwarded.
            if (tIncident is null)
            {
                GlobalFunctionsWPFControls.ShowErrorMessage(VideoOS.IM.Plugin.Localization.Resources.Strings.ErrorGeneratingReport);
                return;
            }

            report_detail_mainControl.MyActionChosen += Report_detail_mainControl_MyActionChosen;
            report_detail_mainControl.SetIncidentForReport(tIncident, true);
        }

        /// <summary>
        /// Close is the only action handled; any other value leaves the window open and raises
        /// nothing.
        /// </summary>
        private void Report_detail_mainControl_MyActionChosen(UserControl_Report_IncidentDetail.MyActions inMyAction)
        {
            switch (inMyAction)
            {
                case UserControl_Report_IncidentDetail.MyActions.Close:
                    NotifyMyActionChosen(UserControl_Report_IncidentDetail.MyActions.Close);
                    Close();
                    return;
            }
        }

        /// <summary>
        /// This function loads all the related incident object based on the Incident ID
        /// </summary>
        public static DtoIncident LoadCompleteIncidentInformation(long inIncidentId)
        {
            // Ids of zero or below are treated as "no incident" without contacting the DAL.
            if (inIncidentId <= 0)
                return null;
            
            // If the selector delegate is unset, the DAL is null and so is tResponse below, which
            // ends the load with null.
            ADtoDAL dtoDalImplementation = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            
            DtoIncidentResponse tResponse = dtoDalImplementation?.GetIncidentDAL()?.Get(inIncidentId);
            // The incident counts as loaded only when the response exists, reports success,
            // carries a value and that value has a positive id.
            if (tResponse is null || 
                !tResponse.Success || 
                tResponse.Value is null || 
                tResponse.Value.Id <= 0)
                return null;

            
            // Collects the localized names of child lists that could not be fetched, so they can
            // be shown in one message at the end instead of one dialog per failure.
            List<string> tFailedToRetrieve = new List<string>();
            DtoIncident tDtoIncident = tResponse.Value;
            {
                DtoIncidentCallListResponse tDtoCallsResponse = null;
                DtoPaging tPaging = GetDtoPagingRequest(inIncidentId);
                // The brace blocks give each request its own tPaging variable. When a request
                // fails, the matching list property keeps whatever value the Get response already
                // held.
                tDtoCallsResponse = dtoDalImplementation?.GetIncidentCallDAL()?.GetList(tPaging);
                if(tDtoCallsResponse is not null && tDtoCallsResponse.Success)
                {
                    tDtoIncident.IncidentCallsList = tDtoCallsResponse.Value.ToList();
                }
                else
                {
                    tFailedToRetrieve.Add(VideoOS.IM.Plugin.Localization.Resources.Strings.Calls);
                }  
            }

            DtoIncidentSequenceListResponse tDtoSequencesResponse = null;
            {
                DtoPaging tPaging = GetDtoPagingRequest(inIncidentId);
                tDtoSequencesResponse = dtoDalImplementation?.GetIncidentSequenceDAL()?.GetList(tPaging);
                if(tDtoSequencesResponse is not null && tDtoSequencesResponse.Success)
                {
                    // Sequences are ordered by StartTime, with EndTime breaking ties. For example,
                    // two sequences both starting at 10:00 and ending at 10:05 and 10:02 come out
                    // as the 10:02 one first.
                    tDtoIncident.SequencesList = tDtoSequencesResponse.Value.OrderBy(x => x.StartTime).ThenBy(x => x.EndTime).ToList();
                }
                else
                {
                    tFailedToRetrieve.Add(VideoOS.IM.Plugin.Localization.Resources.Strings.SequenceList);
                }             
                
            }

            DtoIncidentEvidenceListResponse tEvidencesResponse = null;
            {
                DtoPaging tPaging = GetDtoPagingRequest(inIncidentId);
                tEvidencesResponse = dtoDalImplementation?.GetIncidentCommentDAL()?.GetList(tPaging);
                if(tEvidencesResponse is not null && tEvidencesResponse.Success)
                {
                    tDtoIncident.IncidentCommentsList = tEvidencesResponse.Value.ToList();
                }
                else
                {
                    tFailedToRetrieve.Add(VideoOS.IM.Plugin.Localization.Resources.Strings.Comment);
                }  
            }

            DtoIncidentActivityLogListResponse tActivityLogListResponse = null;
            {
                DtoPaging tPaging = GetDtoPagingRequest(inIncidentId);
                tActivityLogListResponse = dtoDalImplementation?.GetIncidentActivityLogDAL()?.GetList(tPaging);
                if(tActivityLogListResponse is not null && tActivityLogListResponse.Success)
                {
                    tDtoIncident.ActivityLogsList = tActivityLogListResponse.Value.ToList();
                }
                else
                {
                    tFailedToRetrieve.Add(VideoOS.IM.Plugin.Localization.Resources.Strings.ActivityLogs);
                }
            }

            // Each failed name is put on its own line. For example, failed calls and comments give
            // "<Calls>\n<Comment>\n", which is inserted into the localized format string.
            if (tFailedToRetrieve.Any())
            {
                string tFailure = "";
                int tCount = tFailedToRetrieve.Count;
                for(int i = 0; i < tCount; i++)
                {
                    string tMessage = tFailedToRetrieve[i];
                    tFailure += $"{tMessage}\n";
                }
                
                GlobalFunctionsWPFControls.ShowErrorMessage(String.Format (Strings.ErrorGeneratingReportAdditionalInformation, tFailure));
            }
            
            // A partly filled incident is still returned, so callers get a report even when some
            // child lists failed.
            return tDtoIncident;
        }


        /// <summary>
        /// Every child list uses the same filter shape: IncidentId equal to the given id. One
        /// request with CountPerPage 10000 is made per list, and no further pages are requested.
        /// </summary>
        private static DtoPaging GetDtoPagingRequest(long incidentId)
        {
            return new DtoPaging()
            {
                CountPerPage = 10000,
                Filters = new Dictionary<string, string>()
                {
                    {"IncidentId", $"{incidentId}" }
                },
                FiltersType = new Dictionary<string, string>()
                {
                    {"IncidentId", EFilterTypes.eq.ToString() }
                }
            };
        }
    }
}
