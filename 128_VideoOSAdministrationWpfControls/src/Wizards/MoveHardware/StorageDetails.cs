/*
 * Extends ObjectDetails with a flag that marks whether this storage is the default one;
 * description null handling comes from the base constructor.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class StorageDetails : ObjectDetails
	{
		private readonly bool m_isDefaultStorage;

		public bool IsDefaultStorage
		{
			get { return m_isDefaultStorage; }
		}
		
		public StorageDetails(Guid id, string name, string description, bool isDefaultStorage) : base(id, name, description)
		{
			m_isDefaultStorage	= isDefaultStorage;
		}
	}
}
