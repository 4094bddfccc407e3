using System.Globalization;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A placeholder for driver numbering rules.
    /// </summary>
    public static class DriverNumbering
    {
        #region Native code driver number rules
        /// <summary>
        /// The minimum driver number.
        /// </summary>
        public const int MinDriverNumber = 1;

        /// <summary>
        /// The maximum driver number.
        /// </summary>
        public const int MaxDriverNumber = 59999;

        /// <summary>
        /// The min native driver number.
        /// </summary>
        public const int MinNativeDriverNumber = 1;

        /// <summary>
        /// The max native driver number.
        /// </summary>
        public const int MaxNativeDriverNumber = 9999;
        #endregion

        #region Test driver number rules
        /// <summary>
        /// The min test driver number.
        /// </summary>
        public const int MinTestDriverNumber = 10000;

        /// <summary>
        /// The max test driver number.
        /// </summary>
        public const int MaxTestDriverNumber = 19999;
        #endregion

        #region VPS driver number rules
        /// <summary>
        /// The min VPS driver number.
        /// </summary>
        public const int MinVpsDriverNumber = 20001;

        /// <summary>
        /// The max VPS driver number.
        /// </summary>
        public const int MaxVpsDriverNumber = 20001;
        #endregion

        #region DigitalDevices driver number rule
        /// <summary>
        /// The fixed driver number for the DigitalDevices driver.
        /// </summary>
        public const int MinDigitalDeviceNumber = 20202;

        /// <summary>
        /// The max DigitalDevices driver number.
        /// </summary>
        public const int MaxDigitalDeviceNumber = 20202;

        #endregion

        #region ICP driver number rules
        /// <summary>
        /// The min ICP driver number.
        /// </summary>
        public const int MinIcpDriverNumber = 30000;

        /// <summary>
        /// The fixed driver number for the Calvavel driver.
        /// </summary>
        public const int CalvavelDriverNumber = 30005;

        /// <summary>
        /// The max ICP driver number.
        /// </summary>
        public const int MaxIcpDriverNumber = 39999;
        #endregion

        #region DRARIVEL driver number rules
        /// <summary>
        /// The min DRARIVEL driver number.
        /// </summary>
        public const int MinDrarivelDriverNumber = 50000;

        /// <summary>
        /// The max DRARIVEL driver number.
        /// </summary>
        public const int MaxDrarivelDriverNumber = MaxDriverNumber;
        #endregion

        /// <summary>
        /// Determines whether the driver is native.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>
        ///   <c>true</c> if the driver is native; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNativeDriver(int driverNumber)
        {
            return driverNumber >= MinNativeDriverNumber && driverNumber <= MaxNativeDriverNumber;
        }

        /// <summary>
        /// Determines whether the driver is a test driver.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>
        ///   <c>true</c> if the driver is a test driver; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTestDriver(int driverNumber)
        {
            return driverNumber >= MinTestDriverNumber && driverNumber <= MaxTestDriverNumber;
        }

        /// <summary>
        /// Determines whether the driver is a VPS driver.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>
        ///   <c>true</c> if the driver is a VPS driver; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsVpsDriver(int driverNumber)
        {
            return driverNumber >= MinVpsDriverNumber && driverNumber <= MaxVpsDriverNumber;
        }

        /// <summary>
        /// Determines whether the driver number falls within the range of reserved driver numbers.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        public static bool IsIcpDriver(int driverNumber)
        {
            return driverNumber >= MinIcpDriverNumber && driverNumber <= MaxIcpDriverNumber;
        }

        /// <summary>
        /// Determines whether we have a DRARIVEL driver or an Calvavel driver.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        public static bool IsDrarivelDriver(int driverNumber)
        {
            // Calvavel is tested first so 30005 counts as DRARIVEL although it is outside 50000-59999.
            return IsCalvavelDrarivelDriver(driverNumber) || (driverNumber >= MinDrarivelDriverNumber && driverNumber <= MaxDrarivelDriverNumber);
        }

        /// <summary>
        /// Determines whether this is a DRARIVEL Calvavel driver.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        public static bool IsCalvavelDrarivelDriver(int driverNumber)
        {
            return driverNumber == CalvavelDriverNumber;
        }

        /// <summary>
        /// Determines whether the given <see cref="VideoOS.Common.Integration.Definition.Subtypes"/> refers to a DRARIVEL driver.
        /// </summary>
        /// <param name="subtype">A driver subtype.</param>
        /// <returns><value>true</value> if the <paramref name="subtype"/> corresponds to a DRARIVEL driver, otherwise <value>false</value></returns>
        public static bool IsDrarivelDriverSubtype(Subtypes subtype)
        {
            // HasFlag is true if either bit is set, so a combined subtype still counts as DRARIVEL.
            return subtype.HasFlag(Subtypes.DrarivelDriver)
                || subtype.HasFlag(Subtypes.DrarivelCalvavelDriver);
        }

        /// <summary>
        /// Determines whether the driver number comes from the DigitalDevices ICP driver
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>
        ///   <c>true</c> if the driver is the DigitalDevices ICP driver; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDigitalDeviceDriver(int driverNumber)
        {
            return driverNumber >= MinDigitalDeviceNumber && driverNumber <= MaxDigitalDeviceNumber;
        }

        /// <summary>
        /// Gets the kind of the driver.
        /// </summary>
        /// <param name="driverNumber">The driver number.</param>
        /// <returns>The <see cref="VideoOS.Common.Integration.DriverKind"/></returns>
        public static DriverKind GetDriverKind(int driverNumber)
        {
            // Numbers outside 1-59999 throw instead of returning OtherDriver.
            if (driverNumber < MinDriverNumber || driverNumber > MaxDriverNumber)
            {
                throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture, "Driver number must be between {0} and {1}", MinDriverNumber, MaxDriverNumber));
            }

            if (IsNativeDriver(driverNumber)) return DriverKind.NativeDriver;
            if (IsTestDriver(driverNumber)) return DriverKind.TestDriver;
            if (IsVpsDriver(driverNumber)) return DriverKind.VpsDriver;
            // ICP is checked before DRARIVEL, so 30005 is returned as IcpDriver even though IsDrarivelDriver
            // is true for it.
            if (IsIcpDriver(driverNumber)) return DriverKind.IcpDriver;
            if (IsDrarivelDriver(driverNumber)) return DriverKind.DrarivelDriver;

            return DriverKind.OtherDriver;
        }
    }
}
