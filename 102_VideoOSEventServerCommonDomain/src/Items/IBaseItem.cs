using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Common.Domain.Items
{
    /// <summary>
    /// Interface for the BaseItem class
    /// </summary>
    public interface IBaseItem
    {
        /// <summary>
        /// Name of the Item
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// Type of Item, CAMERA or METADATA are the ones cached in the service.
        /// </summary>
        ItemType Type { get; set; }
        
        /// <summary>
        /// Subtype of Item - CAMERA Type will have a subtype to have Motion or Fisheye cameras.
        /// </summary>
        int Subtype { get; set; }

        /// <summary>
        /// Method for checking if the item has a disabling <see cref="EventHeader"/> - a way to disable an alarm
        /// </summary>
        /// <param name="alarmEventHeader"></param>
        /// <returns></returns>
        bool HasDisableAlarmItem(EventHeader alarmEventHeader);
    }
}
