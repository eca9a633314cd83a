/*
 * Exposes the toast and hotkey settings, which are stored as registry DWORDs: the toast value per
 * user and the hotkey value machine-wide.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Helpers;
using Microsoft.Win32;

namespace PriorityCharge.Models
{
    internal class Setting : ISetting
    {
        private static readonly string RegistryKeyHKLM = @"HKEY_LOCAL_MACHINE\Software\Lorvolin\PriorityCharge\";
        private static readonly string RegistryKeyHKCU = @"HKEY_CURRENT_USER\Software\Lorvolin\PriorityCharge\";
        private static readonly string RegistryValueNameHotkey = "HotkeyEnableSetting";
        private static readonly string RegistryValueNameToast = "ToastSetting";
        private static readonly bool HotkeyEnableSettingDefaultValue = true;
        /// <summary>
        /// This field is not readonly because UpdateDefaultToastSetting may replace it with the
        /// machine-wide value. Call that method before reading ToastSetting so the HKLM default
        /// applies.
        /// </summary>
        private static bool ToastSettingDefaultValue = true;

        public bool ToastSetting
        {
            get
            {
                // A missing key or value, or a value that is not a DWORD, yields the current
                // default.
                return Registry.GetValue(RegistryKeyHKCU, RegistryValueNameToast, null) is int x ? (x != 0) : ToastSettingDefaultValue;
            }
            set
            {
                Registry.SetValue(RegistryKeyHKCU, RegistryValueNameToast, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        public bool HotkeyEnableSetting
        {
            get
            {
                return Registry.GetValue(RegistryKeyHKLM, RegistryValueNameHotkey, null) is int x ? (x != 0) : HotkeyEnableSettingDefaultValue;
            }
        }

        public void UpdateDefaultToastSetting()
        {
            var x = Registry.GetValue(RegistryKeyHKLM, RegistryValueNameToast, null);
            if (x == null)
            {
                return;
            }
            // A value stored as any type other than DWORD makes this cast throw.
            ToastSettingDefaultValue = ((int)x != 0);
        }

        /// <summary>
        /// Unlike the toast setting, this write goes through NativeMethods rather than the
        /// registry, and its success flag is returned.
        /// </summary>
        public bool SetHotkeyEnableSetting(bool setEnable)
        {
            return NativeMethods.SetHotkeyEnableSettingValue(setEnable ? 1u : 0u);
        }
    }
}
