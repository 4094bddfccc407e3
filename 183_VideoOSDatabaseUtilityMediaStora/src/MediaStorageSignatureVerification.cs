// The signature check of a bank's media, part of the native storage engine that cannot be had (see
// MediaStorage.cs): a plain stand-in. It reads no media, so no table shows a signature: both results
// come back NotSigned with no time slices, which the client shows as such.
using System;
using System.Collections.Generic;

namespace VideoOS.DatabaseUtility.MediaStorage
{
    /// <summary>
    /// A period of a table's media.
    /// </summary>
    public class TimeSlice
    {
        public DateTime BeginTime { get; }
        public DateTime EndTime { get; }

        public TimeSlice(DateTime beginTime, DateTime endTime)
        {
            BeginTime = beginTime;
            EndTime = endTime;
        }
    }

    /// <summary>
    /// How a period's signatures verified, when last, and the signing certificate (XML).
    /// </summary>
    public class VerificationTimeSlice
    {
        public TimeSlice TimeSlice { get; }
        public VerificationStatus Status { get; }
        public DateTime LastVerifiedTimeStamp { get; }
        public string Certificate { get; }

        public VerificationTimeSlice(TimeSlice timeSlice, VerificationStatus status, DateTime lastVerifiedTimeStamp, string certificate)
        {
            TimeSlice = timeSlice;
            Status = status;
            LastVerifiedTimeStamp = lastVerifiedTimeStamp;
            Certificate = certificate;
        }
    }

    /// <summary>
    /// The verification of one kind of signature (as recorded, or as exported) over all the tables.
    /// </summary>
    public class ResultItem
    {
        public VerificationStatus Status { get; }
        public IList<VerificationTimeSlice> TimeSlices { get; }

        public ResultItem(VerificationStatus status, IList<VerificationTimeSlice> timeSlices)
        {
            Status = status;
            TimeSlices = timeSlices;
        }
    }

    public class VerificationResult
    {
        public ResultItem RecordedSignatures { get; }
        public ResultItem ExportedSignatures { get; }

        public VerificationResult(ResultItem recordedSignatures, ResultItem exportedSignatures)
        {
            RecordedSignatures = recordedSignatures;
            ExportedSignatures = exportedSignatures;
        }
    }

    /// <summary>
    /// Verifies the signatures of the given tables with the bank's password; TotalProgress is in percent.
    /// </summary>
    public class MediaStorageSignatureVerification : IDisposable
    {
        private readonly IList<TableInfo> _tables;

        public MediaStorageSignatureVerification(IList<TableInfo> tables, string password)
        {
            _tables = tables;
        }

        public int TotalProgress { get; private set; }

        public VerificationResult Verify()
        {
            TotalProgress = 100;
            return new VerificationResult(new ResultItem(VerificationStatus.NotSigned, new List<VerificationTimeSlice>()),
                new ResultItem(VerificationStatus.NotSigned, new List<VerificationTimeSlice>()));
        }

        public void Cancel()
        {
        }

        public void Dispose()
        {
        }
    }
}
