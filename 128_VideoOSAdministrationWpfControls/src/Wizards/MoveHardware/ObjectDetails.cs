/*
 * Immutable id, name and description record; StorageDetails builds on it.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class ObjectDetails
	{
		private readonly Guid	m_id;
		private readonly string	m_name;
		private readonly string	m_description;

		public ObjectDetails(Guid id, string name, string description)
		{
			m_id			= id;
			m_name			= name;
			// A null description becomes an empty string, but a null name stays null.
			m_description	= description ?? string.Empty;
		}

		public Guid Id
		{
			get { return m_id; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public string Description
		{
			get { return m_description; }
		}
	}
}
