using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Daylight day source built from sunrise and sunset at the definition's coordinates plus
    /// minute offsets.
    /// </summary>
    public class TimeProfileSunClockEvaluator : IAppointmentDay
    {
        private TimeProfileSunClockDefinition definition;

        public TimeProfileSunClockEvaluator(string definitionXml)
        {
            definition = TimeProfileSunClockDefinition.FromXml(definitionXml);
        }

        public TimeProfileSunClockEvaluator(TimeProfileSunClockDefinition sunclockDefinition)
        {
            if (sunclockDefinition == null)
                throw new ArgumentNullException("sunclockDefinition");

            definition = sunclockDefinition;
        }

        /// <summary>
        /// Gets appointment from midnight of given day until midnight next day
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public TimeProfileAppointmentDay GetAppointments(DateTime day)
        {
            return GetAppointments(day, TimeZoneInfo.Local);
        }

        internal static class AppointmentCalculator
        {
            public static TimeProfileAppointment GetSunriseSunsetAppointment(DateTime day, TimeProfileSunClockDefinition definition, TimeZoneInfo timeZone)
            {
                /* It is recommended to use polynomial smothed longitude (e.g. 15.7 instead of 16) to calculate time offset as
                 * it takes into account that at 00:00 sun rises on places with longitude divided by 15 without remainder.
                 * After this point we can use DateTimeKind.Utc and subtract (new time offset that takes in account 
                 * sunrise/sunset time +/- daily saving time).
                 * The latter means that data at time zone = GMT+2 will be correct with for the period when DST is off.
                 */
                int timeOffsetHours;
                // Nominal zone hours from longitude, rounding to the nearest 15° band. Example:
                // 16° gives (16+7.5)/15 = 1; -80° gives (-87.5)/15 = -5 after truncation toward
                // zero.
                if (definition.GPSCoordinate.Longitude >= 0)
                {
                    timeOffsetHours = (int)((definition.GPSCoordinate.Longitude + 7.5) / 15);
                }
                else
                {
                    timeOffsetHours = (int)((definition.GPSCoordinate.Longitude - 7.5) / 15);
                }
                DateTimeKind dateTimeKind = DateTimeKind.Unspecified;
                // Only the local zone yields Local kind; other zones give Unspecified.
                if (timeZone.Id == TimeZoneInfo.Local.Id)
                    dateTimeKind = DateTimeKind.Local;

                DateTime sunriseTimeUtc = TimeProfileSunClockEvaluator.CalculateSunriseSunsetWilliam(definition.GPSCoordinate.Longitude, definition.GPSCoordinate.Latitude, true, day.Date);
                DateTime sunsetTimeUtc = TimeProfileSunClockEvaluator.CalculateSunriseSunsetWilliam(definition.GPSCoordinate.Longitude, definition.GPSCoordinate.Latitude, false, day.Date);

                // Polar night is returned as a zero-length appointment at the nominal local
                // midnight, which callers discard.
                if (sunriseTimeUtc == DateTime.MinValue || sunsetTimeUtc == DateTime.MinValue)
                {
                    // Polar night
                    sunriseTimeUtc = day.Date.AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);
                    sunsetTimeUtc = day.Date.AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);

                    return new TimeProfileAppointment(new DateTime(sunriseTimeUtc.Ticks, dateTimeKind), new DateTime(sunsetTimeUtc.Ticks, dateTimeKind));
                }
                else if (sunriseTimeUtc == DateTime.MaxValue || sunsetTimeUtc == DateTime.MaxValue)
                {
                    // Polar day
                    sunriseTimeUtc = day.Date.AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);
                    // Polar day spans a full 24 hours from nominal midnight.
                    sunsetTimeUtc = day.Date.AddDays(1).AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);

                    return new TimeProfileAppointment(new DateTime(sunriseTimeUtc.Ticks, dateTimeKind), new DateTime(sunsetTimeUtc.Ticks, dateTimeKind));
                }

                // Both times carry the input date, so a sunset before sunrise in UTC belongs to
                // the adjacent day: moved forward in the west, sunrise moved back in the east.
                if (sunriseTimeUtc > sunsetTimeUtc)
                {
                    // adjust time for western longitudes (since time zones are calculated for day time, not "midnight") 
                    if (definition.GPSCoordinate.Longitude < 0)
                        sunsetTimeUtc = sunsetTimeUtc.AddDays(1);
                    else
                        sunriseTimeUtc = sunriseTimeUtc.AddDays(-1);
                }

                sunriseTimeUtc = sunriseTimeUtc.AddMinutes(definition.SunRiseOffset);
                sunsetTimeUtc = sunsetTimeUtc.AddMinutes(definition.SunSetOffset);
            
                // Offsets that invert the period collapse it to zero length, which is discarded
                // later.
                if (sunriseTimeUtc > sunsetTimeUtc)
                {
                    // e.g. offset made event to change day
                    sunriseTimeUtc = day.Date.AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);
                    sunsetTimeUtc = day.Date.AddHours(-timeOffsetHours) + timeZone.GetUtcOffset(day);

                    return new TimeProfileAppointment(new DateTime(sunriseTimeUtc.Ticks, dateTimeKind), new DateTime(sunsetTimeUtc.Ticks, dateTimeKind));
                }

                // Adjust to time zone
                sunriseTimeUtc = sunriseTimeUtc + timeZone.GetUtcOffset(sunriseTimeUtc);
                sunsetTimeUtc = sunsetTimeUtc + timeZone.GetUtcOffset(sunsetTimeUtc);

                return new TimeProfileAppointment(new DateTime(sunriseTimeUtc.Ticks, dateTimeKind), new DateTime(sunsetTimeUtc.Ticks, dateTimeKind));
            }   

        }

        /// <summary>
        /// Computes the periods of the previous, current and next day because after zone shifting
        /// any of them can overlap this day; each is clipped to [midnight, next midnight].
        /// </summary>
        public TimeProfileAppointmentDay GetAppointments(DateTime day, TimeZoneInfo timeZone)
        {
            var appointments = new List<TimeProfileAppointment>();

            //all appointment must be in local dates to merge and identify all overlapping, but sunrise/sunset is calculated for local time.
            // add one day before and after "day" to handle cases when sunrise/sunset time accounted global offset if it were > 12/-12
            List<TimeProfileAppointment> possibleAppointments = new List<TimeProfileAppointment>();
            possibleAppointments.Add(AppointmentCalculator.GetSunriseSunsetAppointment(day.Date.AddDays(-1), definition, timeZone));
            possibleAppointments.Add(AppointmentCalculator.GetSunriseSunsetAppointment(day.Date, definition, timeZone));
            possibleAppointments.Add(AppointmentCalculator.GetSunriseSunsetAppointment(day.Date.AddDays(1), definition, timeZone));

            foreach (var calculatedAppointment in possibleAppointments)
            {
                // append only overlapping appointments
                if (calculatedAppointment.StartDateTime >= calculatedAppointment.EndDateTime)
                {
                    // Zero-length or inverted periods (polar night, offset collapse) are skipped.
                    continue;
                }

                //evaluate appointment only if there is a part of it that can go into "day"

                TimeProfileAppointment possibleAppointment = null;
                if (calculatedAppointment.StartDateTime >= day.Date && calculatedAppointment.EndDateTime <= day.Date.AddDays(1)) //true only for day.Date appointment
                    possibleAppointment = new TimeProfileAppointment(calculatedAppointment.StartDateTime, calculatedAppointment.EndDateTime);
                else if (calculatedAppointment.StartDateTime >= day.Date)
                {
                    if (calculatedAppointment.StartDateTime < day.Date.AddDays(1)) //true for day.Date and day.Date+1 appointments
                        possibleAppointment = new TimeProfileAppointment(calculatedAppointment.StartDateTime, day.Date.AddDays(1));
                }
                else if (calculatedAppointment.EndDateTime >= day.Date && calculatedAppointment.EndDateTime > day.Date) //true for day.Date-1 and day.Date appointments
                    possibleAppointment = new TimeProfileAppointment(day.Date, calculatedAppointment.EndDateTime);
                
                if (possibleAppointment != null)
                {
                    // merge all overlapping.
                    foreach (TimeProfileAppointment overlappingAppointment in appointments)
                    {
                        if (possibleAppointment.StartDateTime < overlappingAppointment.StartDateTime &&
                            possibleAppointment.EndDateTime > overlappingAppointment.StartDateTime)
                        {
                            // starts before and overlaps the start; kept as is
                        } 
                        else if (possibleAppointment.StartDateTime >= overlappingAppointment.StartDateTime &&
                            possibleAppointment.EndDateTime <= overlappingAppointment.EndDateTime)
                        {
                            //not need to process further (possibleAppointment is inside) 
                        }
                        else if (possibleAppointment.StartDateTime < overlappingAppointment.EndDateTime &&
                            possibleAppointment.EndDateTime > overlappingAppointment.EndDateTime)
                        {
                            // Keeps only the part past an existing appointment's end so the parts
                            // do not overlap.
                            possibleAppointment = new TimeProfileAppointment(overlappingAppointment.EndDateTime, possibleAppointment.EndDateTime);
                        }
                    }

                    if (possibleAppointment.StartDateTime < possibleAppointment.EndDateTime)
                    {
                        appointments.Add(possibleAppointment);
                    }
                }
            }

            // merge entire day if applicable.
            TimeProfileAppointment arbitrationSummary = null;
            // Two adjacent pieces that meet exactly are joined into one period; only the first two
            // are checked.
            if (appointments.Count >= 2 && appointments[1].StartDateTime == appointments[0].EndDateTime)
            {
                arbitrationSummary = new TimeProfileAppointment(appointments[0].StartDateTime, appointments[1].EndDateTime);
            }

            if (arbitrationSummary != null)
            {
                appointments.Clear();
                appointments.Add(arbitrationSummary);
            }

            return new TimeProfileAppointmentDay(appointments.ToArray(), day.Date);
        }

        /// <summary>
        /// Returns sunrise or sunset for given parameters
        /// </summary>
        /// <param name="longitude">Degrees (-180,180)</param>
        /// <param name="latitude">Degrees (-90,90)</param>
        /// <param name="sunrise">True for sunrise, false for sunset</param>
        /// <param name="time">Calculation day of the year, Day and month</param>
        /// <returns></returns>
        public static DateTime CalculateSunriseSunsetWilliam(double longitude, double latitude, bool sunrise, DateTime time)
        {
            /***
             * Source: Almanac for Computers, 1990
             * published by Nautical Almanac Office
             * United States Naval Observatory
             * Washington, DC 20392
             *
             * Inputs:
             *     day, month, year:      date of sunrise/sunset
             *     latitude, longitude:   location for sunrise/sunset
             *     zenith:                Sun's zenith for sunrise/sunset
             *       offical      = 90 degrees 50'
             *       civil        = 96 degrees
             *       nautical     = 102 degrees
             *       astronomical = 108 degrees
             
             *     NOTE: longitude is positive for East and negative for West
                   NOTE: the algorithm assumes the use of a calculator with the
                   trig functions in "degree" (rather than "radian") mode. Most
                   programming languages assume radian arguments, requiring back
                   and forth convertions. The factor is 180/pi. So, for instance,
                   the equation RA = atan(0.91764 * tan(L)) would be coded as RA
                   = (180/pi)*atan(0.91764 * tan((pi/180)*L)) to give a degree
                   answer with a degree input for L.
            
             * Local time the sun will rise/set on a given date
             ***/
            double rad_per_deg = 57.29577951308232;
            // Despite the names, rad_per_deg converts radians to degrees and deg_per_rad converts
            // degrees to radians.
            double deg_per_rad = 0.017453292519943295;
            // 90°50' zenith, the official sunrise and sunset altitude including refraction.
            double zenith = 90.83333333333333;
            // N is the day of year using integer division. Example: 1 March in a non-leap year
            // gives 30 - 2*2 + 1 - 30 = 60.
            double N1 = (double)(275 * time.Month / 9);
            double N2 = (double)((time.Month + 9) / 12);
            double N3 = (double)(1 + ((time.Year - 4 * (time.Year / 4) + 2) / 3));
            double N = N1 - (N2 * N3) + time.Day - 30;
            double lngOffset = longitude / 15.0;
            double t;
            if (sunrise)
            {
                // Approximate event time as a fraction of day, assuming 06:00 sunrise and 18:00
                // sunset local mean time.
                t = N + ((6 - lngOffset) / 24);
            }
            else
            {
                t = N + ((18 - lngOffset) / 24);
            }

            double M = (0.9856 * t) - 3.289;
            double L = M + (1.916 * Math.Sin(M * deg_per_rad)) + (0.020 * Math.Sin(2 * M * deg_per_rad)) + 282.634;
            while (L > 360)
            {
                L -= 360;
            }
            while (L < 0)
            {
                L += 360;
            }

            //CALCULATE RIGHT ASCENSION
            double RA = Math.Atan(0.91764 * Math.Tan((L * deg_per_rad))) * rad_per_deg;
            while (RA > 360)
            {
                RA -= 360;
            }
            while (RA < 0)
            {
                RA += 360;
            }
            // right ascension value needs to be in the same quadrant as L
            int L_quadrant = ((int)(L / 90)) * 90;
            int RA_quadrant = ((int)(RA / 90)) * 90;
            RA = RA + (L_quadrant - RA_quadrant);

            // right ascension value needs to be converted into hours
            RA = RA / 15.0;

            //calculate declination of the sun
            double sinDec = (0.39782 * Math.Sin(L * deg_per_rad));
            double cosDec = Math.Cos(Math.Asin(sinDec));

            //CALCULATE LOCAL HOUR ANGLE
            double cosH = (Math.Cos(zenith * deg_per_rad) - (sinDec * Math.Sin(latitude * deg_per_rad))) / (cosDec * Math.Cos(latitude * deg_per_rad));
            //NO SUNRISE OR SUNSET IF |cosH| >1
            DateTime marchEquinox = new DateTime(time.Year, 3, 20);
            DateTime septEquinox = new DateTime(time.Year, 9, 23);
            // |cosH| > 1 means the sun never crosses the zenith line that day; the equinox window
            // decides between polar day (MaxValue) and polar night (MinValue) by hemisphere.
            if (cosH > 1 || cosH < -1)
            {
                if (latitude > 0 && marchEquinox < time && time < septEquinox)
                {
                    //Polar day
                    return DateTime.MaxValue;
                }
                else 
                {
                    if (latitude < 0 && (marchEquinox > time || time > septEquinox))
                    {
                        //Polar day
                        return DateTime.MaxValue;
                    }
                    //Polar Night 
                    return DateTime.MinValue;
                }
            }

            // finish calculating H and convert into hours
            double H;
            if (sunrise)
            {
                H = 360 - (Math.Acos(cosH)) * rad_per_deg;
            }
            else
            {
                H = (Math.Acos(cosH)) * rad_per_deg;
            }
            H = H / 15;

            //CALCULATE LOCAL MEAN TIME OF RISING/SETTING
            double T = H + RA - (0.06571 * t) - 6.622;

            //ADJUST BACK TO UTC
            double UT = T - lngOffset;
            // Wrapped to [0,24] hours. The result keeps the input date, so it can belong to the
            // adjacent UTC day.
            while (UT > 24)
            {
                UT = UT - 24;
            }
            while (UT < 0)
            {
                UT = UT + 24;
            }

            //CONVERT UT VALUE TO HOURS, MINUTES, SECONDS
            int hour = (int)UT;
            UT = UT - hour;
            int minute = (int)(UT * 60);
            UT = UT - (minute / 60.0);
            int second = (int)(UT * 3600);
            // Throws if hour reaches exactly 24.
            return new DateTime(time.Year, time.Month, time.Day, hour, minute, second, DateTimeKind.Utc);
        }
    }
}
