/*
 * Holds a column's GUID, its database column type and a text label, with setters so each part can
 * be changed after construction. The static factory maps a fixed set of well-known column GUIDs to
 * a new instance with a preset type and label. Only the recording-sequence column's type depends
 * on the caller, and any other GUID is rejected with an exception rather than given a default.
 */
using System;
using System.Globalization;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder
{
    public class ColumnInfo
    {
        private Guid _columnId;
        private VideoOS.Database.ColumnType _columnType;
        private string _description;
        public Guid ColumnId
        {
            get { return _columnId; }
            set { _columnId = value; }
        }
        public VideoOS.Database.ColumnType ColumnType
        {
            get { return _columnType; }
            set { _columnType = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public ColumnInfo(Guid columnId, VideoOS.Database.ColumnType columnType, string description)
        {
            _columnId = columnId;
            _columnType = columnType;
            _description = description;
        }

        public static ColumnInfo CreateWellKnownColumnInfo(Guid columnId)
        {
            // Passes false, so through this overload the recording-sequence column always comes
            // back as a DataColumn.
            return CreateWellKnownColumnInfo(columnId, false);
        }
        /// <summary>
        /// Compares the id against each known GUID in turn and returns a new instance for the first
        /// match, so callers never share an instance.
        /// </summary>
        public static ColumnInfo CreateWellKnownColumnInfo(Guid columnId, bool manuallyControlCommitSequence)
        {
            if (columnId == GlobalIDs.MediaColumnGuid)
            {
                return new ColumnInfo(GlobalIDs.MediaColumnGuid, VideoOS.Database.ColumnType.MediaColumn, "Media");
            }
            if (columnId == GlobalIDs.RecordingSequenceGuid)
            {
                // Example: with manuallyControlCommitSequence true the recording column is a
                // SequenceColumn, and with false it is a DataColumn; its label is "Recording"
                // either way.
                return new ColumnInfo(GlobalIDs.RecordingSequenceGuid, manuallyControlCommitSequence ? VideoOS.Database.ColumnType.SequenceColumn : VideoOS.Database.ColumnType.DataColumn, "Recording");
            }
            if (columnId == GlobalIDs.MotionSequenceGuid)
            {
                return new ColumnInfo(GlobalIDs.MotionSequenceGuid, VideoOS.Database.ColumnType.SequenceColumn, "Motion");
            }
            if (columnId == GlobalIDs.MotionLevelGuid)
            {
                return new ColumnInfo(GlobalIDs.MotionLevelGuid, VideoOS.Database.ColumnType.DataOfFixedSizeColumn, "MotionLevel");
            }
            if (columnId == GlobalIDs.SignatureColumnGuid)
            {
                return new ColumnInfo(GlobalIDs.SignatureColumnGuid, VideoOS.Database.ColumnType.LimitedSequenceColumn, "Signature");
            }

            // An id matching none of the checks above ends here, and the id is written into the
            // message with invariant culture formatting.
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The specified ColumnId is unknown. ID: {0}", columnId));
        }
    }
}
