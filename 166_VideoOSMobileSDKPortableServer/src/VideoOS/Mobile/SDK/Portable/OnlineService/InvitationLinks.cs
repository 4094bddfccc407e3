/*
 * Keeps the app and store invitation links, starting from the process-wide defaults and
 * overwritten by whatever the server reports. Update sends a GetInvitationLinks request through
 * _timeoutUpdateChecker, and one callback handles both outcomes, copying each link only when the
 * reply marks it as present.
 */
using System;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.OnlineService
{
    public class InvitationLinks : IInvitationLinks
    {
        public string AppLink { get; private set; }
        public string StoreLink { get; private set; }
        /// <summary>
        /// Every request made by Update goes through this checker, built with a 12-hour span.
        /// </summary>
        private readonly TimeoutUpdateChecker _timeoutUpdateChecker = new TimeoutUpdateChecker(TimeSpan.FromHours(12));

        public InvitationLinks()
        {
            // The current default strings are copied; setting new defaults later does not change
            // an existing instance.
            AppLink = InvitationLinksDefaultValues.Instance.AppLink;
            StoreLink = InvitationLinksDefaultValues.Instance.StoreLink;
        }

        public void Update(IAddressBookServiceAsync addressBookService)
        {
            _timeoutUpdateChecker.Update(() =>
            {
                // The same handler serves success and failure, so a failed reply only changes
                // links whose mask bits it carries.
                addressBookService.GetInvitationLinks(OnGetInvitationLinksResponse, OnGetInvitationLinksResponse);
            });
        }

        private void OnGetInvitationLinksResponse(GetInvitationLinksResponse getInvitationLinksResponse)
        {
            try
            {
                if (getInvitationLinksResponse != null)
                {
                    var invitationParams = getInvitationLinksResponse.InvitationParams;
                    // Fields are updated one at a time: a reply that has only StoreLink keeps the
                    // previous AppLink.
                    if (invitationParams.CheckForMask(InvitationParamsHelper.ParamMask.AppLink))
                    {
                        AppLink = invitationParams.AppLink;
                    }
                    if (invitationParams.CheckForMask(InvitationParamsHelper.ParamMask.StoreLink))
                    {
                        StoreLink = invitationParams.StoreLink;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while reading the reply, such as a missing InvitationParams, are logged,
                // and the links keep their previous values.
                Logger.Instance.Log(LogContent.Error, "InvitationLinks.OnGetInvitationLinksResponse", ex.Message);
            }
        }
    }
}
