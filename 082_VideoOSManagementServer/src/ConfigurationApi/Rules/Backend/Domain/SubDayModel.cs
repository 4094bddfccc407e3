/*
 * Describes the within-day part of a recurring schedule: its subday type, its start and end time
 * of day, and its frequency.
 */
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  public class SubDayModel
  {
    public ScheduleTypes.SubdayType SubDayType { get; set; }

    public int StartTimeOfDay { get; set; }

    public int EndTimeOfDay { get; set; }

    public int Frequency { get; set; }
  }
}
