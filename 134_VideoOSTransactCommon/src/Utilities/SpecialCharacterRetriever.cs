/*
 * Supplies the ASCII control characters, codes 0 through 31, each as a one-character string,
 * through the ISpecialCharacterRetriever interface.
 */
using System.Collections.Generic;

namespace VideoOS.Transact.Common.Utilities
{
	/// <summary>
	/// Retrieves all ASCII control characters.
	/// </summary>
	public class SpecialCharacterRetriever : ISpecialCharacterRetriever
	{
		/// <summary>
		/// Builds a new list on every call, so a caller can change the result without affecting
		/// later calls.
		/// </summary>
		public IEnumerable<string> Retrieve()
		{
			// Entries follow code order, and each trailing comment gives the decimal code.
			return new List<string>
			{
				"\0", // 000
				"\x01", // 001
				"\u0001", // 001
				"\x02", // 002
				"\x03", // 003
				"\x04", // 004
				"\x05", // 005
				"\x06", // 006
				"\a", // 007
				"\b", // 008
				"\t", // 009
				"\n", // 010
				"\v", // 011
				"\f", // 012
				"\r", // 013
				"\x0E", // 014
				"\x0F", // 015
				"\x10", // 016
				"\x11", // 017
				"\x12", // 018
				"\x13", // 019
				"\x14", // 020
				"\x15", // 021
				"\x16", // 022
				"\x17", // 023
				"\x18", // 024
				"\x19", // 025
				"\x1A", // 026
				"\x1B", // 027
				"\x1C", // 028
				"\x1D", // 029
				"\x1E", // 030
				"\x1F" // 031
			};
		}
	}
}
