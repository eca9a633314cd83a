using System.Runtime.InteropServices;

namespace PriorityCharge.Tests
{
    /// <summary>
    /// The layout of struct stub_state in stubs/NativeMethodsStub.c.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct StubState
    {
        public int InitializeOk;
        public int Finalized;
        public int NotifyOk;
        public int NotifyRegistered;
        public int SetModeOk;
        public int SetHotkeyOk;
        public int ModeEnable;
        public int ModeActive;
        public int HotkeySetting;
        public int BatteryState;
        public int PowerStatusOk;
        public int BatteryPercent;
        public uint ConsoleSession;
    }
}
