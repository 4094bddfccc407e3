/*
 * Holds a recorder's id and name. Equality and hashing use Id alone, so Name never affects
 * comparisons.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class RecorderObjectDetails
    {
        public RecorderObjectDetails(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Id of recorder object.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Name of recorder object.
        /// </summary>
        public string Name { get; }

        public override bool Equals(object obj)
        {
            if (obj is RecorderObjectDetails other)
            {
                // Two recorders with the same Id but different names are equal.
                if (Id.Equals(other.Id))
                    return Id.Equals(other.Id);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A fixed seed is combined with the Guid hash, so equal Ids give equal hashes, which
            // keeps hashing consistent with Equals.
            var hashCode = -348414336;
            hashCode = hashCode * -1521134295 + EqualityComparer<Guid>.Default.GetHashCode(Id);
            return hashCode;
        }
    }
}
