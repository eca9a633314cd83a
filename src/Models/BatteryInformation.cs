/*
 * Reads the battery charge percentage and a numeric battery state through native calls, and turns
 * failures into -1 or null.
 */
using PriorityCharge.Contracts;
using static PriorityCharge.Helpers.NativeMethods;

namespace PriorityCharge.Models
{
    internal class BatteryInformation : IBatteryInformation
    {
        public int GetBatteryLevel()
        {
            // -1 marks a failed query; the settings window treats any value outside 0 to 100 as
            // unknown.
            if (GetSystemPowerStatus(out SYSTEM_POWER_STATUS status) == false)
            {
                return -1;
            }

            return status.BatteryLifePercent;
        }

        public BatteryState? GetBatteryState()
        {
            // Only codes 0 to 4 map to a state; any other code yields null, which the settings
            // window treats as no battery error.
            switch (Helpers.NativeMethods.GetBatteryState())
            {
                case 0: return BatteryState.Normal;
                case 1: return BatteryState.StopOne;
                case 2: return BatteryState.StopTwoFirst;
                case 3: return BatteryState.StopTwoSecond;
                case 4: return BatteryState.StopTwoBoth;
                default: return null;
            }
        }
    }
}
