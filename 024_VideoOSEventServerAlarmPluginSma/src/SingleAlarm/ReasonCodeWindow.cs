/*
 * Shows a modal reason-code dialog and returns the user's choice to the caller. The form is
 * filled, themed and centered on its parent. On OK, the chosen code and any comment are copied
 * into a ReasonCodeResult as key-value pairs. Any other outcome, or an empty reason list, gives a
 * result with IsSuccess false.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm
{
    public class ReasonCodeWindow
    {
        public static ReasonCodeResult MakeReasonCodeWindow(ReasonContent[] reasonContent,
            bool requireCommentOnClose)
        {
            // With no reasons to choose from, the dialog is never created or shown.
            if (reasonContent.Length == 0)
                return new ReasonCodeResult
                {
                    IsSuccess = false
                };

            // ReasonCode and Comment are read inside the using block, so both are taken before the
            // form is disposed.
            using (var reasonCodeForm = new ReasonCodeForm())
            {
                reasonCodeForm.SetReasonContent(reasonContent, requireCommentOnClose);
                ClientControl.Instance.RegisterUIControlForAutoTheming(reasonCodeForm);
                reasonCodeForm.StartPosition = FormStartPosition.CenterParent;
                if (reasonCodeForm.ShowDialog() == DialogResult.OK)
                {
                    var result = new ReasonCodeResult
                    {
                        Reason = new KeyValuePair<string, string>("ReasonCode", reasonCodeForm.ReasonCode)
                    };
                    // An empty comment leaves Comment as the default pair, whose Key and Value are
                    // both null.
                    if (!string.IsNullOrEmpty(reasonCodeForm.Comment))
                    {
                        result.Comment = new KeyValuePair<string, string>("Comment", reasonCodeForm.Comment);
                    }

                    result.IsSuccess = true;
                    return result;
                }
            }

            return new ReasonCodeResult
            {
                IsSuccess = false
            };
        }
    }

    public class ReasonCodeResult
    {
        public KeyValuePair<string, string> Reason { get; set; }
        public KeyValuePair<string, string> Comment { get; set; }
        public bool IsSuccess { get; set; }
    }
}
