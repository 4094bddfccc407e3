/*
 * Enumerates five vehicle categories, numbered 0 to 4 in declaration order.
 */
namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    internal enum VehicleType
    {
        Bus,
        Car,        
        Truck,
        Bicycle,
        Motocycle
    }
}
