/*
 * Connects the priority-charge components. Start initializes the native library, aligns the hotkey
 * setting with the device mode, and attaches handlers for driver errors, hotkey presses, mode
 * changes, external get/set/exit requests, and toast clicks. It then starts the three observers.
 * Every fatal path calls the exit action that App registers. That action in turn calls Stop, which
 * disposes the components and finalizes the native library.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Properties;
using PriorityCharge.Helpers;
using System;

namespace PriorityCharge.Services
{
    /// <summary>
    /// IAppサービスクラス
    /// </summary>
    internal class AppService : IAppService
    {
        /// <summary>
        /// These are the numeric results returned to the message receiver. Set requests answer 1
        /// for success and 0 for failure. Get requests answer 1 for enabled and 2 for disabled.
        /// </summary>
        private static readonly nint ExitSuccess = 1;
        private static readonly nint SetRequestFailed = 0;
        private static readonly nint SetRequestSuccess = 1;
        private static readonly nint GetRequestSuccessEnable = 1;
        private static readonly nint GetRequestSuccessDisable = 2;

        private IPriorityChargeSettingWindow _priorityChargeSettingWindow;
        private IPriorityCharge _priorityCharge;
        private ISetting _setting;
        private IHotkeyObserver _hotkeyObserver;
        private IBatteryInformation _batteryInformation;
        private IMessageReceiver _messageReceiver;
        private IToastPresenter _toastPresenter;
        private IPcHubLauncher _pcHubLauncher;
        private Action _exitAction;
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppService(
            IPriorityChargeSettingWindow priorityChargeSettingWindow,
            IPriorityCharge priorityCharge,
            ISetting setting,
            IHotkeyObserver hotkeyObserver,
            IBatteryInformation batteryInformation,
            IMessageReceiver messageReceiver,
            IToastPresenter toastPresenter,
            IPcHubLauncher pcHubLauncher
            )
        {
            _priorityChargeSettingWindow = priorityChargeSettingWindow;
            _priorityCharge = priorityCharge;
            _setting = setting;
            _hotkeyObserver = hotkeyObserver;
            _batteryInformation = batteryInformation;
            _messageReceiver = messageReceiver;
            _toastPresenter = toastPresenter;
            _pcHubLauncher = pcHubLauncher;
        }

        /// <summary>
        /// アプリケーションを開始します
        /// </summary>
        public void Start()
        {
            // If the native library cannot initialize, nothing is subscribed or started and exit
            // is requested. Without a registered exit action, the ?. makes this a silent no-op.
            if (NativeMethods.LibraryInitialize() == false)
            {
                _exitAction?.Invoke();
                return;
            }

            _setting.UpdateDefaultToastSetting();

            // Only upgrades the setting. When the hotkey is off but the device already reports
            // priority mode enabled, the setting is switched on so both agree. It is never
            // switched off here.
            if (_setting.HotkeyEnableSetting == false)
            {
                var modeInfo = _priorityCharge.GetModeInfo();
                if (modeInfo?.priorityEnable == true)
                {
                    _setting.SetHotkeyEnableSetting(true);
                }
             }

            // A driver error reported by either the hotkey observer or the priority-charge
            // component ends the whole application.
            _hotkeyObserver.SubscribeOnSystemInterfaceDeviceDriverError(() =>
            {
                _exitAction?.Invoke();
            });

            _priorityCharge.SubscribeOnSystemInterfaceDeviceDriverError(() =>
            {
                _exitAction?.Invoke();
            });
 
            // The first press shows the window. Presses while it is visible flip the selected mode
            // instead.
            _hotkeyObserver.Subscribe(() =>
            {
                if (_priorityChargeSettingWindow.GetWindowIsVisible() == false)
                {
                    _priorityChargeSettingWindow.ShowWindow();
                }
                else
                {
                    _priorityChargeSettingWindow.Toggle();
                }
                return 0;
            });

            // The callback argument is ignored. After each notification the mode is re-read, and a
            // toast appears only when toasts are enabled and priority charging is active.
            _priorityCharge.Subscribe((b) =>
            {
                if (_setting.ToastSetting == false)
                {
                    return 0;
                }

                var modeInfo = _priorityCharge.GetModeInfo();
                if (modeInfo?.priorityActive == true)
                {
                    _toastPresenter.Show(Resource.PriorityCharge_Title, Resource.PriorityCharge_Message);
                }
                return 0;
            });

            // Any positive onoff means on. Turning the hotkey off also disables priority mode. For
            // example, onoff=0 saves false, and then the result of SetModeEnable(false) decides
            // between 1 and 0. A failed save returns 0 before the mode is touched.
            _messageReceiver.OnEnableHotkeySettingSetRequestReceived((onoff, _) =>
            {
                bool fOnoff = onoff > 0;
                bool ret = _setting.SetHotkeyEnableSetting(fOnoff);
                if (ret == false)
                {
                    return SetRequestFailed;
                }
                if (fOnoff == true)
                {
                    return SetRequestSuccess;
                }
                return _priorityCharge.SetModeEnable(false) ? SetRequestSuccess : SetRequestFailed;
            });

            // Storing the toast setting has no failure path here, so the request always reports
            // success.
            _messageReceiver.OnToastSettingSetRequestReceived((onoff, _) =>
            {
                bool fOnoff = onoff > 0;
                _setting.ToastSetting = fOnoff;
                return SetRequestSuccess;
            });

            _messageReceiver.OnEnableHotkeySettingGetRequestReceived((_, _) =>
            {
                return _setting.HotkeyEnableSetting ? GetRequestSuccessEnable : GetRequestSuccessDisable;
            });

            _messageReceiver.OnToastSettingGetRequestReceived((_, _) =>
            {
                return _setting.ToastSetting ? GetRequestSuccessEnable : GetRequestSuccessDisable;
            });

            _messageReceiver.OnExitReceived((_, _) =>
            {
                _exitAction?.Invoke();
                return ExitSuccess;
            });

            // Clicking a toast launches the PC hub.
            _toastPresenter.RegisterOnActivate(() =>
            {
                _pcHubLauncher.Launch();
            });

            // Starting the observers last means every handler above is already attached when they
            // begin.
            _hotkeyObserver.Start();
            _priorityCharge.Start();
            _messageReceiver.Start();
        }

        /// <summary>
        /// アプリケーション終了時のアクションを登録します
        /// </summary>
        /// <param name="exitAction">アプリケーション終了時のアクション</param>
        public void RegisterExitAction(Action exitAction)
        {
            _exitAction = exitAction;
        }

        /// <summary>
        /// アプリケーションを終了します
        /// </summary>
        public void Stop()
        {
            // The native library is finalized after all components are disposed, pairing with
            // LibraryInitialize in Start.
            _hotkeyObserver.Dispose();
            _priorityCharge.Dispose();
            _messageReceiver.Dispose();
            _priorityChargeSettingWindow.Dispose();
            NativeMethods.LibraryFinalize();            
        }
    }
}
