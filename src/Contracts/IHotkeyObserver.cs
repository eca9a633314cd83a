using System;

namespace PriorityCharge.Contracts
{
    public interface IHotkeyObserver : IDisposable
    {
        void Start();
        void Subscribe(Func<nint> onFnF9PushedFunc);
        void SubscribeOnSystemInterfaceDeviceDriverError(Action onSystemInterfaceDeviceDriverErrorAction);
    }
}
