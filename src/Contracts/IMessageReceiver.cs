using System;

namespace PriorityCharge.Contracts
{
    public interface IMessageReceiver : IDisposable
    {
        void Start();
        void OnToastSettingSetRequestReceived(Func<nuint, nint, nint?> onReceived);
        void OnToastSettingGetRequestReceived(Func<nuint, nint, nint?> onReceived);
        void OnEnableHotkeySettingSetRequestReceived(Func<nuint, nint, nint?> onReceived);
        void OnEnableHotkeySettingGetRequestReceived(Func<nuint, nint, nint?> onReceived);
        void OnExitReceived(Func<nuint, nint, nint?> onReceived);
    }
}
