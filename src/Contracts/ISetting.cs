namespace PriorityCharge.Contracts
{
    public interface ISetting
    {
        bool ToastSetting { get; set; }
        bool HotkeyEnableSetting { get; }
        void UpdateDefaultToastSetting();
        bool SetHotkeyEnableSetting(bool setEnable);
    }
}
