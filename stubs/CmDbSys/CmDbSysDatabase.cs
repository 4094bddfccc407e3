// Stand-in for the native CmDbSys database classes (C++) that read the old MM025 media database;
// the reader is not available, so no database opens here and a query on one fails as on any
// database that is not open. Only the members that MM025Database calls. Native types, so they
// stand in the global namespace.
using System;
using VideoOS.DatabaseUtility;

/// <summary>
/// The video half of one MM025 database (one camera's index files).
/// </summary>
public struct CmDbSysDatabase
{
	/// <summary>
	/// Returns false: the MM025 file format can't be read without the native reader.
	/// </summary>
	public bool Open(string indexFile, string macAddress, int cameraNumber)
	{
		return false;
	}

	public bool IsOpen()
	{
		return false;
	}

	public void Close()
	{
	}

	public SequencesResponse[] SequencesGetAroundWithSpan(SequenceType sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
	{
		throw new InvalidOperationException("The MM025 database is not open.");
	}

	public TimelineResponse[] GetTimeLineInformation(TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count)
	{
		throw new InvalidOperationException("The MM025 database is not open.");
	}

	/// <summary>
	/// The first and last time of the recordings of a single time-slice database: false, as no database opens here.
	/// </summary>
	public bool GetTimeSlice(out DateTime beginTime, out DateTime endTime)
	{
		beginTime = DateTime.MinValue;
		endTime = DateTime.MinValue;
		return false;
	}
}

/// <summary>
/// The audio half of one MM025 database.
/// </summary>
public struct CmDbSysAudioDatabase
{
	/// <summary>
	/// Returns false, as <see cref="CmDbSysDatabase.Open"/>.
	/// </summary>
	public bool Open(string indexFile, string macAddress, int cameraNumber)
	{
		return false;
	}

	public bool IsOpen()
	{
		return false;
	}

	public void Close()
	{
	}

	public TimelineResponse[] GetTimeLineInformation(TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count)
	{
		throw new InvalidOperationException("The MM025 database is not open.");
	}
}
