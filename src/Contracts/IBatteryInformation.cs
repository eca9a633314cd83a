namespace PriorityCharge.Contracts
{
    public interface IBatteryInformation
    {
        int GetBatteryLevel();
        BatteryState? GetBatteryState();
    }
}
