/*
 * Receives application-defined window messages on a hidden window whose message loop runs on a
 * thread-pool thread after Start. Each On... method binds one message id to a caller-supplied
 * handler. A non-null handler result becomes the message's return value, and a null result falls
 * through to the base handling.
 */
using PriorityCharge.Contracts;
using System;
using System.Threading.Tasks;

namespace PriorityCharge.Models
{
    internal class MessageReceiver : InvisibleWindow, IMessageReceiver
    {
        private static readonly string ClassName = "Lorvolin.BatteryChargingPriorityMode(MessageReceiver).ClassName";
        private static readonly string WindowTitle = "BatteryChargingPriorityMode MessageReceiver";
        /// <summary>
        /// These ids lie in the WM_APP range, which starts at 0x8000, so they cannot clash with
        /// system messages.
        /// </summary>
        private const int WM_APP_EXIT = 0x81FF;
        private const int WM_APP_TOAST_SETTING_SET_REQUEST = 0x8001;
        private const int WM_APP_TOAST_SETTING_GET_REQUEST = 0x8003;
        private const int WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST = 0x8002;
        private const int WM_APP_ENABLE_HOTKEY_SETTING_GET_REQUEST = 0x8004;

        public MessageReceiver() : base(ClassName, WindowTitle)
        {
        }

        public void Start()
        {
            _ = Task.Run(Run);
        }

        /// <summary>
        /// Each message accepts a single handler; registering the same one twice throws from the
        /// underlying dictionary.
        /// </summary>
        public void OnToastSettingSetRequestReceived(Func<nuint, nint, nint?> onReceived)
        {
            AddFuncForWindowMessage(WM_APP_TOAST_SETTING_SET_REQUEST, onReceived);
        }

        public void OnToastSettingGetRequestReceived(Func<nuint, nint, nint?> onReceived)
        {
            AddFuncForWindowMessage(WM_APP_TOAST_SETTING_GET_REQUEST, onReceived);
        }

        public void OnEnableHotkeySettingSetRequestReceived(Func<nuint, nint, nint?> onReceived)
        {
            AddFuncForWindowMessage(WM_APP_ENABLE_HOTKEY_SETTING_SET_REQUEST, onReceived);
        }

        public void OnEnableHotkeySettingGetRequestReceived(Func<nuint, nint, nint?> onReceived)
        {
            AddFuncForWindowMessage(WM_APP_ENABLE_HOTKEY_SETTING_GET_REQUEST, onReceived);
        }

        public void OnExitReceived(Func<nuint, nint, nint?> onReceived)
        {
            AddFuncForWindowMessage(WM_APP_EXIT, onReceived);
        }
    }
}
