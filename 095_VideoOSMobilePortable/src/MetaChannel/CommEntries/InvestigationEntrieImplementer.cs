/*
 * Carries an investigation's data as auto-properties for IInvestigationEntry: time range, name,
 * state, status with progress, cameras, exports, timestamps and creator. InitFromEntry copies
 * every property this class declares from another entry, and the copying constructor goes through
 * it, so a property added here must also be added there or copies will lose it.
 * InvestigationEntryImplementerExt inherits all of this and adds file, user and server fields.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class InvestigationEntryImplementer : IInvestigationEntry
    {
        public Guid Id
        {
            get;
            set;
        }

        public DateTime StartTime
        {
            get;
            set;
        }

        public DateTime EndTime
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public InvestigationState State
        {
            get;
            set;
        }

        public InvestigationSatus Status
        {
            get;
            set;
        }

        public int StatusProgress
        {
            get;
            set;
        }

        public IEnumerable<IInvestigationCamera> Cameras
        {
            get;
            set;
        }

        /// <summary>
        /// Holds another entry by reference, so InitFromEntry passes on the same object and does
        /// not copy it.
        /// </summary>
        public IInvestigationEntry PreviousParams
        {
            get;
            set;
        }

        public DateTime CreatedAt
        {
            get;
            set;
        }

        public DateTime ModifiedAt
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, unlike the other times, so an entry can carry no expiration value at all.
        /// </summary>
        public DateTime? ExpirationTime
        {
            get;
            set;
        }

        public IInvestigationExports Exports
        {
            get;
            set;
        }

        public IEnumerable<IExportEntry> ExportEntries
        {
            get;
            set;
        }


        public string CreatedBy
        {
            get;
            set;
        }

        public bool ContainsAudio
        {
            get;
            set;
        }

        /// <summary>
        /// A shallow copy: the collections and the nested entry are shared with the source, not
        /// cloned.
        /// entry must not be null.
        /// </summary>
        public void InitFromEntry(IInvestigationEntry entry)
        {
            Id = entry.Id;
            StartTime = entry.StartTime;
            EndTime = entry.EndTime;
            Name = entry.Name;
            State = entry.State;
            Status = entry.Status;
            StatusProgress = entry.StatusProgress;
            Cameras = entry.Cameras;
            PreviousParams = entry.PreviousParams;
            CreatedAt = entry.CreatedAt;
            ModifiedAt = entry.ModifiedAt;
            ExpirationTime = entry.ExpirationTime;
            Exports = entry.Exports;
            ExportEntries = entry.ExportEntries;
            CreatedBy = entry.CreatedBy;
            ContainsAudio = entry.ContainsAudio;
        }

        /// <summary>
        /// Leaves every property at its default: the collections, Exports and PreviousParams are
        /// null and the DateTime values are DateTime.MinValue.
        /// </summary>
        public InvestigationEntryImplementer()
        {
        }

        /// <summary>
        /// Builds a copy through InitFromEntry, so it takes the same shallow-copy rules.
        /// </summary>
        public InvestigationEntryImplementer(IInvestigationEntry entry)
        {
            InitFromEntry(entry);
        }
    }

    /// <summary>
    /// InitFromEntry does not touch the fields added here, so after a copy FilePath, Username,
    /// UserSid, FullUserName and ServerId stay at their defaults until set.
    /// </summary>
    public class InvestigationEntryImplementerExt : InvestigationEntryImplementer, IInvestigationEntryExt
    {

        public string FilePath
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }

        public string UserSid
        {
            get;
            set;
        }

        public string FullUserName
        {
            get;
            set;
        }

        public Guid ServerId
        {
            get;
            set;
        }
    }
}
