/*
 * Serializable holder pairing a plug-in type id and a connection id with a parameter list; the
 * constructor keeps the given list reference as is.
 */
using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Summary description for PlugInServerDeclaration.
	/// </summary>
	[Serializable]
	public class PlugInServerConfiguration
	{
		public Guid		PlugInType;
		public Guid		ConnectionId;
		public ArrayList	Parameters;

		public PlugInServerConfiguration(Guid plugInType, Guid connectionId, ArrayList parameters)
		{
			PlugInType		= plugInType;
			ConnectionId	= connectionId;
			Parameters		= parameters;
		}
	}
}
