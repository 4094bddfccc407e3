/*
 * Turns the verification status of a single time slice, or of a whole result item, into localized
 * display text. With failures and a recorded timestamp, the local time of the last verification is
 * appended. The time-slice overload reads the slice's own timestamp. The result-item overload
 * takes the latest timestamp across all its slices through FindLatestVerifiedTimestamp. Any status
 * not matched falls through to the not-verified text, and only the result-item overload has a text
 * for cancellation.
 */
using System;
using System.Linq;
using VideoOS.DatabaseUtility.MediaStorage;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal static class Extensions
    {
        public static string ConvertToDisplayText(this VerificationTimeSlice verificationTimeSlice, TimeZoneInfo uiTimeZone)
        {
            switch (verificationTimeSlice.Status)
            {
                case VerificationStatus.NotSigned:
                    return resources.Strings.VerificationStatus_NotSigned;
                case VerificationStatus.VerifiedPartially:
                    return resources.Strings.VerificationStatus_VerifiedPartially;
                case VerificationStatus.VerifiedSuccessfully:
                    return resources.Strings.VerificationStatus_VerifiedSuccessfully;
                case VerificationStatus.VerifiedWithFailures:
                    // DateTime.MinValue is treated as "no verification recorded", so only a later
                    // stamp gets a time suffix.
                    if (verificationTimeSlice.LastVerifiedTimeStamp > DateTime.MinValue)
                    {
                        // ConvertTime takes the source zone from the value's Kind, so the shown
                        // time depends on how the timestamp was created.
                        DateTime localVerifiedTimeAsDateTime = TimeZoneInfo.ConvertTime(verificationTimeSlice.LastVerifiedTimeStamp, uiTimeZone);
                        // The "g" pattern gives short date plus short time without seconds,
                        // formatted for the current culture, after a single space.
                        return resources.Strings.VerificationStatus_VerifiedWithFailures + " " + localVerifiedTimeAsDateTime.ToString("g", System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        return resources.Strings.VerificationStatus_VerifiedWithFailures;
                    }
                default:
                    return resources.Strings.VerificationStatus_NotVerified;
            }
        }

        public static string ConvertToDisplayText(this ResultItemWrapper resultItem, TimeZoneInfo uiTimeZone)
        {
            switch (resultItem.Status)
            {
                case VerificationStatusWrapper.NotSigned:
                    return resources.Strings.VerificationStatus_NotSigned;
                case VerificationStatusWrapper.VerifiedPartially:
                    return resources.Strings.VerificationStatus_VerifiedPartially;
                case VerificationStatusWrapper.VerifiedSuccessfully:
                    return resources.Strings.VerificationStatus_VerifiedSuccessfully;
                case VerificationStatusWrapper.VerifiedWithFailures:
                    // Unlike the slice overload, this uses the newest stamp of any slice, and that
                    // slice's own status is not checked.
                    DateTime verifiedLatestTimestamp = resultItem.FindLatestVerifiedTimestamp();
                    if (verifiedLatestTimestamp > DateTime.MinValue)
                    {
                        DateTime localVerifiedTimeAsDateTime = TimeZoneInfo.ConvertTime(verifiedLatestTimestamp, uiTimeZone);
                        return resources.Strings.VerificationStatus_VerifiedWithFailures + " " + localVerifiedTimeAsDateTime.ToString("g", System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        return resources.Strings.VerificationStatus_VerifiedWithFailures;
                    }
                case VerificationStatusWrapper.Canceled:
                    return resources.Strings.VerificationStatus_Canceled;
                default:
                    return resources.Strings.VerificationStatus_NotVerified;
            }
        }

        /// <summary>
        /// Returns the greatest LastVerifiedTimeStamp by sorting descending and taking the first;
        /// for example stamps of 10:00 and 12:00 yield 12:00. With no slices the loop body never
        /// runs and MinValue comes back, which the display methods treat as no timestamp.
        /// </summary>
        public static DateTime FindLatestVerifiedTimestamp(this ResultItemWrapper resultItem)
        {
            foreach (DateTime timestamp
                     in resultItem.TimeSlices
                         .OrderByDescending(timeslice => timeslice.LastVerifiedTimeStamp)
                         .Select(timeslice => timeslice.LastVerifiedTimeStamp))
            {
                return timestamp;
            }
            return DateTime.MinValue;
        }
    }
}
