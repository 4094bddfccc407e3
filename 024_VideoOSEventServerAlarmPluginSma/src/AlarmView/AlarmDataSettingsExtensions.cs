/*
 * Extension methods that read reason data from alarm settings, which may carry full reason entries
 * or bare codes. HasReasonCodes reports whether either array is non-empty, and GetReasonContents
 * turns whichever one is present into ReasonContent items.
 */
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    internal static class AlarmDataSettingsExtensions
    {
        public static bool HasReasonCodes(this AlarmDataSettings settings)
        {
            return (settings.Reasons != null && settings.Reasons.Length > 0) || (settings.ReasonCodes != null && settings.ReasonCodes.Length > 0);
        }

        public static ReasonContent[] GetReasonContents(this AlarmDataSettings settings)
        {
            var contents = System.Array.Empty<ReasonContent>();
            // Reasons takes priority when both arrays are filled. Bare codes get an empty comment,
            // and when neither array has entries the result is an empty array, not null.
            if (settings.Reasons != null && settings.Reasons.Length > 0)
            {
                contents = System.Array.ConvertAll(settings.Reasons,
               acr => new ReasonContent(acr.Code, acr.Comment));
            }
            else if (settings.ReasonCodes != null && settings.ReasonCodes.Length > 0)
            {
                contents = System.Array.ConvertAll(settings.ReasonCodes,
                    rc => new ReasonContent(rc, string.Empty));
            }
            return contents;
        }
    }
}
