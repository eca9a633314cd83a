/*
 * Reads and toggles a charging priority mode through NativeMethods and reports when that mode
 * starts, using a hidden window whose message loop runs on a thread-pool thread after Start.
 * GetModeInfo and SetModeEnable call the native layer directly on the caller's thread, while the
 * handler installed by Subscribe runs on the window's thread. Device notifications follow the
 * session: they are registered at creation only inside the active console session, registered
 * again on connect and dropped on disconnect. The driver-error action runs whenever a registration
 * fails.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Helpers;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace PriorityCharge.Models
{
    internal class PriorityCharge : InvisibleWindow, IPriorityCharge
    {
        private static readonly string ClassName = "Lorvolin.BatteryChargingPriorityMode(PriorityCharge).ClassName";
        private static readonly string WindowTitle = "BatteryChargingPriorityMode PriorityCharge";
        private const uint WM_DEVICECHANGE = 0x0219;

        private Action? _onSystemInterfaceDeviceDriverErrorAction;

        public PriorityCharge() : base(ClassName, WindowTitle)
        {
        }

        public void Start()
        {
            _ = Task.Run(Run);
        }

        /// <summary>
        /// Returns null when the native query fails; otherwise any nonzero field counts as true, so
        /// ModeEnable 2 with ModeState 0 gives (true, false).
        /// </summary>
        public (bool priorityEnable, bool priorityActive)? GetModeInfo()
        {
            if (!NativeMethods.GetPriorityChargeModeInfo(out var modeInfo))
            {
                return null;
            }

            var enable = modeInfo.ModeEnable != 0;
            var state = modeInfo.ModeState != 0;
            return (enable, state);
        }

        public bool SetModeEnable(bool enable)
        {
            return NativeMethods.SetPriorityChargeModeEnable(enable);
        }

        /// <summary>
        /// The callback always receives true, and its result is returned from WndProc only when
        /// IsPriorityChargeModeStarted matches. Every other device-change message gets null and
        /// goes on to DefWindowProcA. A second Subscribe without Unsubscribe throws.
        /// </summary>
        public void Subscribe(Func<bool, nint> onPriorityChargeModeStartedFunc)
        {
            AddFuncForWindowMessage(WM_DEVICECHANGE,
                (nuint wParam, nint lParam) =>
                {
                    nint? result = null;
                    if (NativeMethods.IsPriorityChargeModeStarted(WM_DEVICECHANGE, wParam, lParam))
                    {
                        result = onPriorityChargeModeStartedFunc?.Invoke(true);
                    }
                    return result;
                });
        }

        public bool Unsubscribe()
        {
            return RemoveFuncForWindowMessage(WM_DEVICECHANGE);
        }

        /// <summary>
        /// Set this before Start, because the first RegisterNotify call runs while the window is
        /// being created.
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
                        // uint.MaxValue means no session is attached to the console. A background
                        // or remote session skips registration here and waits for a connect
                        // notification.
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
                        // wParam carries the session-change event code.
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
                    // Undoes the subscription and both notification registrations, then posts a
                    // quit message to end the message loop.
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
