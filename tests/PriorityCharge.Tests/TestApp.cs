using PriorityCharge.Models;
using PriorityCharge.Services;
using System;

namespace PriorityCharge.Tests
{
    /// <summary>
    /// AppService built as DIContainer builds it, from the real classes; only the popup window
    /// (WPF), the settings (registry) and the toast (Windows toasts) are fakes.
    /// </summary>
    internal sealed unsafe class TestApp
    {
        public readonly Models.PriorityCharge Charge = new();
        public readonly HotkeyObserver Hotkey = new();
        public readonly MessageReceiver Receiver = new();
        public readonly FakeSettingWindow Window = new();
        public readonly FakeSetting Setting = new();
        public readonly FakeToastPresenter Toast = new();
        public readonly AppService Service;
        public int Exits;

        public TestApp()
        {
            *Stub.State = new StubState
            {
                InitializeOk = 1, NotifyOk = 1, SetModeOk = 1, SetHotkeyOk = 1,
                HotkeySetting = 1, PowerStatusOk = 1, BatteryPercent = 100,
            };
            Service = new AppService(Window, Charge, Setting, Hotkey, new BatteryInformation(), Receiver, Toast, new PcHubLauncher());
            // As App.Application_Startup registers it, without the WPF dispatcher and shutdown.
            Service.RegisterExitAction(() =>
            {
                Exits++;
                Service.Stop();
            });
        }

        public static TestApp Started()
        {
            var app = new TestApp();
            app.Service.Start();
            return app;
        }

        /// <summary>
        /// Hands a message to the window's procedure as DispatchMessage would.
        /// </summary>
        public nint Send(InvisibleWindow window, uint msg, nuint wParam = 0, nint lParam = 0)
        {
            return window.WndProc(1, msg, wParam, lParam);
        }
    }
}
