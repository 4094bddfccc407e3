namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInItemsEqualityComparer : System.Collections.Generic.IEqualityComparer<GetPlugInItems>
    {
        /// <summary>
        /// Any two non-null instances count as equal, and so do two nulls. Only a null paired with
        /// a non-null differs.
        /// </summary>
        public bool Equals(GetPlugInItems x, GetPlugInItems y)
        {
            if (ReferenceEquals(x, null) ^ ReferenceEquals(y, null))
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(GetPlugInItems obj)
        {
            // Throws NullReferenceException when obj is null.
            int result = obj.RequestID.GetHashCode();

            return result;
        }
    }
}
