using PriorityCharge.Contracts;

namespace PriorityCharge.Tests
{
    /// <summary>
    /// The popup window, which needs WPF.
    /// </summary>
    internal sealed class FakeSettingWindow : IPriorityChargeSettingWindow
    {
        public bool Visible;
        public int Shows;
        public int Toggles;
        public bool Disposed;

        public void ShowWindow()
        {
            Shows++;
            Visible = true;
        }

        public void Toggle() => Toggles++;
        public bool GetWindowIsVisible() => Visible;
        public void Dispose() => Disposed = true;
    }
}
