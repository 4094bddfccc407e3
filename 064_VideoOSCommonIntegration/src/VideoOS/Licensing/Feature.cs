/*
 * Represents a license feature: a name fixed at construction, a Visible flag that starts false,
 * and a parameter dictionary that starts empty and is filled by callers through its getter.
 */
using System.Collections.Generic;

namespace VideoOS.Licensing
{
	/// <summary>
	/// License feature with its name, parameters and visibility
	/// </summary>
	public class Feature
	{
		/// <summary>
		/// Feature name
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Feature parameters, if any
		/// </summary>
		public Dictionary<string, string> Parameters { get; private set; }

		/// <summary>
		/// the visibility of the license details. true is visible, false is invisible
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Feature constructor
		/// </summary>
		public Feature(string name)
		{
			Name = name;
			// Created empty so callers can add entries straight away; string keys use ordinal,
			// case-sensitive comparison.
			Parameters = new Dictionary<string, string>();
		}
	}
}
