using PriorityCharge.Contracts;
using PriorityCharge.Models;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace PriorityCharge.Tests
{
    /// <summary>
    /// One test a job of the program, each through the real classes and their window procedures.
    /// </summary>
    public unsafe class JobTests
    {
        private const uint WM_CREATE = 0x0001;
        private const uint WM_DEVICECHANGE = 0x0219;
        private const uint WM_WTSSESSION_CHANGE = 0x02B1;
        // The stand-in's driver events: see the rule at the top of stubs/NativeMethodsStub.c.
        private const nuint DBT_CUSTOMEVENT = 0x8006;
        private const nint FnF9Pushed = 1;
        private const nint ModeStarted = 2;

        private const uint WM_APP_TOAST_SETTING_SET_REQUEST = 0x8001;
        private const uint WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST = 0x8002;
        private const uint WM_APP_TOAST_SETTING_GET_REQUEST = 0x8003;
        private const uint WM_APP_ENABLE_HOTKEY_SETTING_GET_REQUEST = 0x8004;
        private const uint WM_APP_EXIT = 0x81FF;

        /// <summary>
        /// Both windows that register driver notifications.
        /// </summary>
        private static readonly Func<TestApp, InvisibleWindow>[] DriverWindows = { app => app.Hotkey, app => app.Charge };

        [Fact]
        public void Start_FailingInitializeExitsBeforeAnythingIsRegistered()
        {
            var app = new TestApp();
            Stub.State->InitializeOk = 0;
            Stub.State->HotkeySetting = 0;
            Stub.State->ModeEnable = 1;

            app.Service.Start();

            Assert.Equal(1, app.Exits);
            Assert.Equal(0, Stub.State->HotkeySetting);
            // No handler answers the exit message.
            Assert.Equal(0, app.Send(app.Receiver, WM_APP_EXIT));
            Assert.Equal(1, app.Exits);
        }

        [Fact]
        public void Start_TurnsTheHotkeySettingOnOnlyWhenItIsOffAndTheModeIsEnabled()
        {
            foreach (var modeEnable in new[] { 1, 0 })
            {
                var app = new TestApp();
                Stub.State->HotkeySetting = 0;
                Stub.State->ModeEnable = modeEnable;

                app.Service.Start();

                Assert.Equal(modeEnable, Stub.State->HotkeySetting);
                Assert.Equal(0, app.Exits);
            }
        }

        [Fact]
        public void FnF9_ShowsThePopupWhenHiddenAndTogglesItWhenShown()
        {
            var app = TestApp.Started();

            app.Send(app.Hotkey, WM_DEVICECHANGE, DBT_CUSTOMEVENT, FnF9Pushed);
            Assert.Equal((1, 0), (app.Window.Shows, app.Window.Toggles));

            app.Send(app.Hotkey, WM_DEVICECHANGE, DBT_CUSTOMEVENT, FnF9Pushed);
            Assert.Equal((1, 1), (app.Window.Shows, app.Window.Toggles));

            // Any other device change is left to default processing.
            app.Send(app.Hotkey, WM_DEVICECHANGE, 0x8000 /* DBT_DEVICEARRIVAL */, FnF9Pushed);
            app.Send(app.Hotkey, WM_DEVICECHANGE, DBT_CUSTOMEVENT, ModeStarted);
            Assert.Equal((1, 1), (app.Window.Shows, app.Window.Toggles));
        }

        [Fact]
        public void ModeStarted_ShowsAToastOnlyWithTheToastSettingOnAndTheModeActive()
        {
            foreach (var (toastSetting, modeActive, toasts) in new[] { (true, 1, 1), (false, 1, 0), (true, 0, 0) })
            {
                var app = TestApp.Started();
                app.Setting.ToastSetting = toastSetting;
                Stub.State->ModeEnable = 1;
                Stub.State->ModeActive = modeActive;

                app.Send(app.Charge, WM_DEVICECHANGE, DBT_CUSTOMEVENT, ModeStarted);

                Assert.Equal(toasts, app.Toast.Shows);
            }
        }

        [Fact]
        public void ToastClicked_StartsPcHubOnItsPowerPage()
        {
            var app = TestApp.Started();
            File.Delete(Stub.PcHubArgs);

            app.Toast.OnActivate!();

            var args = "";
            var clock = Stopwatch.StartNew();
            while (args == "" && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
                args = File.Exists(Stub.PcHubArgs) ? File.ReadAllText(Stub.PcHubArgs).Trim() : "";
            }
            Assert.Equal("--page Power", args);
        }

        [Fact]
        public void ToastSetting_IsSetAndGotByMessage()
        {
            var app = TestApp.Started();

            Assert.Equal(1, app.Send(app.Receiver, WM_APP_TOAST_SETTING_SET_REQUEST, 0));
            Assert.False(app.Setting.ToastSetting);
            Assert.Equal(2, app.Send(app.Receiver, WM_APP_TOAST_SETTING_GET_REQUEST));

            Assert.Equal(1, app.Send(app.Receiver, WM_APP_TOAST_SETTING_SET_REQUEST, 1));
            Assert.True(app.Setting.ToastSetting);
            Assert.Equal(1, app.Send(app.Receiver, WM_APP_TOAST_SETTING_GET_REQUEST));
        }

        [Fact]
        public void HotkeySetting_IsSetAndGotByMessage_AndOffAlsoTurnsTheModeOff()
        {
            var app = TestApp.Started();
            Stub.State->ModeEnable = 1;

            Assert.Equal(1, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST, 1));
            Assert.Equal((1, 1), (Stub.State->HotkeySetting, Stub.State->ModeEnable));
            Assert.Equal(1, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_GET_REQUEST));

            Assert.Equal(1, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST, 0));
            Assert.Equal((0, 0), (Stub.State->HotkeySetting, Stub.State->ModeEnable));
            Assert.Equal(2, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_GET_REQUEST));

            // A failed set answers 0, whether the setting or, when turning off, the mode fails.
            Stub.State->SetHotkeyOk = 0;
            Assert.Equal(0, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST, 1));
            Stub.State->SetHotkeyOk = 1;
            Stub.State->SetModeOk = 0;
            Assert.Equal(0, app.Send(app.Receiver, WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST, 0));
        }

        [Fact]
        public void Exit_ByMessageOrDriverNotificationError_StopsAndFinalizesTheLibrary()
        {
            var app = TestApp.Started();

            Assert.Equal(1, app.Send(app.Receiver, WM_APP_EXIT));

            Assert.Equal(1, app.Exits);
            Assert.True(app.Window.Disposed);
            Assert.Equal(1, Stub.State->Finalized);

            foreach (var window in DriverWindows)
            {
                app = TestApp.Started();
                Stub.State->NotifyOk = 0;

                app.Send(window(app), WM_WTSSESSION_CHANGE, 0x01 /* WTS_CONSOLE_CONNECT */);

                Assert.Equal(1, app.Exits);
            }
        }

        [Fact]
        public void Session_ConnectRegistersAndDisconnectDropsDriverNotifications()
        {
            var ownSession = (uint)Process.GetCurrentProcess().SessionId;
            foreach (var window in DriverWindows)
            {
                var app = TestApp.Started();

                // WM_CREATE registers only in the active console session.
                Stub.State->ConsoleSession = ownSession + 1;
                app.Send(window(app), WM_CREATE);
                Assert.Equal(0, Stub.State->NotifyRegistered);
                Stub.State->ConsoleSession = ownSession;
                app.Send(window(app), WM_CREATE);
                Assert.Equal(1, Stub.State->NotifyRegistered);

                foreach (var (change, registered) in new[] { (0x02u, 0), (0x03u, 1), (0x04u, 0), (0x01u, 1) })
                {
                    app.Send(window(app), WM_WTSSESSION_CHANGE, change);
                    Assert.Equal(registered, Stub.State->NotifyRegistered);
                }
                Assert.Equal(0, app.Exits);
            }
        }

        [Fact]
        public void BatteryInformation_ReadsThePercentAndTheStateOrTellsUnknown()
        {
            var battery = new BatteryInformation();
            _ = new TestApp(); // resets the stand-in's state

            Stub.State->BatteryPercent = 57;
            Assert.Equal(57, battery.GetBatteryLevel());
            Stub.State->PowerStatusOk = 0;
            Assert.Equal(-1, battery.GetBatteryLevel());

            var states = new BatteryState?[]
            {
                BatteryState.Normal, BatteryState.StopOne, BatteryState.StopTwoFirst,
                BatteryState.StopTwoSecond, BatteryState.StopTwoBoth, null,
            };
            for (var code = 0; code < states.Length; code++)
            {
                Stub.State->BatteryState = code;
                Assert.Equal(states[code], battery.GetBatteryState());
            }
        }
    }
}
