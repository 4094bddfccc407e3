using System;
using System.Collections.Generic;
using VideoOS.Common;
using VideoOS.Common.Configuration;
using VideoOS.Common.Proxy;
using VideoOS.Common.Security;
using VideoOS.Management.Client;
using VideoOS.Shared.EnterpriseServerAPI;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI
{
    using ISmartClientVersion = VideoOS.Shared.ServerAPI.WCF.Interface.ISmartClientVersion;
    #region SmartClientVersion

    /// <summary>
    /// Version information for the Smart Client
    /// </summary>
    public class SmartClientVersion
    {
        #region Properties

        /// <summary>
        /// Beta number for the version.
        /// </summary>
        public int Beta { get; set; }

        /// <summary>
        /// Full version name including possible beta tag.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Can this version be ignored to continue clients without upgrades?
        /// </summary>
        public bool ForceUpgrade { get; set; }

        /// <summary>
        /// Major version number.
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Minor version number.
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Revision number.
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// Info related to upgrades to new versions.
        /// </summary>
        public UpgradeInfo UpgradeInfo { get; set; }

        #endregion

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="smartClientVersion"></param>
        public SmartClientVersion(ISmartClientVersion smartClientVersion)
        {
            // Values are copied once, so later changes to the source object are not reflected
            // here. The argument must not be null.
            Beta = smartClientVersion.Beta;
            DisplayName = smartClientVersion.DisplayName;
            ForceUpgrade = smartClientVersion.ForceUpgrade;
            Major = smartClientVersion.Major;
            Minor = smartClientVersion.Minor;
            Revision = smartClientVersion.Revision;
            // UpgradeInfo is always a new wrapper object here, even when the copied properties are
            // empty.
            UpgradeInfo = new UpgradeInfo(smartClientVersion.UpgradeInfo);
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public SmartClientVersion()
        {
        }
    }
    #endregion

    #region ViewGroupInfo
    /// <summary>
    /// Easy to call remote class containing information of a ViewGroup Folder
    /// </summary>
    public class ViewGroupInfo
    {
        /// <summary>
        /// Properties read through to this object on every access instead of caching. The
        /// LastModifiedTime setter writes back into it.
        /// </summary>
        private IViewGroupInfo _viewGroupInfo;

        /// <summary>
        /// Unique id of the ViewGroup Folder
        /// </summary>
        public Guid Id { get { return _viewGroupInfo.Id; } }

        /// <summary>
        /// Name of the ViewGroup Folder
        /// </summary>
        public string Name { get { return _viewGroupInfo.Name; } }

        /// <summary>
        /// Is ViewGroup Folder readonly?
        /// </summary>
        public bool ReadOnly { get { return _viewGroupInfo.ReadOnly; } }

        /// <summary>
        /// Time stamp of last modification of ViewGroup Folder
        /// </summary>
        public System.DateTime LastModifiedTime { get { return _viewGroupInfo.LastModifiedTime; } set { _viewGroupInfo.LastModifiedTime = value; } }

        /// <summary>
        /// User ID for last modification of ViewGroup Folder
        /// </summary>
        public string LastModifiedUser { get { return _viewGroupInfo.LastModifiedUser; } }

        /// <summary>
        /// Type of the ViewGroup Folder
        /// </summary>
        public ViewGroupType ViewGroupType
        {
            get
            {
                // Every incoming value maps to Normal, including values not listed. A new
                // interface value therefore reads as Normal until it gets its own case.
                switch (_viewGroupInfo.ViewGroupType)
                {
                    case VideoOS.Shared.ServerAPI.BusinessData.ViewGroupType.Normal:
                        { return ViewGroupType.Normal; }
                    default: { return ViewGroupType.Normal; }
                }
            }
        }
        #region Standard constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="viewGroupInfo"></param>
        public ViewGroupInfo(IViewGroupInfo viewGroupInfo)
        {
            // The argument is not checked. A null only fails when a property is first read.
            this._viewGroupInfo = viewGroupInfo;
        }
        #endregion
    }
    #endregion

    #region ServerViewGroup class
    /// <summary>
    /// Used to group views installed on the Mobile server, separating them from views
    /// defined in individual users profiles on the recording server.
    /// For use with Find[View/Alert][Group/s](ViewGroupType) method from within
    /// ConfigurationApiManager.
    /// </summary>
    public class ServerViewGroup
    {
        /// <summary>
        /// Each property read builds a new wrapper around this object. Two reads give different
        /// instances, so compare by Id rather than by reference.
        /// </summary>
        private IViewGroup _viewGroup;
        #region Properties

        /// <summary>
        /// Meta data for the ViewGroup
        /// </summary>
        public ViewGroupInfo ViewGroupInfo { get { return new ViewGroupInfo(_viewGroup.ViewGroupInfo); } }

        /// <summary>
        /// Views in the ViewGroup
        /// </summary>
        public BusinessData.ViewGroupData ViewGroupData { get { return new BusinessData.ViewGroupData(_viewGroup.ViewGroupData); } }

        #endregion

        #region Standard constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public ServerViewGroup(IViewGroup viewGroup)
        {
            this._viewGroup = viewGroup;
        }
        #endregion
    }

    #endregion

    #region AlertOccurrence

    /// <summary>
    /// Information about an alert.
    /// </summary>
    public class AlertOccurrence
    {
        #region Private fields - internal objects

        /// <summary>
        /// The Time setter writes through to this object, so the change is visible to anyone else
        /// holding it.
        /// </summary>
        private IAlertOccurrence _alertOccurrence;

        #endregion

        #region Properties
        /// <summary>
        /// Unique id of the alert source.  Same id used in ServerEvent in the EventHeader.
        /// </summary>
        public Guid AlertId { get { return _alertOccurrence.AlertId; } }

        /// <summary>
        /// Timestamp of when the alert occurred, provided by the event server.
        /// </summary>
        public DateTime Time { get { return _alertOccurrence.Time; } set { _alertOccurrence.Time = value; } }

        #endregion
        #region Standard constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="alertOccurrence">Internal object</param>
        public AlertOccurrence(IAlertOccurrence alertOccurrence)
        {
            _alertOccurrence = alertOccurrence;
        }

        #endregion
    }

    #endregion

    #region EnterpriseSite

    /// <summary>
    /// Specialized class implementing the necessary interfaces for handling a discovered
    /// recording server.  Sites are sometimes called "recorders" in the policy
    /// management API and in the VideoOS.Common.Server.dll.
    /// </summary>
    class EnterpriseSite : ISiteBase
    {
        #region Private fields
        /// <summary>
        /// Description always returns an empty string and LastModified always returns
        /// DateTime.MinValue. Only these fields carry real state.
        /// </summary>
        private Guid _id;
        private string _name;
        /// <summary>
        /// Defaults to false and 0 until a caller sets them; nothing in this class reads them.
        /// </summary>
        private bool _masterSlaveAllowed = false;
        private int _masterSlaveVersion = 0;
        #endregion

        #region Overridable collections
        /// <summary>
        /// ServerAddresses hands out this same instance every time. Addresses a caller adds stay in
        /// the site, and it starts empty.
        /// </summary>
        private AddressCollection _addressCollection = new AddressCollection();
        private ServerTypes _serverType = ServerTypes.Unknown;
        #endregion

        #region Standard constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="id">Recorder id</param>
        /// <param name="name">Recorder name</param>
        /// <param name="serverType">Recorder type</param>
        public EnterpriseSite(Guid id, string name, ServerTypes serverType)
        {
            _id = id;
            _name = name;
            // Replaces the Unknown default, so ServerType is whatever the caller passed.
            _serverType = serverType;
        }
        #endregion

        #region ISiteBase Members
        /// <summary>
        /// Text description of the recording server (not used)
        /// </summary>
        public string Description { get { return ""; } }

        /// <summary>
        /// Unique identifier for the recording server
        /// </summary>
        public Guid Id { get { return _id; } }

        /// <summary>
        /// Timestamp of when this configuration object was last updated
        /// </summary>
        public DateTime LastModified { get { return DateTime.MinValue; } }

        /// <summary>
        /// Name of the recording server
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// List of IP addresses available for the recording server
        /// </summary>
        public AddressCollection ServerAddresses { get { return _addressCollection; } }

        /// <summary>
        /// Type of recording server
        /// </summary>
        public ServerTypes ServerType { get { return _serverType; } }

        /// <summary>
        /// For future use - will record whether a Master/Slave configuration is desired.
        /// </summary>
        public bool MasterSlaveAllowed { get { return _masterSlaveAllowed; } set { _masterSlaveAllowed = value; } }

        /// <summary>
        /// For future use - will record whether a Master/Slave configuration is desired.
        /// </summary>
        public int MasterSlaveVersion { get { return _masterSlaveVersion; } set { _masterSlaveVersion = value; } }


        #endregion
    }

    #endregion
}
