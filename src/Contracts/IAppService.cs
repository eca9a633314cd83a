using System;

namespace PriorityCharge.Contracts
{
    public interface IAppService
    {
        void Start();
        void Stop();
        void RegisterExitAction(Action exitAction);
    }
}
