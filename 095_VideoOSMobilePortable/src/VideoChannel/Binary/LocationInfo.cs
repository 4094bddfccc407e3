/*
 * Holds a position fix as optional doubles in degrees and metres, and converts it to and from a
 * location header extension that stores fixed-point UInt32 values. Angles are scaled by
 * HorizontalDimentionFactor, and lengths go from metres to centimetres by MtoCmFactor. Both
 * directions use the Fields bitmask. InitFrom reads only fields whose bit is set and leaves the
 * rest null. ConvertTo writes and marks only the properties that have values.
 */
using System;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    public class LocationInfo
    {
        /// <summary>
        /// Turns one double property into the fixed-point value stored in the extension.
        /// </summary>
        private delegate UInt32 GetValue(Double source);

        /// <summary>
        /// Marks one member as present in the extension being built.
        /// </summary>
        private delegate void SetMask(BinaryFrameHeaderHelper.LocationMembersFlags flags);

        /// <summary>
        /// A scale of 1e-7 degree: 12.5 degrees is stored as 125,000,000.
        /// </summary>
        public const UInt32 HorizontalDimentionFactor = 10000000;
        /// <summary>
        /// Metres to centimetres: 2.5 m is stored as 250.
        /// </summary>
        public const UInt32 MtoCmFactor = 100;

        public LocationInfo()
        {
            InitDefaultValues();
        }

        public LocationInfo(HeaderExtensionLocationInfo locationInfoExtension)
        {
            InitFrom(locationInfoExtension);
        }

        public void InitFrom(HeaderExtensionLocationInfo locationInfoExtension)
        {
            // Reset first so members whose bit is clear end up null instead of keeping values from
            // an earlier InitFrom call.
            InitDefaultValues();

            Source = (BinaryFrameHeaderHelper.LocationSourceFlags)locationInfoExtension.Source;
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.Longitude))
                Longitude = VideoOS.Mobile.Portable.Utilities.Math.PutInRange(-180d, 180d, locationInfoExtension.Longitude / (Double)HorizontalDimentionFactor);
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.Latitude))
                Latitude = VideoOS.Mobile.Portable.Utilities.Math.PutInRange(-90d, 90d, locationInfoExtension.Latitude / (Double)HorizontalDimentionFactor);
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.Altitude))
                Altitude = unchecked((Int32)locationInfoExtension.Altitude) / (Double)MtoCmFactor;
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.HorizontalAccuracy))
                HorizontalAccuracy = locationInfoExtension.HorizontalAccuracy / (Double)MtoCmFactor;
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.VerticalAccuracy))
                VerticalAccuracy = locationInfoExtension.VerticalAccuracy / (Double)MtoCmFactor;
            if(locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.Azimuth))
                Azimuth = VideoOS.Mobile.Portable.Utilities.Math.PutInRange(0d, 360d, locationInfoExtension.Azimuth / (Double)HorizontalDimentionFactor);
            if (locationInfoExtension.CheckForMask(BinaryFrameHeaderHelper.LocationMembersFlags.Speed))
                Speed = locationInfoExtension.Speed / (Double)MtoCmFactor;
        }

        public void InitDefaultValues()
        {
            Source = BinaryFrameHeaderHelper.LocationSourceFlags.Unknown;
            Longitude = null;
            Latitude = null;
            Altitude = null;
            HorizontalAccuracy = null;
            VerticalAccuracy = null;
            Azimuth = null;
            Speed = null;
        }

        public HeaderExtensionLocationInfo ConvertTo()
        {
            // A fresh struct starts with Fields at zero, so only the members set below get a bit.
            var headerLocationInfo = new HeaderExtensionLocationInfo();

            headerLocationInfo.Length = 48;
            headerLocationInfo.Version = (0);
            headerLocationInfo.Source = ((UInt32)Source);
            headerLocationInfo.Reserved = (0);

            // The lambda captures the local struct, so the bits it sets land in the same struct
            // whose fields CheckSet writes by ref.
            var setMask = new SetMask((BinaryFrameHeaderHelper.LocationMembersFlags flags) => headerLocationInfo.SetMask(flags));

            // Angles are scaled and then cast, which truncates. 12.5 degrees becomes 125,000,000
            // and 45 degrees becomes 450,000,000.
            CheckSet(ref headerLocationInfo.Longitude, Longitude, BinaryFrameHeaderHelper.LocationMembersFlags.Longitude, (double value) => (UInt32) (VideoOS.Mobile.Portable.Utilities.Math.PutInRange(0d, 360d, value) * HorizontalDimentionFactor), setMask);
            CheckSet(ref headerLocationInfo.Latitude, Latitude, BinaryFrameHeaderHelper.LocationMembersFlags.Latitude, (double value) => (UInt32) (VideoOS.Mobile.Portable.Utilities.Math.PutInRange(0d, 180d, value) * HorizontalDimentionFactor), setMask);
            // Rounded to the nearest centimeter, so 1.005 m becomes 100 or 101 depending on double
            // rounding. Negative values are stored as signed 32-bit values.
            CheckSet(ref headerLocationInfo.Altitude, Altitude, BinaryFrameHeaderHelper.LocationMembersFlags.Altitude, (double value) => unchecked((UInt32)(Int32) (System.Math.Round(value * MtoCmFactor))), setMask);
            // Lengths are rounded to whole centimetres rather than truncated: 2.5 m becomes 250.
            CheckSet(ref headerLocationInfo.HorizontalAccuracy, HorizontalAccuracy, BinaryFrameHeaderHelper.LocationMembersFlags.HorizontalAccuracy, (double value) => (UInt32) (System.Math.Round(value * MtoCmFactor)), setMask);
            CheckSet(ref headerLocationInfo.VerticalAccuracy, VerticalAccuracy, BinaryFrameHeaderHelper.LocationMembersFlags.VerticalAccuracy, (double value) => (UInt32) (System.Math.Round(value * MtoCmFactor)), setMask);
            CheckSet(ref headerLocationInfo.Azimuth, Azimuth, BinaryFrameHeaderHelper.LocationMembersFlags.Azimuth, (double value) => (UInt32) (VideoOS.Mobile.Portable.Utilities.Math.PutInRange(0d, 360d, value) * HorizontalDimentionFactor), setMask);
            CheckSet(ref headerLocationInfo.Speed, Speed, BinaryFrameHeaderHelper.LocationMembersFlags.Speed, (double value) => (UInt32) (System.Math.Round(value * MtoCmFactor)), setMask);

            return headerLocationInfo;
        }

        /// <summary>
        /// A null property leaves both the field and its bit unset. A value is converted, stored,
        /// and then marked present.
        /// </summary>
        private void CheckSet(ref UInt32 fieldToSet, Double? property, BinaryFrameHeaderHelper.LocationMembersFlags flag, GetValue getValue, SetMask setMask)
        {
            if (!property.HasValue)
                return;
            fieldToSet = getValue(property.Value);
            setMask(flag);
        }

        /// <summary>
        /// Source is stored in the extension as its UInt32 value. InitDefaultValues sets it back to
        /// Unknown.
        /// </summary>
        public BinaryFrameHeaderHelper.LocationSourceFlags Source { get; set; }
        public Double? Longitude { get; set; }
        public Double? Latitude { get; set; }
        public Double? Altitude { get; set; }
        public Double? HorizontalAccuracy { get; set; }
        public Double? VerticalAccuracy { get; set; }
        public Double? Azimuth { get; set; }
        public Double? Speed { get; set; }
    }
}
