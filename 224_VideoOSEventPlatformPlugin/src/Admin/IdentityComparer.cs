using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Event.PlatformPlugin.Admin {
  /// <summary>
  /// Extention of the IEqualityComparer for Identity object.
  /// </summary>
  public class IdentityComparer : IEqualityComparer<Identity> 
  {

    /// <summary>
    /// Determines whether x and y are equal
    /// </summary>
    /// <param name="x">x</param>
    /// <param name="y">y</param>
    /// <returns>true if x and y are equal</returns>
    public bool Equals(Identity x, Identity y) {
      // Identities are equal when their Sid values are equal, whatever their other fields; a null
      // x or y throws here.
      return x.Sid == y.Sid;
    }

    /// <summary>
    /// Hash code for the object
    /// </summary>
    /// <param name="obj">Object representation to generate hash code</param>
    /// <returns>hash code</returns>
    public int GetHashCode(Identity obj) {
      // Boxing the Sid lets a null Sid hash to 0, consistent with two null Sids comparing equal
      // above.
      object sid = obj.Sid;
      return sid == null ? 0 : sid.GetHashCode();
    }
  }
}
