using System;
using System.Text;

namespace C5
{
    /// <summary>
    /// A collection that can write its own text form into a caller's StringBuilder within a
    /// character budget. The rest argument is shared across nested calls, so a caller can show a
    /// collection of collections and stop once the budget runs out; a negative rest afterwards
    /// means the text was cut short.
    /// </summary>
    public interface IShowable : IFormattable
    {
        ///<summary>Stringbuilder-driven untruncated toString with standard
        ///format based on ToString method in the C5.ArrayList class:
        /// <para>- The default format is "C".  - If the collection has the form of a
        /// set, it is displayed inside braces; if it has the form of a sequence,
        /// it is displayed inside brackets, and if it has the form of a bag it is
        /// displayd inside curly braces preceeded by a tilde. - If the collection is
        /// sequenced, the items are displayed with indices. - If the collection is
        /// sorted the indices are matching the sorting order if the format is "S0",
        /// the indices match the enumeration order, if the format is "S1", no
        /// indices are written.</para>
        /// <para>Examples:  - collection: {7,3,5}; format: "C"; result: {7;3;5} -
        /// collection: {7,3,5}; format: "S0"; result: {0:3;1:5;2:7} - collection:
        /// {7,3,5}; format: "S1"; result: {3;5;7}</para></summary>
        ///<param name="stringbuilder">The stringbuilder that the untruncated string
        ///representation is appended to</param>
        ///<param name="rest">On input this gives the maximum number of characters
        ///to append. On output it holds the remaining number of characters, negative if output
        ///has been truncated.</param><param name="formatProvider">The format
        ///provider applied to items.</param>
        ///<returns></returns>
        bool Show(StringBuilder stringbuilder, ref int rest, IFormatProvider formatProvider);
    }
}
