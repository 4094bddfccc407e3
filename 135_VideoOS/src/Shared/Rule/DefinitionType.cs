/*
 * Bit flags valued 1 to 8, so the four parts can be combined in one value.
 */
using System;

namespace VideoOS.Shared.Rule
{
	[Flags()]
	public enum DefinitionType
	{
		Type = 0x01,
		ConditionList = 0x02,
		StartActionList = 0x04,
		StopActionList = 0x08
	}

}
