namespace PriorityCharge.Contracts
{
    public interface IPcHubLauncher
    {
        void Launch();
    }
}
