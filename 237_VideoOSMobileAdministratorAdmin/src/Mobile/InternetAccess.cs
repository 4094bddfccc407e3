/*
 * Holds one snapshot of a server's internet reachability check: its status and the time the check
 * was made. A new instance starts as NotAvailable at DateTime.MinValue, which marks it as never
 * checked.
 */
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class InternetAccess : IComparable
    {
        public InternetAccess()
        {
            LastCheck = DateTime.MinValue;
            Status = InternetServerAccessStaus.NotAvailable;
        }

        public InternetServerAccessStaus Status { get; set; }
        public DateTime LastCheck { get; set; }

        public int CompareTo(object obj)
        {
            // This tests only for equality. It returns 0 when both Status and LastCheck match, and
            // -1 otherwise, including for null or an argument of another type. It never returns a
            // positive value.
            int returnVal = -1;

            if (obj is InternetAccess value)
            {

                if (value.Status.Equals(Status))
                {
                    if (value.LastCheck.Equals(LastCheck))
                    {
                        returnVal = 0;
                    }
                }

            }

            return returnVal;
        }
    }
}
