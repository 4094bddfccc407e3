/*
 * Validates a port string: it returns true only for text that parses as an integer from 1 to
 * 65535.
 */
using System;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Util;
using VideoOS.Common.Integration;
using VideoOS.Common.Utilities;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;

namespace VideoOS.Central.ClientControl.Util
{
	internal class Check
	{
		internal static bool Port(string s)
		{
			if (s == null) return false;
			int port = 0;
			try
			{
				// Non-numeric or overflowing text such as "abc" makes Parse throw, and the catch
				// turns that into false.
				port = Int32.Parse(s);
			}
			catch(Exception)
			{
				return false;
			}
			// For example, "0" fails here and "65535" passes.
			if (port <= 0 || port > 65535) return false;
			return true;
		}
	}
}
