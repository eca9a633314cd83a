/*
 * A small popup near the bottom-right corner of the primary screen that shows the battery level
 * and the priority-charge status, and lets the hotkey switch between priority and normal charging.
 * ShowWindow refreshes the theme and status, lays out and positions the window, shows it, and
 * starts a five-second hide timer. Toggle flips the radio buttons and restarts that timer. The
 * chosen mode is applied only when the window hides, whether by timer or by closing. A detected
 * battery error locks the controls and suppresses both toggling and applying.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using PriorityCharge.Contracts;
using PriorityCharge.Properties;
using PriorityCharge.Helpers;

namespace PriorityCharge.View
{
    /// <summary>
    /// PriorityChargeSettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PriorityChargeSettingWindow : Window, IPriorityChargeSettingWindow
    {
        /// <summary>
        /// Dividing the window's DPI by 96 gives the scaling factor; for example, 144 DPI gives
        /// 1.5.
        /// </summary>
        private static readonly double StandardDpi = 96d;
        /// <summary>
        /// The margin is given in physical pixels and converted to DIPs. At 1.5 scaling, 50 / 1.5
        /// truncates to 33.
        /// </summary>
        private static readonly int WindowMarginRightBottom = 50;
        /// <summary>
        /// The window auto-hides this many seconds after it is shown or after the last toggle.
        /// </summary>
        private static readonly double WindowDisplayTime = 5d;
        /// <summary>
        /// Milliseconds awaited around each show, hide and relayout step.
        /// </summary>
        private static readonly int VisibleChangeWait = 500;

        private IPriorityCharge _priorityCharge;
        private IBatteryInformation _batteryInformation;
        private IThemeListener _themeListener;
        private ISetting _setting;

        /// <summary>
        /// The handle exists from construction on, so DPI queries and native calls work before the
        /// window is first shown.
        /// </summary>
        private nint _windowHandle;
        private DispatcherTimer _dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Null until the first show; afterwards it holds the hotkey setting seen at the previous
        /// show, so relayout happens only on a change.
        /// </summary>
        private bool? _hotkeyEnableBackup;
        /// <summary>
        /// Set on every show by ReadAndShowCurrentStatus; while true, toggling is ignored and no
        /// mode is applied on hide.
        /// </summary>
        private bool _isBatteryErrorOccurred;

        public PriorityChargeSettingWindow(
            IPriorityCharge priorityCharge,
            IBatteryInformation batteryInfomation,
            IThemeListener themeListener,
            ISetting setting
            )
        {
            InitializeComponent();

            _priorityCharge = priorityCharge;
            _batteryInformation = batteryInfomation;
            _themeListener = themeListener;
            _setting = setting;

            _dispatcherTimer.Interval = System.TimeSpan.FromSeconds(WindowDisplayTime);
            _dispatcherTimer.Tick += new System.EventHandler(Dt_Tick);

            // EnsureHandle creates the native window without showing it, and Hide keeps the window
            // hidden until ShowWindow is called.
            _windowHandle = new WindowInteropHelper(this).EnsureHandle();

            Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetWindowPosition();
        }

        private async void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled so the window is reused (Dispose unhooks this handler to really
            // close it); hiding also commits the chosen mode.
            e.Cancel = true;
            await PrepareForWindowHide();
        }

        /// <summary>
        /// Stop followed by Start resets the countdown to the full interval. When the window is
        /// hidden, the timer is left as it is.
        /// </summary>
        private void HideTimerRestart()
        {
            if (IsVisible)
            {
                _dispatcherTimer.Stop();
                _dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Invoke receives an async lambda, so it returns at the first await while the remaining
        /// steps continue on the UI thread. Resizing is allowed only after the show delay, and the
        /// timer starts last, so it counts from when the window is actually visible.
        /// </summary>
        public void ShowWindow()
        {
            Dispatcher.Invoke(async () =>
            {
                ChangeCurrentTheme();
                ReadAndShowCurrentStatus();
                await CheckHotkeyEnableAndSetPositionOnShowAsync();
                SetWindowPosition();
                this.Show();
                await Task.Delay(VisibleChangeWait);
                this.ResizeMode = ResizeMode.CanResize;
                HideTimerRestart();
            });
        }

        /// <summary>
        /// Each press resets the hide timer. The change is only visual until PrepareForWindowHide
        /// applies it.
        /// </summary>
        public void Toggle()
        {
            if (_isBatteryErrorOccurred)
            {
                return;
            }
            HideTimerRestart();
 
            Dispatcher.Invoke(() =>
            {
                if (PriorityChargeMode.IsChecked == true)
                {
                    NormalMode.IsChecked = true;
                    return;
                }
                PriorityChargeMode.IsChecked = true;
            });
        }

        public bool GetWindowIsVisible()
        {
            return base.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Removing the Closing handler lets Close really close the window instead of being
        /// cancelled and hidden.
        /// </summary>
        public void Dispose()
        {
            _dispatcherTimer.Stop();
            Closing -= Window_Closing;
            base.Close();
        }

        private async void Dt_Tick(object sender, System.EventArgs e)
        {
            await PrepareForWindowHide();
        }

        /// <summary>
        /// The timer is stopped again at the end because a toggle during the delay, while the
        /// window is still visible, could have restarted it. A checked PriorityChargeMode enables
        /// priority charging; unchecked or null disables it.
        /// </summary>
        private async Task PrepareForWindowHide()
        {
            _dispatcherTimer.Stop();
            RestoreWindowState();
            this.ResizeMode = ResizeMode.NoResize;
            await Task.Delay(VisibleChangeWait);
            base.Hide();
            bool? modeOn = PriorityChargeMode.IsChecked;
            if (!_isBatteryErrorOccurred)
            {
                _priorityCharge.SetModeEnable(modeOn == true);
            }
            _dispatcherTimer.Stop();
        }

        /// <summary>
        /// On the first show the charge-mode area is laid out again only if the setting is off. On
        /// later shows this happens only when the setting changed since the previous show.
        /// </summary>
        private async Task CheckHotkeyEnableAndSetPositionOnShowAsync()
        {
            if (_hotkeyEnableBackup == null)
            {
                if (!_setting.HotkeyEnableSetting)
                {
                    await CheckHotkeyEnableAndSetPositionAsync();
                }
            }
            else
            {
                if (_setting.HotkeyEnableSetting != _hotkeyEnableBackup)
                {
                    await CheckHotkeyEnableAndSetPositionAsync();
                }
            }
            _hotkeyEnableBackup = _setting.HotkeyEnableSetting;
        }

        private async Task CheckHotkeyEnableAndSetPositionAsync()
        {
            // Collapsing the area hides the mode choice. The window is repositioned after the wait
            // so the new height is used.
            ChargeModeArea.Visibility = _setting.HotkeyEnableSetting ? Visibility.Visible : Visibility.Collapsed;
            await Task.Delay(VisibleChangeWait);
            SetWindowPosition();
        }

        private void ReadAndShowCurrentStatus()
        {
            int batteryLevel = _batteryInformation.GetBatteryLevel();
            // Any value outside 0 to 100, including -1 from a failed query, is shown as the
            // unknown text.
            BattteryRemain.Text = (batteryLevel >= 0 && batteryLevel <= 100) ? $"{batteryLevel}%" : Resource.Battery_Unknown;

            var modeInfo = _priorityCharge.GetModeInfo();
            bool? priorityEnable = modeInfo?.priorityEnable;
            bool? priorityActive = modeInfo?.priorityActive;

            Brush priorityChargeBorderEnable = (Brush)FindResource("PriorityChargeBorderEnable");
            Brush priorityChargeBorderDisable = (Brush)FindResource("PriorityChargeBorderDisable");

            // Enabled and active shows the run text with the enabled border. Enabled but inactive,
            // or disabled, shows the stop text. Null information, including an enabled mode with
            // an unknown active state, shows the unknown text.
            var priorityState = (priorityEnable, priorityActive) switch
            {
                (true, true)   => (Resource.PriorityChargeState_Run,   priorityChargeBorderEnable),
                (true, false)  => (Resource.PriorityChargeState_Stop,   priorityChargeBorderDisable),
                (false, _)     => (Resource.PriorityChargeState_Stop,   priorityChargeBorderDisable),
                _              => (Resource.PriorityChargeState_Unknown, priorityChargeBorderDisable),
            };
            PriorityChargeStatus.Text = priorityState.Item1;
            PriorityChargeBorder.Background = priorityState.Item2;

            // With an unknown mode, neither radio button is checked; hiding would then apply
            // false.
            if (priorityEnable == null)
            {
                PriorityChargeMode.IsChecked = false;
                NormalMode.IsChecked = false;
            }
            else
            {
                PriorityChargeMode.IsChecked = priorityEnable;
                NormalMode.IsChecked = !priorityEnable;
            }

            // Any battery error shows its message and the error overlay and disables both radio
            // buttons. No error clears all of these again.
            var batteryMsg = GetBatteryMessage();
            if (batteryMsg == null)
            {
                _isBatteryErrorOccurred = false;
                BatteryErrorMessageArea.Visibility = Visibility.Collapsed;
                PriorityChargeMode.IsEnabled = true;
                NormalMode.IsEnabled = true;
                BatteryErrorMode.Visibility = Visibility.Hidden;
            }
            else
            {
                _isBatteryErrorOccurred = true;
                BatteryErrorMessageText.Text = batteryMsg;
                BatteryErrorMessageArea.Visibility = Visibility.Visible;
                PriorityChargeMode.IsEnabled = false;
                NormalMode.IsEnabled = false;
                BatteryErrorMode.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Does nothing when the window is hidden. Otherwise it calls the native ShowWindow on the
        /// handle and sizes the window to its content height.
        /// </summary>
        private void RestoreWindowState()
        {
            if (GetWindowIsVisible() == false)
            {
                return;
            }

            NativeMethods.ShowWindow(_windowHandle, 1);
            this.SizeToContent = SizeToContent.Height;
        }

        /// <summary>
        /// Places the window at the bottom-right of the primary working area in DIPs. For example,
        /// a 1920x1040 area at 144 DPI becomes 1280x693, and with a 300-wide window and a 33
        /// margin, Left is 1280-300-33=947.
        /// </summary>
        private void SetWindowPosition()
        {
            int margin = (int)(WindowMarginRightBottom / GetScalingFactor(_windowHandle));
            (int displayWidth, int displayHeight) = GetScalingDisplaySize(_windowHandle);
            double left = displayWidth - this.Width - margin;
            double top = displayHeight - this.Height - margin;
            this.Top = top;
            this.Left = left;
        }

        private string GetBatteryMessage()
        {
            var batteryState = _batteryInformation.GetBatteryState();
            return batteryState switch
            {
                BatteryState.StopOne        => Resource.StopOneError_Message,
                BatteryState.StopTwoFirst   => Resource.StopTwoFirstError_Message,
                BatteryState.StopTwoSecond  => Resource.StopTwoSecondError_Message,
                BatteryState.StopTwoBoth    => Resource.StopTwoBothError_Message,
                _                           => null,
            };
        }

        /// <summary>
        /// Any theme kind not listed falls back to the light theme dictionary.
        /// </summary>
        private void ChangeCurrentTheme()
        { 
            switch (_themeListener.GetValue())
            {
                case ThemeKind.Light:
                    ((App)Application.Current).ChangeTheme("ResourceDictionaryLightTheme");
                    break;
                case ThemeKind.Dark:
                    ((App)Application.Current).ChangeTheme("ResourceDictionaryDarkTheme");
                    break;
                case ThemeKind.HighContrast:
                    ((App)Application.Current).ChangeTheme("ResourceDictionaryHighContrastTheme");
                    break;
                default:
                    ((App)Application.Current).ChangeTheme("ResourceDictionaryLightTheme");
                    break;
            }
        }

        private static double GetScalingFactor(nint hwnd)
        {
            return NativeMethods.GetDpiForWindow(hwnd) / StandardDpi;
        }

        private static (int, int) GetScalingDisplaySize(nint hwnd)
        {
            double scalingFactor = GetScalingFactor(hwnd);
            // The screen containing point (0,0) is the primary display. Its working area leaves
            // out the taskbar, and it is divided by the scaling factor to convert to DIPs.
            System.Drawing.Rectangle rectangle = Forms.Screen.GetWorkingArea(new System.Drawing.Point(0, 0));
            double dpiAwareWidth = rectangle.Width / scalingFactor;
            double dpiAwareHeight = rectangle.Height / scalingFactor;
            return ((int)dpiAwareWidth, (int)dpiAwareHeight);
        }
    }
}
