using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Types;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn.Util
{
    /// <summary>
    /// Converts between the text form of a point stored in the database and the "latitude,
    /// longitude" text shown to users.
    /// </summary>
    internal static class GisPointHelper
    {
        public const string GisPointEmpty = "POINT EMPTY";

        // Give a DB value that represent a Geometry object, convert it into GisCoordinate then string.
        public static string GisPointToDisplayText(string gisPoint)
        {
            if(!string.IsNullOrWhiteSpace(gisPoint))
            {
                try
                {
                    // The stored text is parsed with SRID 4326; STY is read as latitude and STX as
                    // longitude, so the order of arguments to GpsCoordinate is swapped relative to
                    // X, Y.
                    SqlGeometry point = SqlGeometry.STPointFromText(new SqlChars(gisPoint.ToCharArray()), 4326);
                    GpsCoordinate gpsCoordinate = new GpsCoordinate(point.STY.Value, point.STX.Value);
                    return gpsCoordinate.ToString();
                }
                catch (Exception)
                {
                    // Ignore, nothing special to do when reading data error
                    // let the code below return a string.empty;
                }
            }

            return string.Empty;
        }


        // Give a DispalyText like "1.1, 2.4". Convert it into a Geometry then a string (to be persisted)  
        public static bool TryDisplayTextToGisPoint(string displayText, out string gisPoint)
        {
            // Blank input is accepted and stored as an empty point, so clearing the field succeeds
            // rather than failing.
            if (string.IsNullOrWhiteSpace(displayText))
            {
                gisPoint = GisPointEmpty;
                return true;
            }
            
            try
            {
                GpsCoordinate gpsCoordinate = new GpsCoordinate(displayText);

                // SqlGeometry.Point takes X then Y, so longitude goes first; reversing these would
                // store the point mirrored across the diagonal.
                SqlGeometry geometry = SqlGeometry.Point(gpsCoordinate.Longitude, gpsCoordinate.Latitude, 4326);

                gisPoint = new string(geometry.STAsText().Value);
                return true;
            }
            catch (Exception)
            {
                // Ignore: let the below function return false;
            }

            // On failure the out value is empty, not GisPointEmpty, so callers must check the
            // return value before persisting.
            gisPoint = string.Empty;
            return false;
        }
    }
}
