using PriorityCharge.Contracts;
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

    /// <summary>
    /// The settings without the registry: the toast setting is kept here, the hotkey setting is the
    /// value that the driver stand-in keeps, and it is set through the real Setting's native call.
    /// </summary>
    internal sealed unsafe class FakeSetting : ISetting
    {
        public bool ToastSetting { get; set; } = true;
        public bool HotkeyEnableSetting => Stub.State->HotkeySetting != 0;
        public void UpdateDefaultToastSetting() { }
        public bool SetHotkeyEnableSetting(bool setEnable) => new Setting().SetHotkeyEnableSetting(setEnable);
    }

    /// <summary>
    /// Windows toasts: counts what is shown and keeps the activation handler for a test to click.
    /// </summary>
    internal sealed class FakeToastPresenter : IToastPresenter
    {
        public int Shows;
        public Action? OnActivate;

        public void Show(string title, string message) => Shows++;
        public void RegisterOnActivate(Action onActivate) => OnActivate = onActivate;
    }
}
