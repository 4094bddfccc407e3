/*
 * Supplies privacy mask configurations: the active one, the one for a given time, and search
 * objects for repeated time lookups.
 */
using System;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IPrivacyMaskHandler
    {
        PrivacyMaskConfiguration ActivePrivacyMask { get; }

        IPrivacyMaskSearch CreateSearch();

        PrivacyMaskConfiguration FindMaskForTime(DateTime time);
    }
}
