namespace PriorityCharge.Contracts
{
    public enum ThemeKind
    {
        Light,
        Dark,
        HighContrast
    }
}
