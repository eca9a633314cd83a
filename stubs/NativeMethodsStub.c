/*
 * Stand-in for the native side of PriorityCharge on Linux: the Win32 calls and the maker's driver
 * library that src/Helpers/NativeMethods.cs imports. It is not Windows and not the driver; it only
 * lets the program's own code run in the tests. The test project builds it with cc -shared -fPIC.
 *
 * Win32 part: no real window exists. CreateWindowExA returns 0, so InvisibleWindow.Run ends with -1
 * and no message loop runs; the tests call each window's WndProc as DispatchMessage would.
 *
 * Driver part: the device's state lives in StubState, which the tests set and read.
 * The rule for driver messages: a device-change message (0x0219) whose wParam is DBT_CUSTOMEVENT
 * (0x8006) carries the driver's event in lParam, 1 for Fn+F9 pushed and 2 for priority charge mode
 * started. Any other message, wParam or lParam is not a driver event.
 */
#include <stdint.h>
#include <string.h>

#define WM_DEVICECHANGE 0x0219
#define DBT_CUSTOMEVENT 0x8006
#define EVENT_FN_F9_PUSHED 1
#define EVENT_PRIORITY_CHARGE_MODE_STARTED 2

struct stub_state
{
    int initialize_ok;          /* what LibraryInitialize answers */
    int finalized;              /* set by LibraryFinalize */
    int notify_ok;              /* whether RegisterNotify succeeds */
    int notify_registered;      /* set by a successful RegisterNotify, cleared by UnregisterNotify */
    int set_mode_ok;            /* whether SetPriorityChargeModeEnable succeeds */
    int set_hotkey_ok;          /* whether SetHotkeyEnableSettingValue succeeds */
    int mode_enable;
    int mode_active;
    int hotkey_setting;
    int battery_state;          /* the driver's battery state code */
    int power_status_ok;        /* whether GetSystemPowerStatus succeeds */
    int battery_percent;
    uint32_t console_session;   /* what WTSGetActiveConsoleSessionId answers */
};

struct stub_state StubState;

struct system_power_status
{
    uint8_t ac_line_status;
    uint8_t battery_flag;
    uint8_t battery_life_percent;
    uint8_t system_status_flag;
    uint32_t battery_life_time;
    uint32_t battery_full_life_time;
};

struct mode_info
{
    int mode_enable;
    int mode_state;
};

static int module;

intptr_t GetModuleHandleA(intptr_t name) { return (intptr_t)&module; }
unsigned short RegisterClassExA(void *wc) { return 1; }

intptr_t CreateWindowExA(uint32_t ex_style, intptr_t class_name, intptr_t title, uint32_t style,
                         int x, int y, int width, int height,
                         intptr_t parent, intptr_t menu, intptr_t instance, intptr_t param)
{
    return 0;
}

int GetMessageA(void *msg, intptr_t hwnd, uint32_t min, uint32_t max) { return 0; }
intptr_t DispatchMessageA(void *msg) { return 0; }
intptr_t DefWindowProcA(intptr_t hwnd, uint32_t msg, uintptr_t wparam, intptr_t lparam) { return 0; }
int DestroyWindow(intptr_t hwnd) { return 1; }
void PostQuitMessage(int exit_code) { }
int ShowWindow(intptr_t hwnd, int cmd_show) { return 1; }
uint32_t GetDpiForWindow(intptr_t hwnd) { return 96; }
int WTSRegisterSessionNotification(intptr_t hwnd, uint32_t flags) { return 1; }
int WTSUnRegisterSessionNotification(intptr_t hwnd) { return 1; }
uint32_t WTSGetActiveConsoleSessionId(void) { return StubState.console_session; }

int GetSystemPowerStatus(struct system_power_status *status)
{
    if (!StubState.power_status_ok)
        return 0;
    memset(status, 0, sizeof *status);
    status->battery_life_percent = (uint8_t)StubState.battery_percent;
    return 1;
}

int LibraryInitialize(void) { return StubState.initialize_ok; }
void LibraryFinalize(void) { StubState.finalized = 1; }
int GetBatteryState(void) { return StubState.battery_state; }

static intptr_t driver_event(uint32_t msg, uintptr_t wparam, intptr_t lparam)
{
    return msg == WM_DEVICECHANGE && wparam == DBT_CUSTOMEVENT ? lparam : 0;
}

int IsFnF9Pushed(uint32_t msg, uintptr_t wparam, intptr_t lparam)
{
    return driver_event(msg, wparam, lparam) == EVENT_FN_F9_PUSHED;
}

int IsPriorityChargeModeStarted(uint32_t msg, uintptr_t wparam, intptr_t lparam)
{
    return driver_event(msg, wparam, lparam) == EVENT_PRIORITY_CHARGE_MODE_STARTED;
}

int RegisterNotify(intptr_t hwnd)
{
    if (!StubState.notify_ok)
        return 0;
    StubState.notify_registered = 1;
    return 1;
}

void UnregisterNotify(intptr_t hwnd) { StubState.notify_registered = 0; }

int GetPriorityChargeModeInfo(struct mode_info *info)
{
    info->mode_enable = StubState.mode_enable;
    info->mode_state = StubState.mode_active;
    return 1;
}

/* Turning the mode off also ends a priority charge that is running. */
int SetPriorityChargeModeEnable(int enable)
{
    if (!StubState.set_mode_ok)
        return 0;
    StubState.mode_enable = enable != 0;
    StubState.mode_active = StubState.mode_active && enable;
    return 1;
}

int SetHotkeyEnableSettingValue(uint32_t value)
{
    if (!StubState.set_hotkey_ok)
        return 0;
    StubState.hotkey_setting = value != 0;
    return 1;
}
