using System;
using System.Diagnostics;
using System.Globalization;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Provides access to a <see cref="driverType"/> structure from a driver definition instance.
    /// </summary>
    public class DriverDefinition
    {
        #region Private fields

        driverType driver;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverDefinition"/> class.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        public DriverDefinition(MainDefinition mainDefinition)
        {
            if (mainDefinition == null)
            {
                throw new ArgumentNullException("mainDefinition");
            }
            MainDefinition = mainDefinition;
            // The driver element is captured once, so later replacement of the main definition's
            // driver object is not seen by this wrapper.
            driver = mainDefinition.Base.driver;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the MainDefinition.
        /// </summary>
        /// <value>The MainDefinition.</value>
        public MainDefinition MainDefinition { get; private set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            [DebuggerStepThrough]
            get { return new Guid(driver.id); }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            [DebuggerStepThrough]
            get { return driver.name; }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number
        {
            // Stored as text in the XML; invariant culture keeps the round trip stable regardless
            // of the thread culture, and a non-numeric value throws here.
            [DebuggerStepThrough]
            get { return Convert.ToInt32(driver.number, CultureInfo.InvariantCulture); }
            [DebuggerStepThrough]
            set { driver.number = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the version in XML format.
        /// </summary>
        /// <value>The XML version.</value>
        public string XmlVersion
        {
            [DebuggerStepThrough]
            get { return driver.versionid; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The driver version.</value>
        public string Version
        {
            [DebuggerStepThrough]
            get { return driver.version; }
        }

        /// <summary>
        /// Gets a value indicating whether this driver supports proxy distribution.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports proxy distribution]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsProxyDistribution
        {
            // A missing proxyprocess element means distribution is not supported.
            [DebuggerStepThrough]
            get { return driver.proxyprocess != null && driver.proxyprocess.supportsdistribution; }
        }

        /// <summary>
        /// Gets a value indicating whether this driver supports TCP port to device check.
        /// </summary>
        public bool AllowTcpCheck
        {
            // Opposite default to proxy distribution: when no deviceconnection element exists the
            // TCP check is allowed.
            [DebuggerStepThrough]
            get { return driver.deviceconnection == null || driver.deviceconnection.allowtcpcheck; }
        }

        #endregion
    }
}
