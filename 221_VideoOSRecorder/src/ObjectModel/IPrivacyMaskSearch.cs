/*
 * Privacy mask time lookups made through a search object from IPrivacyMaskHandler.CreateSearch,
 * plus access to the empty mask configuration.
 */
using System;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IPrivacyMaskSearch
    {
        PrivacyMaskConfiguration FindMaskIfChanged(DateTime time);

        PrivacyMaskConfiguration FindEmptyMask();
    }
}
