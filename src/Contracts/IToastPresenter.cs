using System;

namespace PriorityCharge.Contracts
{
    public interface IToastPresenter
    {
        void Show(string title, string message);
        void RegisterOnActivate(Action onActivate);
    }
}
