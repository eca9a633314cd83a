using System;

namespace PriorityCharge.Contracts
{
    public interface IPriorityCharge : IDisposable
    {
        void Start();
        (bool priorityEnable, bool priorityActive)? GetModeInfo();
        bool SetModeEnable(bool enable);
        void Subscribe(Func<bool, nint> onPriorityChargeModeStartedFunc);
        void SubscribeOnSystemInterfaceDeviceDriverError(Action onSystemInterfaceDeviceDriverErrorAction);
    }
}
