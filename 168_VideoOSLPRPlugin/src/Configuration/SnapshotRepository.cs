/*
 * Stores and loads per-device snapshots, each pairing JPEG bytes with a recognition result,
 * through a query handler built from the database manager. Saving can first clear the device's
 * existing snapshots, then writes each complete snapshot with its result serialized to XML.
 * Reading fetches a page by start index and count, rebuilds each result from XML, drops incomplete
 * entries, and returns the handler's flag unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.LPR.Plugin.Configuration.DB.QueryHandlers;
using VideoOS.LPR.Plugin.DB;

namespace VideoOS.LPR.Plugin.Configuration
{
    internal class SnapshotRepository
    {
        private readonly SnapshotQueryHandler _snapshotQueryHandler;

        public SnapshotRepository(DatabaseManager databaseManager)
        {
            _snapshotQueryHandler = new SnapshotQueryHandler(databaseManager);
        }

        public async Task SaveSnapshotsAsync(Guid lprDeviceId, SnapshotData[] snapshots, bool replaceSnapshots)
        {
            // Deletion finishes before any write, so when replacing, the device ends up holding
            // only the complete snapshots from this call.
            if (replaceSnapshots)
                await _snapshotQueryHandler.DeleteSnapshots(lprDeviceId);

            foreach (var snapshot in snapshots)
            {
                // A snapshot missing its JPEG bytes or recognition result is logged and skipped;
                // the rest of the batch is still written.
                if (!SnapshotDataIsComplete(snapshot))
                {
                    VideoOS.Platform.EnvironmentManager.Instance.Log(false, $"{nameof(SnapshotRepository)}.{nameof(SaveSnapshotsAsync)}", $"Found snapshot with incomplete data for device with ID {lprDeviceId} - ignoring snapshot");
                    continue;
                }

                // Writes are awaited one at a time, in array order.
                await WriteSnapshot(lprDeviceId, snapshot);
            }
        }

        public async Task DeleteSnapshotsAsync(Guid lprDeviceId)
        {
            await _snapshotQueryHandler.DeleteSnapshots(lprDeviceId);
        }

        public async Task<Tuple<SnapshotData[], bool>> GetSnapshotsAsync(Guid lprDeviceId, int startIndex, int count)
        {
            var allSnapshotsInOrder = await ReadAllSnapshotsInOrder(lprDeviceId, startIndex, count);

            // Incomplete rows are filtered out after reading, so the returned array can hold fewer
            // than count items.
            var completeSnapshots = allSnapshotsInOrder.Item1.Values.Where(SnapshotDataIsComplete).ToArray();

            return new Tuple<SnapshotData[], bool>(completeSnapshots, allSnapshotsInOrder.Item2);
        }

        private async Task<Tuple<SortedDictionary<int, SnapshotData>, bool>> ReadAllSnapshotsInOrder(Guid lprDeviceId, int startIndex, int count)
        {
            var dbSnapshotsResult = await _snapshotQueryHandler.ReadSnapshots(lprDeviceId, startIndex, count);

            var result = new SortedDictionary<int, SnapshotData>();
            // Keys are positions 0 to n-1 in the order the handler returned the rows, so the
            // sorted dictionary keeps that order; each row's Item1 is the JPEG and Item2 the
            // result XML.
            for (var i = 0; i < dbSnapshotsResult.Item1.Length; i++)
            {
                var jpegData = dbSnapshotsResult.Item1[i];
                var snapshotData = new SnapshotData
                {
                    JpegBytes = jpegData.Item1,
                    RecognitionResult = FromXml(jpegData.Item2)
                };
                result.Add(i, snapshotData);
            }

            return new Tuple<SortedDictionary<int, SnapshotData>, bool>(result, dbSnapshotsResult.Item2);
        }

        private static bool SnapshotDataIsComplete(SnapshotData data)
        {
            return data.JpegBytes != null && data.RecognitionResult != null;
        }

        private async Task WriteSnapshot(Guid lprDeviceId, SnapshotData snapshot)
        {
            await _snapshotQueryHandler.WriteSnapshot(lprDeviceId, snapshot.JpegBytes, ToXml(snapshot.RecognitionResult));
        }

        private static String ToXml(RecognitionResult recognitionResult)
        {
            using (var stream = new MemoryStream())
            {
                using (var reader = new StreamReader(stream))
                {
                    var serializer = new DataContractSerializer(typeof(RecognitionResult));
                    serializer.WriteObject(stream, recognitionResult);
                    // Rewinds after writing so the reader starts at the first byte; without it
                    // ReadToEnd would return an empty string.
                    stream.Position = 0;
                    return reader.ReadToEnd();
                }
            }
        }

        private static RecognitionResult FromXml(string xml)
        {
            using (Stream stream = new MemoryStream())
            {
                // Encodes the XML as UTF-8 and rewinds, so the serializer reads from the start of
                // the stream.
                var bytes = Encoding.UTF8.GetBytes(xml);
                stream.Write(bytes, 0, bytes.Length);
                stream.Position = 0;
                var deserializer = new DataContractSerializer(typeof(RecognitionResult));
                return deserializer.ReadObject(stream) as RecognitionResult;
            }
        }
    }
}
