using PriorityCharge.Contracts;
using PriorityCharge.Models;

namespace PriorityCharge.Tests
{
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
}
