/*
 * Internal units for periodic time: seconds or minutes.
 */
using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Rule
{
	enum PeriodicTimeGranularity
	{
		Seconds,
		Minutes
	}
}
