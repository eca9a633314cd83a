namespace PriorityCharge.Contracts
{
    public interface IThemeListener
    {
        ThemeKind GetValue();
    }
}
