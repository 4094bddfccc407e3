using System;
using System.Globalization;

namespace VideoOS.Central.Shared.Info
{
    /// <summary>
    /// An Id for a object, serializable and thread safe.
    /// </summary>
    [Serializable]    
    public class ItemID
    {
        /// <summary>
        /// Instances are meant to be shared between threads, so only the subtype can be changed
        /// after construction.
        /// </summary>
        private ItemType _type;
        private string _id;
        private int _subType;
        /// <summary>
        /// Stays Guid.Empty unless the constructor that takes a guid is used.
        /// </summary>
        private Guid _guid;

        ///<summary>Constructor - all information</summary>
        public ItemID(ItemType itemType, string id)
        {
            _type = itemType;
            _id = id;
            _subType = 0;
        }
        ///<summary>Constructor - all information</summary>
        public ItemID(ItemType itemType, string id, int SubType)
        {
            _type = itemType;
            _id = id;
            _subType = SubType;
        }
        ///<summary>Constructor - all information</summary>
        public ItemID(ItemType itemType, string id, int SubType, Guid guid)
        {
            _type = itemType;
            _id = id;
            _subType = SubType;
            _guid = guid;
        }
        ///<summary>Constructor - with int id</summary>
        public ItemID(ItemType itemType, int IDint)
        {
            _type = itemType;
            _id = IDint.ToString();
            _subType = 0;
        }
        ///<summary>Constructor - with int id</summary>
        public ItemID(ItemType itemType, int IDint, int SubType)
        {
            _type = itemType;
            _id = IDint.ToString();
            _subType = SubType;
        }

        /// <summary>
        /// Type of ID, see <see cref="ItemType"/>
        /// </summary>
        public ItemType TypeOfID
        {
            get { return _type; }
        }

        /// <summary>
        /// Subtype of ID - can the information needed to find the item, meaning depends on context
        /// </summary>
        public int SubType
        {
            get { return _subType; }
            set { _subType = value; }
        }

        /// <summary>
        /// Unique Id of the item, meaning depends on <see cref="ItemID.TypeOfID"/> <see cref="ItemType"/>.
        /// </summary>
        public string ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Guid that unique identifies the object, note that not all Ids have Guid, therefore an empty guid (Guid.Empty) will be returned.
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
        }

        ///<summary>Unique Id of item as an int, ID converted to an integer, if conversion fails 0 is returned</summary>
        public int IDint
        {
            get
            {
                try
                {
                    // A non-numeric or out-of-range id gives 0, so 0 cannot tell apart a real id
                    // of zero from a failed conversion.
                    return int.Parse(_id, NumberStyles.Integer);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Checks if the item type can have children with itemType Alarm.
        /// </summary>
        /// <param name="itemType">which type to check</param>
        /// <returns>true if this type of object can have Alarm children</returns>
        public static bool CanItemContainAlarms(ItemType itemType)
        {
            // Types not listed here, including any added later, cannot hold alarms.
            switch (itemType)
            {
                case ItemType.server:
                case ItemType.servers:
                case ItemType.camera:
                case ItemType.input:
                    return true;
                case ItemType.plugin:
                    return true;
            }
            return false;
        }
    }
}
