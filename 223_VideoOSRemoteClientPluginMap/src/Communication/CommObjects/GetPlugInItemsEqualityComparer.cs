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
            // All instances share one hash code, since Equals treats them as equal.
            int result = 0;

            return result;
        }
    }
}
