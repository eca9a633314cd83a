/*
 * Reports when NativeMethods.IsFnF9Pushed matches a WM_DEVICECHANGE message, using a hidden
 * InvisibleWindow whose message loop runs on a thread-pool thread after Start. Subscribe installs
 * a handler that the base dispatch calls before the switch below, and Unsubscribe removes it. On
 * creation the window registers for session notifications. Device notifications are then switched
 * on or off as sessions connect and disconnect, and the driver-error action runs whenever a
 * registration fails.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Helpers;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace PriorityCharge.Models
{
    internal class HotkeyObserver : InvisibleWindow, IHotkeyObserver
    {
        private static readonly string ClassName = "Lorvolin.BatteryChargingPriorityMode(HotkeyObserver).ClassName";
        private static readonly string WindowTitle = "BatteryChargingPriorityMode HotkeyObserver";
        private const uint WM_DEVICECHANGE = 0x0219;

        private Action? _onSystemInterfaceDeviceDriverErrorAction;

        public HotkeyObserver() : base(ClassName, WindowTitle)
        {
        }

        public void Start()
        {
            // Run blocks in its message loop, so it is sent to the thread pool and its return code
            // is discarded; the window and all its callbacks live on that thread.
            _ = Task.Run(Run);
        }

        /// <summary>
        /// The handler is stored with Dictionary.Add, so calling this twice without Unsubscribe in
        /// between throws. A null result from the lambda lets the message continue to the default
        /// handling in WndProc.
        /// </summary>
        public void Subscribe(Func<nint> onFnF9PushedFunc)
        {
            AddFuncForWindowMessage(WM_DEVICECHANGE,
                (nuint wParam, nint lParam) =>
                {
                    return 
                        NativeMethods.IsFnF9Pushed(WM_DEVICECHANGE, wParam, lParam) ?
                            onFnF9PushedFunc() :
                            null;
                });
        }

        public bool Unsubscribe()
        {
            return RemoveFuncForWindowMessage(WM_DEVICECHANGE);
        }

        /// <summary>
        /// Set this before Start, because the first registration attempt runs during window
        /// creation and a failure there passes silently when no action is set.
        /// </summary>
        public void SubscribeOnSystemInterfaceDeviceDriverError(Action onSystemInterfaceDeviceDriverErrorAction)
        {
            _onSystemInterfaceDeviceDriverErrorAction = onSystemInterfaceDeviceDriverErrorAction;
        }

        public override nint WndProc(nint hWnd, uint msg, nuint wParam, nint lParam)
        {
            var funcResult = InvokeFuncForWindowMessage(msg, wParam, lParam);
            if (funcResult != null)
            {
                return funcResult.Value;
            }

            switch (msg)
            {
                // WM_CREATE
                case NativeMethods.WM_CREATE:
                    {
                        _ = NativeMethods.WTSRegisterSessionNotification(hWnd, NativeMethods.NOTIFY_FOR_THIS_SESSION);
                        using var pr = Process.GetCurrentProcess();
                        var sessionId = (uint)pr.SessionId;
                        var activeConsoleSessionId = NativeMethods.WTSGetActiveConsoleSessionId();
                        // uint.MaxValue means no session is attached to the console. Device
                        // notifications are registered here only inside the active console
                        // session; otherwise the connect cases below register them later.
                        if (activeConsoleSessionId == uint.MaxValue || activeConsoleSessionId != sessionId)
                            break;

                        var ok = NativeMethods.RegisterNotify(hWnd);
                        if (!ok)
                            _onSystemInterfaceDeviceDriverErrorAction?.Invoke();
                    }
                    break;

                // WM_WTSSESSION_CHANGE
                case NativeMethods.WM_WTSSESSION_CHANGE:
                    {
                        switch (wParam)
                        {
                            case 0x01 /* WTS_CONSOLE_CONNECT */:
                            case 0x03 /* WTS_REMOTE_CONNECT */:
                                {
                                    var ok = NativeMethods.RegisterNotify(hWnd);
                                    if (!ok)
                                        _onSystemInterfaceDeviceDriverErrorAction?.Invoke();
                                }
                                break;
                            case 0x02 /* WTS_CONSOLE_DISCONNECT */:
                            case 0x04 /* WTS_REMOTE_DISCONNECT */:
                                NativeMethods.UnregisterNotify(hWnd);
                                break;
                        }
                    }
                    break;

                // WM_CLOSE
                case NativeMethods.WM_CLOSE:
                    NativeMethods.DestroyWindow(hWnd);
                    break;

                // WM_DESTROY
                case NativeMethods.WM_DESTROY:
                    // Removes the handler and both notification registrations before posting the
                    // quit message.
                    _ = Unsubscribe();
                    NativeMethods.UnregisterNotify(hWnd);
                    _ = NativeMethods.WTSUnRegisterSessionNotification(hWnd);
                    NativeMethods.PostQuitMessage(0);
                    break;
            }
            return NativeMethods.DefWindowProcA(hWnd, msg, wParam, lParam);
        }
    }
}
