/*
 * Runs SequenceRetriever against an in-memory ListLoader of one-minute sequences per camera.
 * EchoThumbLoader returns a successful thumbnail for every request. The Retriever subclass exposes
 * the protected Initialize as Start. Results arrive through ResultsReadyEvent, are collected by
 * index in a concurrent dictionary, and CursorStateEvent reports the maximum index once the
 * sequences run out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.UI.Common.Data.SequenceRetriever;
using Xunit;

namespace VideoOS.Tests.SequencePreview
{
	public class SequenceRetrieverTests
	{
		private static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

		// The recording search lists the sequences of all its cameras in time order from the base time,
		// each with its thumbnail, and reports the last index when the sequences run out.
		[Fact]
		public void RetrieverNumbersTheCamerasSequencesInTimeOrder()
		{
			Guid cameraA = Guid.NewGuid(), cameraB = Guid.NewGuid();
			var loader = new ListLoader();
			// Camera A has sequences starting at -10, 0, 10 and 20 minutes from T0, and camera B
			// at 5 and 15, so the two must interleave.
			loader.Add(cameraA, -10, 0, 10, 20);
			loader.Add(cameraB, 5, 15);
			var retriever = new Retriever(loader, new EchoThumbLoader());
			var results = new ConcurrentDictionary<int, ResultsReadyEventArgs.Result>();
			int maxIndex = int.MinValue;
			retriever.ResultsReadyEvent += (sender, e) => { foreach (var result in e.Results) results[result.Index] = result; };
			retriever.CursorStateEvent += (sender, e) => { if (e.State == CursorStateEventArgs.StateEnum.MaximumIndexFound) maxIndex = e.Index; };

			retriever.Start(T0, new[] { cameraA, cameraB }, 0, 9);

			var deadline = DateTime.UtcNow.AddSeconds(20);
			// Polls until both the maximum index and all six results have arrived, giving up after
			// 20 seconds.
			while ((maxIndex == int.MinValue || results.Count < 6) && DateTime.UtcNow < deadline)
				Thread.Sleep(20);
			retriever.Close();

			// Merged in time order, the sequences are -10→-1, 0→0, 5→1, 10→2, 15→3 and 20→4. So
			// index 0 is the sequence starting at the base time, earlier sequences get negative
			// indexes, and 4 is the last one.
			Assert.Equal(4, maxIndex);
			Assert.Equal(new[] { -10, 0, 5, 10, 15, 20 }, Enumerable.Range(-1, 6).Select(i => (int)(results[i].Entry.TimeBegin - T0).TotalMinutes));
			// EchoThumbLoader echoes the camera ID, so each thumbnail shows which camera the
			// retriever assigned to that index.
			Assert.Equal(new[] { cameraA, cameraA, cameraB, cameraA, cameraB, cameraA }, Enumerable.Range(-1, 6).Select(i => results[i].Thumb.CameraId));
			Assert.All(results.Values, r => Assert.Equal(ThumbData.ErrorFlagEnum.NoError, r.Thumb.ErrorFlag));
		}

		private class Retriever : SequenceRetriever
		{
			public Retriever(ISequenceLoader loader, IThumbLoader thumbLoader)
				: base(VideoOS.UI.Common.Data.Settings.Instance, loader, thumbLoader)
			{
			}

			public void Start(DateTime baseTime, Guid[] cameras, int startIndex, int endIndex)
			{
				// Every camera maps to a null filter, which ListLoader ignores.
				Initialize(baseTime, cameras.ToDictionary(id => id, id => (ISequenceLoaderFilter)null), startIndex, endIndex, CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero));
			}
		}

		// One-minute sequences per camera, starting at the given minutes after T0.
		private class ListLoader : ISequenceLoader
		{
			private readonly Dictionary<Guid, List<ISequenceEntry>> _sequences = new Dictionary<Guid, List<ISequenceEntry>>();

			public void Add(Guid cameraId, params int[] minutes)
			{
				// Each entry's first two times equal the start minute and its end is one minute
				// later; the inner Entry repeats the same times.
				_sequences[cameraId] = minutes.Select(m => (ISequenceEntry)new SequenceEntry(cameraId, T0.AddMinutes(m), T0.AddMinutes(m), T0.AddMinutes(m + 1),
					new Entry(cameraId, T0.AddMinutes(m), T0.AddMinutes(m), T0.AddMinutes(m + 1)))).ToList();
			}

			public ISequenceEntry[] SequencesGetAroundTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime centerTime, TimeSpan timeLimit, int countLimit)
			{
				// Returns every sequence overlapping the window from centerTime - timeLimit to
				// centerTime + timeLimit, without applying countLimit.
				return _sequences[endPointId].Where(s => s.TimeEnd >= centerTime - timeLimit && s.TimeBegin <= centerTime + timeLimit).ToArray();
			}

			public ISequenceEntry[] SequencesGetFromTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime time, TimeSpan timeLimit, int countLimit)
			{
				// Returns the sequences that start within timeLimit at or after time, at most
				// countLimit of them.
				return _sequences[endPointId].Where(s => s.TimeBegin >= time && s.TimeBegin <= time + timeLimit).Take(countLimit).ToArray();
			}

			public ISequenceEntry[] SequencesGetFromSequence(Guid endPointId, ISequenceLoaderFilter filter, ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit)
			{
				var list = _sequences[endPointId];
				// The sign of timeLimit sets the direction. Non-negative takes the next countLimit
				// sequences after fromEntry. Negative takes the last countLimit before it, kept in
				// ascending order: from 10 with a count of 1 in camera A, that gives the sequence
				// at 0.
				return timeLimit >= TimeSpan.Zero
					? list.Where(s => s.TimeBegin > fromEntry.TimeBegin).Take(countLimit).ToArray()
					: list.Where(s => s.TimeBegin < fromEntry.TimeBegin).Reverse().Take(countLimit).Reverse().ToArray();
			}
		}

		private class EchoThumbLoader : IThumbLoader
		{
			public ThumbData GetThumb(Guid cameraId, DateTime requestTime)
			{
				// Returns a one-byte image with both times set to the request time and no error.
				return new ThumbData(cameraId, requestTime, requestTime, new byte[] { 1 }, ThumbData.ErrorFlagEnum.NoError);
			}

			public void Reset()
			{
			}

			public void Close()
			{
			}
		}
	}
}
