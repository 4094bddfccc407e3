using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// This class wrappes the way how multiple access types are stored in 32 bit value.
    /// It should be a class in MobileServer structures library, but nor ManagementServer nor MobileServer does not now about each other. 
    /// </summary>
    public class UserTypes
    {
        /// <summary>
        /// Min index
        /// </summary>
        public const int MinIndex = 0;
        /// <summary>
        /// Max index
        /// </summary>
        public const int MaxIndex = 3;
        /// <summary>
        /// Constant - number of bits per byte
        /// </summary>
        public const int BitsPerByte = 8;
        /// <summary>
        /// Constant - byte mask
        /// </summary>
        public const uint ByteMask = 0xFF;

        /// <summary>
        /// Value as stored in datbase
        /// </summary>
        public uint UserTypeLogOrder { get; set; }

        /// <summary>
        /// Clear all data 
        /// </summary>
        public void Clear()
        {
            UserTypeLogOrder = 0;
        }

        /// <summary>
        /// Get/set access type at index. 0 for wrong index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public UserType this[int index]
        {
            // An index outside 0 to 3 reads as None instead of throwing.
            get
            {
                if (index < MinIndex || index > MaxIndex)
                    return UserType.Unknown;
                return GetAtIndex(index);
            }

            // An index outside 0 to 3 is ignored without any error.
            set
            {
                if (index >= MinIndex && index <= MaxIndex)
                    SetAtIndex(index, value);
            }
        }

        private UserType GetAtIndex(int index)
        {
            // Each slot is one byte. For example, index 2 shifts right by 16 and masks with 0xFF,
            // so 0x00030201 gives 3.
            return (UserType)((UserTypeLogOrder >> (index * BitsPerByte)) & ByteMask);
        }

        private void SetAtIndex(int index, UserType type)
        {
            // The slot is cleared before the new bits are OR-ed in, so writing to a slot
            // that is already set replaces the old value.
            UserTypeLogOrder = (UserTypeLogOrder & ~(ByteMask << (index * BitsPerByte))) | ((uint)type << (index * BitsPerByte));
        }

        /// <summary>
        /// Check whether accesstype at index is set (not 0)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool IsSetAt(int index)
        {
            // This has no range check. For indexes outside 0 to 3 the shift count is taken modulo
            // 32, so it reads a different byte.
            return GetAtIndex(index) != 0;
        }

        /// <summary>
        /// Get number of valid logon orders. 
        /// </summary>
        public uint Count
        {
            // Counting stops at the first empty slot. A gap therefore hides every later slot, so
            // slots must be filled from 0 upward.
            get
            {
                uint ret = 0;
                for (int i = MinIndex; i <= MaxIndex; i++)
                {
                    if (IsSetAt(i) == false)
                        break;
                    ret++;
                }
                return ret;
            }
        }

        /// <summary>
        /// Add logon type. Will return -1 if maximum is exceeded.
        /// </summary>
        public int AddUserType(UserType type)
        {
            int index = (int) Count;
            // Only slots 0 to 2 are ever filled by adding, so the fourth slot stays unused and at
            // most three types can be added.
            if (index < 3)
                SetAtIndex(index, type);
            else
                index = -1;
            return index;
        }

        /// <summary>
        /// Add log on type. Throws IndexOutOfRangeException when maximum number is exceeded.
        /// </summary>
        public UserTypes AddUserTypeE(UserType type)
        {
            int index = AddUserType(type);
            // AddUserType returns -1 when the slots are full, which falls outside the valid range
            // and leads to the throw.
            if (index < MinIndex || index > MaxIndex)
                throw new System.IndexOutOfRangeException();
            return this;
        }

        /// <summary>
        /// Check whether particular user type is stored in UserType.
        /// </summary>
        /// <param name="userType"></param>
        /// <returns></returns>
        public bool IsSetUserType(UserType userType)
        {
            // Searching for None returns true whenever any slot is empty.
            for (int i = MinIndex; i <= MaxIndex; i++)
            {
                if (userType == GetAtIndex(i))
                    return true;
            }
            return false;
        }
    }
}
