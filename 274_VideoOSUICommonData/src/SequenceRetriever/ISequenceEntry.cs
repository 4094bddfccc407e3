using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// This is the entry in the sequence that is returned from the <see cref="ISequenceLoader"/> and used to display information in the SequenceBrowser. 
    /// </summary>
    public interface ISequenceEntry
	{
    	/// <summary>
    	/// The Id for the Display Camera
    	/// </summary>
    	Guid CameraId { get; }

    	/// <summary>
    	/// Time Begin is used to sort the entries and it must be unique
    	/// </summary>
    	DateTime TimeBegin { get; }

    	/// <summary>
    	/// Time point where the thumb will be taken.
    	/// </summary>
    	DateTime TimeTrigged { get; }

    	/// <summary>
    	/// Time End needs to follow Time Begin
    	/// </summary>
    	DateTime TimeEnd { get; }

    	/// <summary>
    	/// Owner will receive CallbackSequenceDataApeared(object entry) when SequenceBrowser  
    	/// calls UpdateDataForEntry(ISequenceEntry entry).
    	///
    	/// The only responsibility for SequenceEntry is to pass entry to UpdateDataForEntry(ISequenceEntry entry)
    	/// </summary>
    	IEntry Entry { get; }

    	/// <summary>
    	/// This is used in the sequnce entry , the sequence entry is used to filter out all the sequnces that 
    	/// can be marked in the browser. It needs to be checked on reload of the same data from the server service. 
    	///
    	/// We check the duplicated to avoid that overlapping load-requests will grow the sequence list.
    	///
    	/// Implement Duplicate detection.
    	/// </summary>
    	bool IsDuplicate(ISequenceEntry entry);
	}
}
