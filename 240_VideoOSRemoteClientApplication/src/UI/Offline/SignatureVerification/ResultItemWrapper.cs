/*
 * Wraps one storage verification result item so the UI gets its time slices and a status in its
 * own enum, with a cancel flag that overrides the stored status. Because it is a struct, each copy
 * carries its own flag, so setting IsCanceled on one copy leaves the other copies unchanged.
 */
using System.Collections.Generic;
using VideoOS.DatabaseUtility.MediaStorage;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal struct ResultItemWrapper
    {
        private volatile bool _isCanceled;
        private DatabaseUtility.MediaStorage.ResultItem _item;
        /// <summary>
        /// Reads straight through to the wrapped item, so the list is shared with it rather than
        /// copied by this property.
        /// </summary>
        public IList<VerificationTimeSlice> TimeSlices { get { return _item.TimeSlices; } }

        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { _isCanceled = value; }
        }

        public VerificationStatusWrapper Status
        {
            get
            {
                // Cancellation takes priority over whatever the item reports, so a partly verified
                // source from a canceled run still reads as Canceled.
                if (IsCanceled)
                    return VerificationStatusWrapper.Canceled;
                switch (_item.Status)
                {
                    case DatabaseUtility.MediaStorage.VerificationStatus.NotSigned:
                        return VerificationStatusWrapper.NotSigned;
                    case DatabaseUtility.MediaStorage.VerificationStatus.VerifiedPartially:
                        return VerificationStatusWrapper.VerifiedPartially;
                    case DatabaseUtility.MediaStorage.VerificationStatus.VerifiedSuccessfully:
                        return VerificationStatusWrapper.VerifiedSuccessfully;
                    case DatabaseUtility.MediaStorage.VerificationStatus.VerifiedWithFailures:
                        return VerificationStatusWrapper.VerifiedWithFailures;
                    // Any status value not mapped above falls back to NotSigned.
                    default:
                        return VerificationStatusWrapper.NotSigned;
                }
            }
        }

        public ResultItemWrapper(ResultItem item, bool isCanceled)
        {
            _item = item;
            _isCanceled = isCanceled;
        }
    }
}
