namespace PriorityCharge.Contracts
{
    /// <summary>
    /// The driver's battery state codes 0 to 4, in that order.
    /// </summary>
    public enum BatteryState
    {
        Normal,
        StopOne,
        StopTwoFirst,
        StopTwoSecond,
        StopTwoBoth
    }
}
