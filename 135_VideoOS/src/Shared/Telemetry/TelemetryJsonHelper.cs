/*
 * Serializes telemetry data to JSON strings and files with Json.NET and reads it back; both file
 * methods use an ISO date converter set to AdjustToUniversal, so DateTime values round-trip as
 * UTC.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.Shared.Telemetry
{
    public class TelemetryJsonHelper
    {
        public static string EncodeStringListToJson(List<string> list)
        {

            return JsonConvert.SerializeObject(list);
        }

        public static void WriteToJsonFile<T>(string filePath, T data)
        {
            // Formatting.None writes compact single-line JSON, and dates are converted to UTC
            // before being written in ISO 8601 form.
            string json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None, new[] {
                new IsoDateTimeConverter () { DateTimeStyles = DateTimeStyles.AdjustToUniversal }
            });

            // This StreamWriter constructor overwrites any existing file instead of appending to
            // it.
            using (StreamWriter file = new StreamWriter(filePath))
            {
                file.Write(json);
            }
        }

        public static T ReadFromJsonFile<T>(string filePath)
        {
            string json = File.ReadAllText(filePath);
            var obj = JsonConvert.DeserializeObject<T>(json, new IsoDateTimeConverter()
            {
                DateTimeStyles = DateTimeStyles.AdjustToUniversal
            });
            return obj;
        }

    }
}
