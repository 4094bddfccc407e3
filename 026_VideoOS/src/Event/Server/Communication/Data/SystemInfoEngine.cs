/*
 * Plain data holder for an engine's system details: names, versions, license key, master flag,
 * server type, id and item ids. Every property is virtual and backed by its own private field, so
 * a subclass can override any accessor. Setters store values as given, without checks.
 */
using System;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Data
{
    public class SystemInfoEngine
    {
        private string _name;
        private string _version;
        private string _productName;
        private string _productVersion;
        private bool _master;
        private string _licenseKey;
        private int _serverType;
        private Guid _ID;
        private Guid[] _itemIDs;

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public virtual string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public virtual string ProductVersion
        {
            get { return _productVersion; }
            set { _productVersion = value; }
        }

        public virtual bool Master
        {
            get { return _master; }
            set { _master = value; }
        }

        public virtual string LicenseKey
        {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }

        public virtual int ServerType
        {
            get { return _serverType; }
            set { _serverType = value; }
        }

        public virtual Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The getter returns the stored array itself, so changing its elements through the
        /// returned reference changes this object's data.
        /// </summary>
        public virtual Guid[] ItemIDs
        {
            get { return _itemIDs; }
            set { _itemIDs = value; }
        }
    }
}
