/*
 * Every condition token reports its kind and an integer precedence.
 */
using System;

namespace VideoOS.Shared.Rule.ConditionToken
{
	internal interface IToken
	{
		TokenType Type{get;}
		int Precedence{get;}
	}
}
