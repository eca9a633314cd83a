using System;

namespace PriorityCharge.Contracts
{
    public interface IPriorityChargeSettingWindow : IDisposable
    {
        void ShowWindow();
        void Toggle();
        bool GetWindowIsVisible();
    }
}
