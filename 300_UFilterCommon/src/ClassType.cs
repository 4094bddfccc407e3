/*
 * Names the nine object classes; declaration order fixes their ordinals at 0 to 8.
 */
namespace UFilterCommon
{
    public enum ClassType
    {
        PERSON, BICYCLE, MOTORCYCLE, CAR, TRUCK, BUS, BOAT, TRAIN, AIRPLANE
    }
}
